using System;
using System.Collections.Generic;
using FoundationCLI.Geometry3D;
using HFocalLawCalculatorCLI;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model;

namespace Minoza.BusinessCore.DelayCalculator
{
    /// <summary>
    /// Delay calculator type
    /// </summary>
    enum DelayCalculatorType
    {
        /// <summary>
        /// Legacy HiFocal Calculator
        /// </summary>
        HfocalCalculator,

        /// <summary>
        /// New delay calculator
        /// </summary>
        NewDelayCalculator
    }

    /// <summary>
    /// Computes phased array delay laws with the calculator named by Type. After Calculate,
    /// CalculatorErrors holds the errors of that last run, and FocalizationPoints are in
    /// probe-local coordinates. The returned tuple pairs the calculator input information with the
    /// resulting list of laws.
    /// </summary>
    internal interface IPaCalculator
    {
        /// <summary>
		/// returns the type of calculator used by this calculator.
		/// </summary>
		DelayCalculatorType Type { get; }

        /// <summary>
        /// List of errors encountered during last calculation
        /// </summary>
        List<DelayCalculatorError> CalculatorErrors { get; }

        /// <summary>
        /// Gets the focalization points defined in the probe referential (local coordinates).
        /// </summary>
        List<Point> FocalizationPoints { get; }

        /// <summary>
        /// Calculate
        /// </summary>
        /// <param name="paBeamFormation">Phased array beam formation parameters</param>
        /// <returns>First argument: HFocal calculator arguments, second argument: calculated laws</returns>
        Tuple<FocalLawCalculator.InputInformations, List<FocalLawCalculator.LawInformation>> Calculate(IPhasedArrayBeamGenerationParameters paBeamFormation);
    }
}
