using LegacyFacadeCLI;
using static LegacyFacadeCLI.LegacyFacadeStructs;
using static LegacyFacadeCLI.LegacyFacadeEnums;
using Minoza.Model.UltrasoundTechnology;
using System;
using Minoza.Model.Filter;
using BaseUtil.Net.Interval;

namespace Minoza.BusinessCore.Programming.Online
{
    /// <summary>
    /// This class converts legacy structure to business interfaces
    /// </summary>
    internal static class ConvertionUtility
    {
        #region Data Conversion methods for .NET to Native data types       

        /// <summary>
        /// Convert filter type, and cutOff frequencies
        /// </summary>
        /// <param name="legacyFilter">legacy filter</param>
        /// <returns>business filter</returns>
        public static FilterInfo ToBusiness(this Filter legacyFilter)
        {
            // Cutoff frequencies are copied unchanged; only the filter type goes through the enum
            // converter.
            return new FilterInfo()
            {
                Type = LegacyEnumConverter.GetBusinessFilterType(legacyFilter.Type),
                LowerCutoffFrequency = legacyFilter.LowerCutoffFrequency,
                UpperCutoffFrequency = legacyFilter.UpperCutoffFrequency
            };
        }

        /// <summary>
        /// Convert the connector type to UT type 
        /// </summary>
        /// <param name="connectorType">connector type</param>
        /// <returns>Connector type</returns>
        public static Technology ToBusiness(this LegacyFacadeEnums.ConnectorType connectorType)
        {
            // Only phased array and conventional ultrasound are mapped; any other connector value
            // throws NotSupportedException.
            switch (connectorType)
            {
                case LegacyFacadeEnums.ConnectorType.PhasedArray: return Technology.PhasedArrayUltrasound;
                case LegacyFacadeEnums.ConnectorType.Ultrasound: return Technology.ConventionalUltrasound;                
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert the group type to UT type 
        /// </summary>
        /// <param name="groupType">group type</param>
        /// <returns>UT type</returns>
        public static Technology ToBusiness(this LegacyFacadeEnums.GroupType groupType)
        {
            // Group types follow the same two-value mapping as connector types, and anything else
            // throws.
            switch (groupType)
            {
                case LegacyFacadeEnums.GroupType.PhasedArray: return Technology.PhasedArrayUltrasound;
                case LegacyFacadeEnums.GroupType.Ultrasound: return Technology.ConventionalUltrasound;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert the UT type to legacy connector type
        /// </summary>
        /// <param name="connectorType">connector type</param>
        /// <returns>Connector type</returns>
        public static LegacyFacadeEnums.ConnectorType ToLegacyConnector(this Technology connectorType)
        {
            // This is the reverse of the connector mapping, so a value added on one side needs a
            // matching case on the other to keep the round trip.
            switch (connectorType)
            {
                case Technology.PhasedArrayUltrasound: return LegacyFacadeEnums.ConnectorType.PhasedArray;
                case Technology.ConventionalUltrasound: return LegacyFacadeEnums.ConnectorType.Ultrasound;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert the UT type to legacy group type
        /// </summary>
        /// <param name="groupType">group type</param>
        /// <returns>Group type</returns>
        public static LegacyFacadeEnums.GroupType ToLegacyGroupType(this Technology groupType)
        {
            // Technology values other than phased or conventional cannot be turned into a legacy
            // group type and throw.
            switch (groupType)
            {
                case Technology.PhasedArrayUltrasound: return LegacyFacadeEnums.GroupType.PhasedArray;
                case Technology.ConventionalUltrasound: return LegacyFacadeEnums.GroupType.Ultrasound;
                default: throw new NotSupportedException();
            }
        }
        #endregion Data Conversion methods for .NET to Native data types

        /// <summary>
        /// Convert the legacy limits to an interval
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public static SimpleInterval<double> ToLimits(this EditDoubleSettings settings)
        {
            // Minimum and maximum are passed in order to the interval with no check that the
            // minimum is not above the maximum.
            return new SimpleInterval<double>(settings.minimum, settings.maximum);
        }

        /// <summary>
        /// Convert the legacy limits to an interval
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public static SimpleInterval<uint> ToLimits(this EditULongSettings settings)
        {
            return new SimpleInterval<uint>(settings.minimum, settings.maximum);
        }

        /// <summary>
        /// Convert the legacy start limits to an interval
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public static SimpleInterval<double> GetStartLimits(this AScanRequestableLimits settings)
        {
            // Start limits and range limits come from the same settings object but are exposed as
            // separate intervals.
            return new SimpleInterval<double>(settings.StartMinimum, settings.StartMaximum);
        }

        /// <summary>
        /// Convert the legacy range limits to an interval
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public static SimpleInterval<double> GetRangeLimits(this AScanRequestableLimits settings)
        {
            return new SimpleInterval<double>(settings.RangeMinimum, settings.RangeMaximum);
        }
    }
}
