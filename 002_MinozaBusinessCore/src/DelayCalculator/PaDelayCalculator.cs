/*
 * Chooses between two focal-law calculators for a phased-array beam and packages their output.
 * Both calculators are created once in the static constructor and shared by every call.
 * NewPaCalculator is used whenever it reports support for the parameters; otherwise the old one is
 * used. Calculate runs the chosen calculator, then reads its CalculatorErrors and
 * FocalizationPoints into a BeamCalculationResult alongside the returned setup and law pair.
 */
using System;
using System.Collections.Generic;
using DelayCalculatorCLI;
using static HFocalLawCalculatorCLI.FocalLawCalculator;
using LawInformation = HFocalLawCalculatorCLI.FocalLawCalculator.LawInformation;
using Minoza.BusinessCore.DelayCalculator.Converters;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model;

namespace Minoza.BusinessCore.DelayCalculator
{
    internal static class PaDelayCalculator
    {
        private static readonly OldFocalLawCalculator _oldCalc;
        private static readonly NewPaCalculator _newCalc;

        static PaDelayCalculator()
        {
            // The debug options are read only once, here, so whether the timed variants are used
            // is fixed for the life of the process. Changing the options later does not change
            // which instances are used.
            var useTimedCalculators = DebugOptions.LogMessageEnabled || DebugOptions.LiveTimingsEnabled;

            _oldCalc = useTimedCalculators ? new TimedOldFocalLawCalculator() : new OldFocalLawCalculator();
            _newCalc = useTimedCalculators ? new TimedNewPaCalculator() : new NewPaCalculator();
        }

        public struct BeamCalculationResult
        {
            public List<DelayCalculatorError> CalculatorErrors;
            public List<FoundationCLI.Geometry3D.Point> FocalizationPointsInSpecimen;
            public Tuple<InputInformations, List<LawInformation>> PairSetupLaws;
        }

        public static BeamCalculationResult Calculate(IPhasedArrayBeamGenerationParameters paBeamFormation)
        {
            var calculator = GetCalculatorToUse(paBeamFormation);

            var pairSetupLaws = calculator.Calculate(paBeamFormation);

            // Errors and focalization points are read from the same calculator instance after
            // Calculate has returned.
            return new BeamCalculationResult
            {
                CalculatorErrors = calculator.CalculatorErrors,
                FocalizationPointsInSpecimen = calculator.FocalizationPoints,
                PairSetupLaws = pairSetupLaws
            };
        }

        private static IPaCalculator GetCalculatorToUse(IPhasedArrayBeamGenerationParameters paBeamFormation)
        {
            if (NewPaCalculator.IsSupported(paBeamFormation))
                return _newCalc;

            return _oldCalc;
        }
    }
}
