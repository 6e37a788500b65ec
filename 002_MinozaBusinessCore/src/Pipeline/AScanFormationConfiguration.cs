/*
 * Holds the settings for one phased-array A-scan formation stage: the groups whose contexts feed
 * it, the group it reports under, a cap on volumetric legs, the position correction level and the
 * GPU destination. DataConfiguration lists it among its phased-array configurations and sorts it
 * by GroupDataID.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;

namespace Minoza.BusinessCore.Pipeline
{
    public class AScanFormationConfiguration : IPhaseArrayConfiguration
    {
        /// <summary>
        /// Used as the starting cap, so a new configuration allows up to int.MaxValue legs until a
        /// smaller count is set.
        /// </summary>
        public const int UnlimitedLegCount = int.MaxValue;
        private int _maximumVolumetricLegQuantity;

        #region Properties

        public List<uint> SourceContextGroups { get; set; }

        /// <summary>
        ///   The DataID for the group. This data is used to help FEB control knows what data goes to what group and on what
        ///   messages.
        /// </summary>
        public uint GroupDataID { get; set; }

        public int MaximumVolumetricLegsCount
        {
            get => _maximumVolumetricLegQuantity;
            set
            {
                // Zero and negative counts are rejected, so the cap always allows at least one
                // leg.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Minimum valid value is 1.");
                }

                _maximumVolumetricLegQuantity = value;
            }
        }

        public UltrasoundPositionCorrectionLevel PositionCorrectionLevel { get; set; }

        public IGpuDestination Gpu { get; set; }

        public GpuDataType DataType => GpuDataType.AscanData;

        public ushort CurrentContextId => throw new NotImplementedException();

        #endregion

        #region Method

        public AScanFormationConfiguration()
        {
            SourceContextGroups = new List<uint>();
            _maximumVolumetricLegQuantity = UnlimitedLegCount;
            // Until set, the group id is int.MaxValue (2147483647), so
            // DataConfiguration.MergeConfigurationsByGroup files an unassigned formation under
            // that group number.
            GroupDataID = int.MaxValue;
        }

        #endregion
    }
}
