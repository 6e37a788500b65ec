/*
 * Describes the parameters for generating phased-array beams, on top of the common beam
 * parameters. They tie a probe and its positioning to focusing and skew settings. Changes are
 * announced through a parameterless event, and implementations are disposable.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology.LinearPhasedArray;
using Minoza.Model.UltrasoundTechnology.MultiElement;

namespace Minoza.BusinessCore.FocalLaws
{
    public interface IPhasedArrayBeamGenerationParameters : ICommonBeamGenerationParameters, IDisposable
    {
        event Action OnBeamGenerationParametersChanged;

        IPhasedArrayProbe PhasedArrayProbe { get; set; }

        IProbePositioning ProbePositioning { get; set; }

        /// <summary>
        /// Focus depth is a bounded value that carries its own limits. Focus distance and focus
        /// angle are plain doubles, and the angle's limits come from separate minimum and maximum
        /// getters.
        /// </summary>
        IBoundedValue<double> FocusDepth { get; }

        double SkewAngle { get; set; }

        double MinimumSkewAngle { get; }

        double MaximumSkewAngle { get; }

        bool IsSkewAngleReadonly { get; }

        int LastUsedElement { get; }

        FocusingType FocusingDepthType { get; set; }

        IReadOnlyCollection<FocusingType> AvailableFocusingDepthTypes { get; }

        double FocusDistance { get; set; }

        double FocusAngle { get; set; }

        double MinimumFocusAngle { get; }

        double MaximumFocusAngle { get; }

        void OnStateChanged(State state);
    }
}
