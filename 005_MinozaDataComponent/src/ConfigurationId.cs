/*
 * Holds two fixed configuration numbers and compares by value against any IConfigId, so it equals
 * another implementation that holds the same pair. ToString prints them as, e.g., 3/5.
 */
namespace Minoza.DataComponent
{
    /// <summary>
    /// The pair of configuration numbers a cycle was acquired with.
    /// </summary>
    public class ConfigurationId : IConfigId
    {
        public ConfigurationId(uint notStoppingAcquisition, uint stoppingAcquisition)
        {
            NotStoppingAcquisition = notStoppingAcquisition;
            StoppingAcquisition = stoppingAcquisition;
        }

        public uint NotStoppingAcquisition { get; }

        public uint StoppingAcquisition { get; }

        public bool Equals(IConfigId other)
        {
            return other != null
                   && other.NotStoppingAcquisition == NotStoppingAcquisition
                   && other.StoppingAcquisition == StoppingAcquisition;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IConfigId);
        }

        public override int GetHashCode()
        {
            // Multiplying the first number by 397 before the XOR keeps swapped pairs apart: (1, 2)
            // hashes to 397^2 = 399 and (2, 1) to 794^1 = 795. Unchecked lets the product and the
            // casts wrap instead of throwing.
            return unchecked((int)(NotStoppingAcquisition * 397) ^ (int)StoppingAcquisition);
        }

        public override string ToString()
        {
            return $"{NotStoppingAcquisition}/{StoppingAcquisition}";
        }
    }
}
