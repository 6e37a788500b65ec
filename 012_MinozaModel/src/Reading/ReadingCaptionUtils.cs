/*
 * Chooses which GetReadingName overload of the reading source produces a reading's caption, based
 * on the reading type. Gate-based types pass a thickness source built from the descriptor's gate
 * configs, together with the descriptor's technology. TFM circle and closest-point depth types
 * pass only the TFM mode. Unlisted types pass no gate info and phased array technology.
 * GetGateInfo turns one or two gate configs into a ThicknessSource, with one ThicknessMeasure per
 * gate.
 */
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Reading
{
    internal static class ReadingCaptionUtils
    {
        public static string GetReadingCaption(ReadingType readingType, IReadingSource readingSource, ReadingDescriptor readingDescriptor)
        {
            switch (readingType)
            {
                case ReadingType.Length:
                case ReadingType.Expectedlength:
                case ReadingType.Y1:
                case ReadingType.Y2:
                case ReadingType.GateIPosition:
                case ReadingType.Thickness1:
                case ReadingType.Thickness2:
                case ReadingType.Velocity1:
                case ReadingType.Velocity2:
                case ReadingType.Soundpath1:
                case ReadingType.Soundpath2:
                case ReadingType.Velocity1Longitudinal:
                case ReadingType.Velocity2Longitudinal:
                case ReadingType.Txt:
                case ReadingType.TrackedPropertyWireDia:
                case ReadingType.EchoToEchoSourceA:
                case ReadingType.PreciceChange:
                case ReadingType.Depth1:
                case ReadingType.Depth2:
                case ReadingType.DepthDifference:
                case ReadingType.EchoToEchoSourceB:
                    return readingSource.GetReadingName(readingType, GetGateInfo(readingDescriptor), readingDescriptor.TechnologyType);

                case ReadingType.Probablepositionofvolumetricdefectbyfilter:
                    // In PCI mode this type is named by its TFM mode alone. In any other mode it
                    // is named like a gate reading, always under phased array technology rather
                    // than the descriptor's own.
                    if (readingDescriptor.TfmMode == UltrasoundTechnology.TotalFocusingMethod.TfmMode.Pci)
                    {
                        return readingSource.GetReadingName(readingType, readingDescriptor.TfmMode);
                    }

                    return readingSource.GetReadingName(readingType, GetGateInfo(readingDescriptor), Technology.PhasedArrayUltrasound);

                case ReadingType.CirclePositionBy6db:
                case ReadingType.CirclePositionBy12db:
                case ReadingType.CirclePositionBy20db:
                case ReadingType.CirclePositionByMax:
                case ReadingType.DefectDepthFromClosestPointOfCollectedTOFData:
                    return readingSource.GetReadingName(readingType, readingDescriptor.TfmMode);

                default:
                    // The typed null selects the overload that takes an IThicknessSource.
                    return readingSource.GetReadingName(readingType, null as IThicknessSource, Technology.PhasedArrayUltrasound);
            }
        }

        internal static IThicknessSource GetGateInfo(ReadingDescriptor descriptor)
        {
            // One gate config gives a source with no second gate. Zero configs, or more than two,
            // give null, and callers then pass that null on as the gate info.
            switch (descriptor.GateConfigs.Count)
            {
                case 1:
                    return new ThicknessSource(GetGateInfo(descriptor.GateConfigs[0]), null);

                case 2:
                    return new ThicknessSource(GetGateInfo(descriptor.GateConfigs[0]), GetGateInfo(descriptor.GateConfigs[1]));

                default:
                    return null;
            }
        }

        /// <summary>
        /// Copies the gate id, event type and peak type of one gate config into a measure.
        /// </summary>
        private static IThicknessMeasure GetGateInfo(GateConfig gateConfig)
        {
            return new ThicknessMeasure(gateConfig.GateId, gateConfig.EventType, gateConfig.PeakType);
        }
    }
}
