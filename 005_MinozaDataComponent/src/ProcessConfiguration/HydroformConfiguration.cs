/*
 * Holds the smart indexing parameters of the hydroform setup, plus an optional scan deck emulator.
 * Validation and the description both hand off to the smart indexing parameters. The description
 * is a node with no leaves and that single child.
 */
using Minoza.DataComponent.ProcessConfiguration.DigitalOutput;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class HydroFormConfiguration : IConfiguration<HydroFormConfiguration>
    {
        public SmartIndexingParam SmartIndexingParam { get; private set; }

        /// <summary>
        /// Used for testing purpose only.
        /// </summary>
        public IHydraScanDeckEmulator ScanDeckEmulator { get; set; }

        public HydroFormConfiguration()
        {
            SmartIndexingParam = new SmartIndexingParam();
        }

        /// <inheritdoc />
        public HydroFormConfiguration Clone()
        {
            // This shallow copy has no thread check, and the clone shares the same
            // SmartIndexingParam and emulator objects, so changes made through one are seen
            // through the other.
            return this.MemberwiseClone() as HydroFormConfiguration;
        }

        /// <inheritdoc />
        public void Validate()
        {
            SmartIndexingParam.Validate();
        }

        /// <inheritdoc />
        public ISerializableDescription GetDescription()
        {
            var nodeName = "HydroFormConfiguration";
            var childNodes = new System.Collections.Generic.List<ISerializableDescription>
            {
                SmartIndexingParam.GetDescription()
            };

            return new SerializableDescription(nodeName, null, childNodes);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return GetDescription().ToString();
        }
    }
}
