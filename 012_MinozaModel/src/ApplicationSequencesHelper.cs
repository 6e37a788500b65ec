/*
 * Holds two settable boolean flags, with no logic of its own.
 */
namespace Minoza.Model
{
    public class ApplicationSequencesHelper
    {
        public bool FirstTransitionFromAcquisition { get; set; }

        public bool FileWasLoadedButNotPlayedBackYet { get; set; }
    }
}
