using System;
using System.Collections.Generic;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology.MultiElement;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Group of parameters that is common to sectorial and linear beam parameters
    /// </summary>
    public interface IPhasedArrayBeamGenerationParameters : ICommonBeamGenerationParameters
    {
        /// <summary>
        /// Fired when a property of sectorial beam generation parameters has changed.
        /// </summary>
        event Action OnBeamGenerationParametersChanged;

        /// <summary>
        /// Gets or sets the phased array probe.
        /// </summary>
        IPhasedArrayProbe Probe { get; set; }

        /// <summary>
        /// Gets the focus depth of the phased array probe [mm].
        /// </summary>
        IBoundedValue<double> FocusDepth { get; }

        /// <summary>
        /// True if RF or HWRF of the PA probe must be forced to true
        /// </summary>
        bool HasReceiver { get; set; }

        /// <summary>
        /// Gets or sets the skew angle [deg].
        /// </summary>
        double SkewAngle { get; set; }

        /// <summary>
        ///     Gets the minimum value for the skew angle [deg].
        /// </summary>
        double MinimumSkewAngle { get; }

        /// <summary>
        ///     Gets the maximum value for the skew angle [deg].
        /// </summary>
        double MaximumSkewAngle { get; }

        /// <summary>
        ///     Gets if the skew angle is readonly.
        /// </summary>
        bool IsSkewAngleReadonly { get; }

        /// <summary>
        ///     Gets the minimum value for the skew angle step[deg].
        /// </summary>
        double MinimumSkewAngleStep { get; }

        /// <summary>
        ///     Gets the maximum value for the skew angle step[deg].
        /// </summary>
        double MaximumSkewAngleStep { get; }

        /// <summary>
        /// Gets the index of the last used element.
        /// </summary>
        int LastUsedElement { get; }

        /// <summary>
        /// Determines which value describe the focalization depth.
        /// </summary>
        FocusingType FocusingDepthType { get; set; }

        /// <summary>
        /// Gets all focalization types supported by the setup.
        /// </summary>
        IReadOnlyCollection<FocusingType> AvailableFocusingDepthTypes { get; }

        /// <summary>
        /// Gets or sets the focusing distance [mm].
        /// </summary>
        double FocusDistance { get; set; }

        /// <summary>
        /// Gets or sets the focusing angle [deg].
        /// </summary>
        double FocusAngle { get; set; }

        /// <summary>
        /// Gets the minimum focusing angle [deg].
        /// </summary>
        double MinimumFocusAngle { get; }

        /// <summary>
        /// Gets the maximum focusing angle [deg].
        /// </summary>
        double MaximumFocusAngle { get; }

        /// <summary>
        /// Inform SectorialBeamGenerationParameters that state has changed.
        /// </summary>
        void OnStateChanged(State state);
    }
}
