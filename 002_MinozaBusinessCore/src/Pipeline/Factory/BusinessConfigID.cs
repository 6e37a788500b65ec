/*
 * Holds two acquisition values as a config identifier, and two identifiers count as equal whenever
 * their StoppingAcquisition values match, whatever NotStoppingAcquisition holds.
 */
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Pipeline.Factory
{
    internal class BusinessConfigID : IConfigId
    {
        public bool Equals(IConfigId other)
        {
            if (StoppingAcquisition == other.StoppingAcquisition)
            {
                return true;
            }

            return false;
        }

        public uint NotStoppingAcquisition { get; set; }
        public uint StoppingAcquisition { get; set; }
    }
}
