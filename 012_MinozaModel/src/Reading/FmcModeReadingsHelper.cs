/*
 * Switches reading types between their standard forms and their FMC phase forms according to the
 * FMC mode. Two tables keyed by whether the mode is phase hold paired readings at matching
 * indexes. One overload prunes a list of setup reading types for phased-array measurement. The
 * other maps a single reading to its counterpart.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.File;
using Minoza.Model.Setup.Enums;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Type = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Reading
{
    internal static class FmcModeReadingsHelper
    {
        /// <summary>
        /// The key true gives the phase readings and false the standard ones. The same index in
        /// both arrays is a pair.
        /// </summary>
        public static readonly Dictionary<bool, ReadingType[]> ReadingPairsByFmcMode;

        static FmcModeReadingsHelper()
        {
            ReadingPairsByFmcMode = CreateReadingPairsByFmcMode();
        }

        public static void AdjustReadingsIfNeeded(MeasurementMode measurementMode, List<Type.ReadingType> readings, FmcMode? fmcMode)
        {
            AdjustReadingsIfNeeded(measurementMode.ToString(), readings, fmcMode);
        }

        public static void AdjustReadingsIfNeeded(string measurementMode, List<Type.ReadingType> readings, FmcMode? fmcMode)
        {
            // The mode is compared by its enum name. Lists change only for phased-array
            // measurement with an FMC mode set.
            if (measurementMode != MeasurementMode.PhasedArray.ToString() || fmcMode == null)
            {
                return;
            }

            bool isPhaseReading = IsPhaseFmcMode(fmcMode.Value);
            // Readings of the other mode are removed after conversion to setup types. Example: in
            // phase mode, SoundPath through SourceSpecific are removed and PhaseSpeed is added.
            // Outside phase mode, the phase readings, including PhaseSpeed, are removed and
            // nothing is added.
            List<Type.ReadingType> readingsToRemove = ReadingPairsByFmcMode[!isPhaseReading].Select(x => x.Convert()).ToList();
            readings.RemoveAll(x => readingsToRemove.Contains(x));

            if (isPhaseReading)
            {
                readings.Add(ReadingType.PhaseSpeed.Convert());
            }
        }

        /// <summary>
        /// Unlike the list overload, this does not check the measurement mode.
        /// </summary>
        public static ReadingType AdjustReadingIfNeeded(ReadingType readingToValidate, FmcMode? fmcMode)
        {
            if (fmcMode == null)
            {
                return readingToValidate;
            }

            bool isPhaseReading = IsPhaseFmcMode(fmcMode.Value);

            // The reading is looked up in the opposite mode's table. Example: in phase mode,
            // DepthFromSurface is at index 2 and maps to DepthFromSurfaceFmcPhase. A reading not
            // found there is returned unchanged.
            int pairedReadingIndex = System.Array.IndexOf(ReadingPairsByFmcMode[!isPhaseReading], readingToValidate);
            if (pairedReadingIndex == -1)
            {
                return readingToValidate;
            }

            var target = ReadingPairsByFmcMode[isPhaseReading];

            // SourceSpecific sits at index 4 and pairs with PhaseSpeed; a missing counterpart
            // also falls back to PhaseSpeed.
            if (pairedReadingIndex >= target.Length)
            {
                return ReadingType.PhaseSpeed;
            }

            return target[pairedReadingIndex];
        }

        public static bool IsPhaseFmcMode(FmcMode fmcMode)
        {
            // Only FMC_Mode_Phase counts as phase; every other mode selects the standard readings.
            return fmcMode == FmcMode.FMC_Mode_Phase;
        }

        private static Dictionary<bool, ReadingType[]> CreateReadingPairsByFmcMode()
        {
            var result = new Dictionary<bool, ReadingType[]>();

            result.Add(false,
                new[]
                {
                    ReadingType.SoundPath,
                    ReadingType.DepthFromReflector,
                    ReadingType.DepthFromSurface,
                    ReadingType.ProjectedDepth,
                    ReadingType.SourceSpecific
                });
            result.Add(true,
                new[]
                {
                    ReadingType.SoundPathFmcPhase,
                    ReadingType.DepthFromReflectorFmcPhase,
                    ReadingType.DepthFromSurfaceFmcPhase,
                    ReadingType.ProjectedDepthFmcPhase,
                    ReadingType.PhaseSpeed
                });

            return result;
        }
    }
}
