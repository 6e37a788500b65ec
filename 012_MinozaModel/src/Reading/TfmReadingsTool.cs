/*
 * Fixed lookup of the reading types accepted by the TFM box-gate and single C-scan data paths,
 * built once in the static constructor. It also provides filters that keep only the descriptors of
 * those types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Reading
{
    internal static class TfmReadingsTool
    {
        /// <summary>
        /// Twelve C-scan types, set once in the static constructor.
        /// </summary>
        private static readonly List<ReadingType> CScanDataSupportedReadings;
        /// <summary>
        /// Flattened from SupportedReadingsByBoxGate, so it holds the union of all gates' types.
        /// </summary>
        private static readonly List<ReadingType> BoxGateSupportedReadings;

        /// <summary>
        /// Gate A maps to ten box-gate types, and gate B maps to an empty list.
        /// </summary>
        public static IReadOnlyDictionary<GateID, IEnumerable<ReadingType>> SupportedReadingsByBoxGate
        {
            get;
            private set;
        }

        static TfmReadingsTool()
        {
            // Must run before the next line, which flattens this dictionary.
            SupportedReadingsByBoxGate = GetSupportedReadingTypesByGate();
            // Gate A's ten types plus none from gate B give ten entries; a type listed for both
            // gates would appear twice, which does not affect Contains.
            BoxGateSupportedReadings = SupportedReadingsByBoxGate.SelectMany(x => x.Value).ToList();
            CScanDataSupportedReadings = GetCScanDataSupportedReadingTypes();
        }

        /// <summary>
        /// A linear search over the flattened list.
        /// </summary>
        public static bool IsBoxGateSupported(ReadingType type)
        {
            return BoxGateSupportedReadings.Contains(type);
        }

        public static IEnumerable<ReadingDescriptor> GetSingleCscanDescriptors(IEnumerable<ReadingDescriptor> descriptors)
        {
            return GetFilteredDescriptors(descriptors, CScanDataSupportedReadings);
        }

        public static IEnumerable<ReadingDescriptor> GetBoxGateDescriptors(IEnumerable<ReadingDescriptor> descriptors)
        {
            return GetFilteredDescriptors(descriptors, BoxGateSupportedReadings);
        }

        /// <summary>
        /// Returns a new list in input order, keeping duplicates; empty input gives an empty list,
        /// and a null sequence throws NullReferenceException in foreach.
        /// </summary>
        private static IEnumerable<ReadingDescriptor> GetFilteredDescriptors(IEnumerable<ReadingDescriptor> descriptors, ICollection<ReadingType> supportedReadingTypes)
        {
            var filteredDescriptors = new List<ReadingDescriptor>();
            foreach (var currentDescriptor in descriptors)
            {
                if (!supportedReadingTypes.Contains(currentDescriptor.Type))
                {
                    continue;
                }
                filteredDescriptors.Add(currentDescriptor);
            }
            return filteredDescriptors;
        }

        private static Dictionary<GateID, IEnumerable<ReadingType>> GetSupportedReadingTypesByGate()
        {
            return new Dictionary<GateID, IEnumerable<ReadingType>>
            {
                {GateID.A, GetBoxGateASupportedReadingTypes()},
                {GateID.B, GetBoxGateBSupportedReadingTypes()}
            };
        }
        private static IEnumerable<ReadingType> GetBoxGateASupportedReadingTypes()
        {
            return new List<ReadingType>
            {
                ReadingType.BoxGateMinPositiveAmplitude, ReadingType.BoxGateAbsoluteAmplitude, ReadingType.BoxGatePeakToPeakAmplitude, ReadingType.BoxGateMinAmplitude, ReadingType.BoxGatePeakToPeakPositiveAmplitude,
                ReadingType.BoxGateTofMaxPositiveAmplitude, ReadingType.BoxGateTofMinNegativeAmplitude, ReadingType.BoxGateTofPeakToPeakAmplitude, ReadingType.BoxGateTofMaxAmplitudeZoneSample, ReadingType.BoxGateTofMaxAmplitudeZoneTime
            };
        }

        private static IEnumerable<ReadingType> GetBoxGateBSupportedReadingTypes()
        {
            // Empty, so gate B contributes no supported box-gate readings.
            return new List<ReadingType>();
        }

        private static List<ReadingType> GetCScanDataSupportedReadingTypes()
        {
            // Thickness is accepted alongside the TFM-specific C-scan types.
            return new List<ReadingType>
            {
                ReadingType.TfmCscanTof, ReadingType.TfmCscanAmplitude, ReadingType.TfmCscanAmplitudeWithFlaw, ReadingType.TfmCscanAmplitudeWithoutFlaw,
                ReadingType.TfmCscanSignalToNoise, ReadingType.TfmCscanAmplitudePeak, ReadingType.Thickness, ReadingType.TfmThicknessRising, ReadingType.TfmThicknessFalling,
                ReadingType.TfmCscanSignalToNoiseAverageAmplitude, ReadingType.TfmCscanSignalToNoiseAverageThickness, ReadingType.TfmCscanStatistics
            };
        }
    }
}
