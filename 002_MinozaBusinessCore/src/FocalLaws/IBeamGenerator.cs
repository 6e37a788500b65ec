using System.Collections.Generic;
using FoundationCLI.Geometry3D;
using Minoza.Model;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Generate beam configurations according to <see cref="IBeamGenerationParameters"/>
    /// </summary>
    public interface IBeamGenerator
    {
        /// <summary>
        /// Gets the list of focalization point of current beam generation.
        /// </summary>
        List<Point> FocalizationPoints { get; }

        /// <summary>
        /// Configure this instance to use <see cref="ICommonBeamGenerationParameters"/> in future configuration requests.
        /// </summary>
        /// <param name="beamGenerationParameters">New beam generation parameters.</param>
        /// <param name="contextGroup">Context group to configure.</param>
        /// <param name="clearCalibration">True if calibration should be cleared</param>
        void Configure(ICommonBeamGenerationParameters beamGenerationParameters, IPhasedArrayConventionalContextGroup contextGroup, bool clearCalibration = true);

        /// <summary>
        /// Generate beam configurations.
        /// </summary>
        /// <param name="beamGenerationParameters">Parameters affecting the generation</param>
        /// <param name="calculateDelays">Does calculation must compute delays? </param>
        /// <returns>List of error calculation information.</returns>
        List<Minoza.Model.DelayCalculatorError> Calculate(ICommonBeamGenerationParameters beamGenerationParameters, bool calculateDelays = true);
    }
}
