using WinUtil.Net.Serialization;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Configuration to create a SmartView
    /// </summary>
    public class SmartViewConfiguration : IConfiguration<SmartViewConfiguration>
    {
        /// <summary>
        /// Is Max or Min CScan value
        /// </summary>
        public bool IsMaxValue { get; set; }
        /// <summary>
        /// CScan input id contains value to be extracted
        /// </summary>
        public uint CscanValueInputId { get; set; }
        /// <summary>
        /// Clone the configuration
        /// </summary>
        /// <returns></returns>
        public SmartViewConfiguration Clone()
        {
            // MemberwiseClone is enough here because both fields are value types, so the copy
            // shares nothing with the original.
            return MemberwiseClone() as SmartViewConfiguration;
        }
        /// <summary>
        /// Validate the configuration
        /// </summary>
        public void Validate()
        {
          
        }
        /// <summary>
        /// Convert the confuguration to a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The text form comes from GetDescription, so a property added there also shows up in
            // ToString.
            return GetDescription().ToString();
        }
        /// <summary>
        /// Serialize the configuration
        /// </summary>
        /// <returns></returns>
        public ISerializableDescription GetDescription()
        {
            // The description name is a fixed string rather than nameof, so renaming the class
            // does not change serialized output.
            const string desName = "SmartViewConfiguration";
            var properties = new[]
            {
                new SerializableProperty("IsMaxValue", IsMaxValue),
                new SerializableProperty("CscanValueInputId", CscanValueInputId),
            };
            return new SerializableDescription(desName, SerializableConversionHelper.ConvertToDictionary(properties));
        }
    }
}
