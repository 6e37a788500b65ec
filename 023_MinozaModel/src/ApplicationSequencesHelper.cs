/*
 * Holds four settable flags about data-file loading and view transitions. The class has no logic,
 * and every flag starts false.
 */
namespace Minoza.Model
{
    public class ApplicationSequencesHelper
    {
        public bool LoadingDataFile { get; set; }

        public bool FileWasLoadedButNotPlayedBackYet { get; set; }
        public bool FirstTransitionFromAcquisition { get; set; }
        public bool FirstTransitionToScanPlan { get; set; }
    }
}
