using Minoza.DataComponent;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// This class is used to configure the data from cpp
    /// </summary>
    public class AScanFormationConfiguration : IPhaseArrayConfiguration
    {
        public List<UInt32> SourceContextGroups { get; set; }

        public UInt32 GroupDataID { get; set; }

        /// <summary>
        /// Values below 1 throw ArgumentOutOfRangeException whatever Gpu is, unlike the end-scan
        /// segment count.
        /// </summary>
        public Int32 MaximumVolumetricLegsCount
        {
            get
            {
                return _maximumVolumetricLegQuantity;
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Minimum valid value is 1.");
                }
                _maximumVolumetricLegQuantity = value;
            }
        }

        public UltrasoundPositionCorrectionLevel PositionCorrectionLevel { get; set; }

        /// <summary>
        /// Gets or sets the destination of the data. Null if the output data should be sent to the CPU.
        /// </summary>
        public IGpuDestination Gpu { get; set; }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        public GpuDataType DataType { get { return GpuDataType.VolumetricContent; } }

        /// <summary>
        /// Sentinel meaning no limit on volumetric legs, and the default for
        /// MaximumVolumetricLegsCount.
        /// </summary>
        public const Int32 UnlimitedLegCount = Int32.MaxValue;
        private Int32 _maximumVolumetricLegQuantity;

        /// <summary>
        /// Legs unlimited, GroupDataID at Int32.MaxValue, and Gpu null so output goes to the CPU.
        /// </summary>
        public AScanFormationConfiguration()
        {
            SourceContextGroups = new List<UInt32>();
            _maximumVolumetricLegQuantity = UnlimitedLegCount;
            GroupDataID = Int32.MaxValue;
        }
    }
}
