using System;
using System.Collections.Generic;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Serialized configuration for TotalFocusingMethodSum process setttings.
    /// </summary>
    public class TotalFocusingMethodSettings : IDescriptable
    {
        #region Public API

        /// <summary>
        /// At which A-Scan we begin to make the TFM calculation
        /// </summary>
        public int AScanStart
        {
            // The scan, index and depth bounds and AScanStart have no initializer, so they start
            // at 0. The other settings start from the defaults below.
            get;
            set;
        }

        /// <summary>
        /// End depth of the TFM sample
        /// </summary>
        public double MaximumDepth
        {
            get;
            set;
        }

        /// <summary>
        /// Last index to incorporate in the representation
        /// </summary>
        public double MaximumIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Peak Sample Amplitude for the TFM sample
        /// </summary>
        public int MaximumSampleAmplitude
        {
            get;
            set;
        }

        /// <summary>
        /// Last scan to incorporate in the representation
        /// </summary>
        public double MaximumScan
        {
            get;
            set;
        }

        /// <summary>
        /// Start depth of the TFM sample
        /// </summary>
        public double MinimumDepth
        {
            get;
            set;
        }

        /// <summary>
        /// First index to incorporate in the representation
        /// </summary>
        public double MinimumIndex
        {
            get;
            set;
        }

        /// <summary>
        /// First scan to incorporate in the representation
        /// </summary>
        public double MinimumScan
        {
            get;
            set;
        }

        /// <summary>
        /// Length of the TFM sample 
        /// </summary>
        public int SampleLength { get; set; } = 8000;

        /// <summary>
        /// Number of pulser elements in the TFM sample 
        /// </summary>
        public int ElementsPulserQuantity { get; set; } = 32;

        /// <summary>
        /// Number of receiver elements in the TFM sample 
        /// </summary>
        public int ElementsReceiverQuantity { get; set; } = 32;

        /// <summary>
        /// Numerical Gain paramenter for the TFM sample
        /// </summary>
        public int NumericalGain { get; set; } = 20;

        /// <summary>
        /// Number of depth index for TFM volume representation 
        /// </summary>
        public int ResolutionDepth { get; set; } = 256;

        /// <summary>
        /// Number of index for TFM volume representation 
        /// </summary>
        public int ResolutionIndex { get; set; } = 256;

        /// <summary>
        /// Number of scan index for TFM volume representation 
        /// </summary>
        public int ResolutionScan { get; set; } = 1;

        /// <summary>
        /// Perform a clone of the instance
        /// </summary>
        /// <returns> Cloned TotalFocusingMethodSettings </returns>
        public TotalFocusingMethodSettings Clone()
        {
            // A shallow copy is a full copy here, because every property is an int or a double.
            return this.MemberwiseClone() as TotalFocusingMethodSettings;
        }

        /// <summary>
        /// Describe this instance as an ISerializableDescription.
        /// It supports serialization from the API GetProcessConfiguration.
        /// </summary>
        /// <returns>The description of this TotalFocusingMethodSettings.</returns>
        public ISerializableDescription GetDescription()
        {
            string description = "TotalFocusingMethodSettings";
            // Every property is listed. A new setting must be added here as well, or it will be
            // left out of the description.
            var primitives = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                { "AScanStart", new[] { String.Format("{0}", AScanStart) } },
                { "SampleLength", new[] { String.Format("{0}", SampleLength) } },
                { "MaximumDepth", new[] { String.Format("{0}", MaximumDepth) } },
                { "MaximumIndex", new[] { String.Format("{0}", MaximumIndex) } },
                { "MaximumSampleAmplitude", new[] { String.Format("{0}", MaximumSampleAmplitude) } },
                { "MaximumScan", new[] { String.Format("{0}", MaximumScan) } },
                { "MinimumDepth", new[] { String.Format("{0}", MinimumDepth) } },
                { "MinimumIndex", new[] { String.Format("{0}", MinimumIndex) } },
                { "MinimumScan", new[] { String.Format("{0}", MinimumScan) } },
                { "ElementsPulserQuantity", new[] { String.Format("{0}", ElementsPulserQuantity) } },
                { "ElementsReceiverQuantity", new[] { String.Format("{0}", ElementsReceiverQuantity) } },
                { "NumericalGain", new[] { String.Format("{0}", NumericalGain) } },
                { "ResolutionDepth", new[] { String.Format("{0}", ResolutionDepth) } },
                { "ResolutionIndex", new[] { String.Format("{0}", ResolutionIndex) } },
                { "ResolutionScan", new[] { String.Format("{0}", ResolutionScan) } }
            };

            // Numbers are formatted with the current culture, so the decimal separator for the
            // double values can vary by machine.
            return new SerializableDescription(description, primitives);
        }

        /// <summary>
        /// Provides a string description of the instance.
        /// </summary>
        /// <returns> A string description of the instance.</returns>
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        #endregion
    }
}
