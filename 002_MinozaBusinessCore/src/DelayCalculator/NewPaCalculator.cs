/*
 * Turns beam generation parameters into setup, formation and ray inputs for a phased-array delay
 * facade, runs it, and hands back the resulting laws in the older focal-law format, paired with
 * input information. The public Calculate converts the inputs, passes them to the internal
 * Calculate, then to GetPairSetupLaws. The internal Calculate lets the serializer number and save
 * each run, rebuilds CalculatorErrors from the facade's validation errors when the facade throws,
 * and sets FocalizationPoints when it succeeds. IsSupported decides, through an ordered chain of
 * checks on probe, specimen, formation and focusing, whether a beam formation qualifies. The
 * facade is owned here and released in Dispose.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using DelayCalculatorCLI;
using FoundationCLI.Geometry3D;
using static HFocalLawCalculatorCLI.FocalLawCalculator;
using Minoza.BusinessCore.DelayCalculator.Converters;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using System;
using System.Collections.Generic;
using System.Linq;
using LawInformation = HFocalLawCalculatorCLI.FocalLawCalculator.LawInformation;

namespace Minoza.BusinessCore.DelayCalculator
{
    /// <summary>
    /// Calculator for the New PA Delay Calculator, based on the 'DelayCalculatorFacadeCLI'.
    /// </summary>
    internal class NewPaCalculator : IPaCalculator
    {
        /// <summary>
        /// Owned facade: each run sets its configuration before calculating, and its validation
        /// errors are read after a failed run.
        /// </summary>
        private readonly PaDelayCalculatorFacade _calc;
        /// <summary>
        /// Numbers each run and saves setups, laws and crash reports when requested; the returned
        /// paths feed LastSavedSetup and LastSavedLaws.
        /// </summary>
        private readonly DelayCalculatorSerializer _serializer;

        /// <summary>
        /// Path of the last setup saved to disk, or null if none were saved.
        /// </summary>
        internal string LastSavedSetup { get; private set; }

        /// <summary>
        /// Path of the last laws saved to disk, or null if none were saved.
        /// </summary>
        internal string LastSavedLaws { get; private set; }

        /// <summary>
        /// Gets the Type.
        /// </summary>
        public DelayCalculatorType Type
        {
            get { return DelayCalculatorType.NewDelayCalculator; }
        }

        /// <summary>
        /// Gets the calculator errors.
        /// </summary>
        public List<DelayCalculatorError> CalculatorErrors { get; }

        /// <summary>
        /// Gets the focalization points in specimen of the last calculation, or an
        /// empty list if there was no successful run.
        /// </summary>
        public List<Point> FocalizationPoints { get; private set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        internal NewPaCalculator()
        {
            _calc = new PaDelayCalculatorFacade();
            _serializer = new DelayCalculatorSerializer(true);
            CalculatorErrors = new List<DelayCalculatorError>();
            FocalizationPoints = new List<Point>();
        }

        ///<inheritdoc/>
        public void Dispose()
        {
            _calc.Dispose();
        }

        /// <inheritdoc/>
        public virtual Tuple<InputInformations, List<LawInformation>> Calculate(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            // Declared outside the try so the crash report gets whichever conversions finished;
            // any not reached are still null.
            PaSetup setup = null;
            PaFormation formation = null;
            RayInformation rayInfo = null;
            try
            {
                setup = SetupConverter.ConvertToPaSetup(beamFormation, false);
                formation = FormationConverter.ConvertToPaFormation(beamFormation);
                rayInfo = RayInformationConverter.ConvertToRayInformation(beamFormation);
                // The internal overload catches facade failures and returns null, so exceptions
                // caught below come from the conversions or the serializer.
                List<DelayCalculatorCLI.LawInformation> delays = Calculate(setup, formation, rayInfo);
                return GetPairSetupLaws(beamFormation, delays);
            }
            catch (Exception ex)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Warning, ex.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Warning, ex.StackTrace);
                _serializer.SaveCrashReportIfRequested(setup, formation, rayInfo, ex, "Calculate");
                // A bare throw keeps the original stack trace after logging and the crash report.
                throw;
            }
        }

        /// <summary>
        /// Flips the sign of each law's PrimaryOffset in place when the skew is approximately 270,
        /// e.g. 12.5 becomes -12.5; other angles and a null list leave laws unchanged, and applying
        /// it twice restores the values.
        /// </summary>
        internal static void AdjustLawsPositionPrimaryOffsetIfNeeded(double probeSkewAngle, List<DelayCalculatorCLI.LawInformation> laws)
        {
            if (Comparison.AreApproximatelyEqual(probeSkewAngle, 270))
            {
                laws?.ForEach(law => law.PositionInformations.PrimaryOffset *= -1);
            }
        }

        /// <summary>
        /// Whether to use when PaCalcUseNewWhenPossible is off. Excluded scenarios are dlc. Dual with no dual wedge.
        /// </summary>
        /// <param name="beamFormation">The beam formation to test.</param>
        /// <returns>True if new dlc is supported.</returns>
        internal static bool IsSupported(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            // Order matters: this debug option accepts every formation before any exclusion below
            // is checked.
            if (DebugOptions.PaCalcUseNewWhenPossible)
            {
                return true;
            }
            if (IsDlcProbe(beamFormation))
            {
                return false;
            }
            if (IsDualWithNoDualWedge(beamFormation))
            {
                return false;
            }
            // Single matrix probes qualify only with this option on, and only for an unfocused
            // sectorial formation on a plate.
            if (DebugOptions.SupportSingleMatrixProbe)
            {
                if (IsProbeSingleMatrix(beamFormation) && IsPlate(beamFormation) && IsSectorial(beamFormation) && IsUnfocused(beamFormation))
                {
                    return true;
                }
            }
            // Lateral sectorial on a plate is accepted before the sectorial test, so it does not
            // need to pass IsSectorial.
            if (IsLateralSectorial(beamFormation) && IsPlate(beamFormation))
            {
                return true;
            }
            // Every later acceptance therefore needs a sectorial formation with a part type set.
            if (!IsSectorial(beamFormation))
            {
                return false;
            }
            if (IsBar(beamFormation))
            {
                return false;
            }
            // For example, a sectorial pipe formation with projection focus is accepted here
            // whatever the scan orientation, while a sectorial plate with true-depth focus matches
            // none of these and ends at false.
            if (IsProjectionFocus(beamFormation))
            {
                return true;
            }
            if (IsDualPipe(beamFormation))
            {
                return true;
            }
            if (IsPipeCod(beamFormation))
            {
                return true;
            }
            if (IsPipeAodNotTrueDepth(beamFormation))
            {
                return true;
            }
            return false;
        }

        private static bool IsProbeSingleMatrix(IPhasedArrayBeamGenerationParameters beamFormation) => beamFormation.Probe.ProbeConfigurationType == ProbeConfigurationType.SingleMatrixArray;
        private static bool IsDlcProbe(IPhasedArrayBeamGenerationParameters beamFormation) => beamFormation.Probe.ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion;
        private static bool IsDualWithNoDualWedge(IPhasedArrayBeamGenerationParameters beamFormation) => !SetupConverter.HasDualWedge(beamFormation) && (beamFormation.Probe.ProbeConfigurationType == ProbeConfigurationType.DualLinearArray || beamFormation.Probe.ProbeConfigurationType == ProbeConfigurationType.DualMatrixArray);
        /// <summary>
        /// Needs both a sectorial formation and a non-null part type on the specimen.
        /// </summary>
        private static bool IsSectorial(ICommonBeamGenerationParameters beamFormation) => FormationConverter.IsFormationSectorial(beamFormation) && (beamFormation as ISectorialBeamGenerationParameters).Specimen?.PartType != null;
        private static bool IsLateralSectorial(IPhasedArrayBeamGenerationParameters beamFormation) => FormationConverter.IsFormationLateralSectorial(beamFormation);
        /// <summary>
        /// Reads PartType through a null check, so an unset part type is treated as not a
        /// plate instead of throwing.
        /// </summary>
        private static bool IsPlate(ICommonBeamGenerationParameters beamFormation) => beamFormation.Specimen.PartType?.Value == PartType.Plate;
        private static bool IsDualPipe(IPhasedArrayBeamGenerationParameters beamFormation) => SetupConverter.HasDualWedge(beamFormation) && beamFormation.Specimen.Pipe != null;
        /// <summary>
        /// Reads PartType.Value without a null check; in IsSupported it is reached only after
        /// IsSectorial has confirmed the part type is set.
        /// </summary>
        private static bool IsBar(ICommonBeamGenerationParameters beamFormation) => beamFormation.Specimen.PartType.Value == PartType.Bar;
        private static bool IsProjectionFocus(IPhasedArrayBeamGenerationParameters beamFormation) => beamFormation.FocusingDepthType == FocusingType.Projection;
        private static bool IsUnfocused(IPhasedArrayBeamGenerationParameters beamFormation) => beamFormation.FocusingDepthType == FocusingType.UnfocusedFocusing;
        /// <summary>
        /// True only for a pipe scanned axially whose focusing is anything other than true depth;
        /// the orientation is read only when a pipe exists.
        /// </summary>
        private static bool IsPipeAodNotTrueDepth(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            bool isPipe = beamFormation.Specimen.Pipe != null;
            bool isAOD = false;
            bool defferentFocusing = beamFormation.FocusingDepthType != FocusingType.TrueDepthFocusing;
            if (isPipe)
            {
                isAOD = beamFormation.Specimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial;
            }

            return isPipe && isAOD && defferentFocusing;
        }
        /// <summary>
        /// True when the specimen has a pipe and the specimen's IsAxial reports true.
        /// </summary>
        private static bool IsPipeCod(ICommonBeamGenerationParameters beamFormation)
        {
            bool isPipe = beamFormation.Specimen.Pipe != null;
            bool isCOD = beamFormation.Specimen.IsAxial();
            return isPipe && isCOD;
        }

        /// <summary>
        /// Run the new dlc calculation.
        /// </summary>
        /// <param name="setup">Setup for calculation.</param>
        /// <param name="formation">Calculator formation.</param>
        /// <param name="rayInfo">Calculator rayInfo.</param>
        /// <returns>The result of the calculation.</returns>
        internal List<DelayCalculatorCLI.LawInformation> Calculate(PaSetup setup, PaFormation formation, RayInformation rayInfo)
        {
            // Advances the serializer's numbering once per run, before this run's setup is saved.
            _serializer.IncrementFileNumber();
            LastSavedSetup = _serializer.SaveSetupIfRequested(setup, formation, rayInfo, "Calculate");

            List<DelayCalculatorCLI.LawInformation> delays = null;
            try
            {
                // Cleared at the start of each run so the list reflects only this run's failure.
                CalculatorErrors.Clear();
                _calc.SetConfiguration(setup);
                delays = _calc.CalculateDelays(formation, rayInfo);
                // One point per law, in law order, taken from each law's focusing point in the
                // specimen.
                FocalizationPoints = delays.Select(i => new Point(i.PositionInformations.FocusingPointInSpecimenX, i.PositionInformations.FocusingPointInSpecimenY, i.PositionInformations.FocusingPointInSpecimenZ)).ToList();
            }
            catch (Exception)
            {
                // The exception itself is discarded; errors are read from the facade instead, and
                // delays stays null.
                SetCalculatorErrors();
            }

            // Runs on both success and failure, so a failed run passes null here and returns null
            // to the caller.
            LastSavedLaws = _serializer.SaveLawsIfRequested(delays);
            return delays;
        }

        private void SetCalculatorErrors()
        {
            List<ValidationError> dlcErrors = _calc.GetValidationErrors();
            // A failure with no validation errors still records exactly one
            // UnknownCalculatorError.
            if (dlcErrors.Count == 0)
            {
                AddError(DelayCalculatorError.UnknownCalculatorError);
                return;
            }
            foreach (var e in dlcErrors)
            {
                DelayCalculatorError error = ErrorConverter.ConvertToDelayCalculatorError(e);
                AddError(error);
            }
        }

        private void AddError(DelayCalculatorError calculatorError)
        {
            // Keeps the list free of duplicates: two validation errors that convert to the same
            // value give one entry.
            if (!CalculatorErrors.Contains(calculatorError))
            {
                CalculatorErrors.Add(calculatorError);
            }
        }

        /// <summary>
        /// Pairs input information with converted laws; null laws give an empty list, and any
        /// exception is logged and null is returned, so the public Calculate can return null.
        /// </summary>
        private static Tuple<InputInformations, List<LawInformation>> GetPairSetupLaws(ICommonBeamGenerationParameters beamFormation, List<DelayCalculatorCLI.LawInformation> laws)
        {
            try
            {
                // Input information comes from the older calculator even though the laws come from
                // the new facade.
                var inputInformations = OldFocalLawCalculator.GetInputInformations(beamFormation);
                var hfocalLaws = laws != null ? LawInformationConverter.ConvertToHfocalLaws(laws) : new List<LawInformation>();
                return new Tuple<InputInformations, List<LawInformation>>(inputInformations, hfocalLaws);
            }
            catch (Exception ex)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Warning, ex.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Warning, ex.StackTrace);
            }
            return null;
        }
    }
}
