/*
 * Holds settings for the Form thread that are not kept in a job file. The constructor creates the
 * SmartIndexingParam, and callers assign the scan deck emulator.
 */
using Minoza.DataComponent.ProcessConfiguration.DigitalOutput;
using System.Collections.Generic;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// This class contains parameters that are used on the Hydra's Form Thread that are not saved in a job file
    /// </summary>
    public class HydraFormConfiguration : IConfiguration<HydraFormConfiguration>
    {
        public SmartIndexingParam SmartIndexingParam { get; private set; }

        public IHydraScanDeckEmulator HydraScanDeckEmulator { get; set; }

        public HydraFormConfiguration()
        {
            SmartIndexingParam = new SmartIndexingParam();
        }

        public HydraFormConfiguration Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the same SmartIndexingParam and
            // emulator objects with the original. Changing smart indexing settings through one
            // affects both.
            return MemberwiseClone() as HydraFormConfiguration;
        }

        public void Validate()
        {
            // Only SmartIndexingParam is validated; the emulator reference is not checked.
            SmartIndexingParam.Validate();
        }

        public ISerializableDescription GetDescription()
        {
            var description = "HydraFormConfiguration";
            var children = new List<ISerializableDescription>
            {
                SmartIndexingParam.GetDescription()
            };

            // The description has a single child for SmartIndexingParam and leaves the emulator
            // out. ToString returns this same description.
            return new SerializableDescription(description, null, children);
        }

        public override string ToString()
        {
            return this.GetDescription().ToString();
        }
    }
}
