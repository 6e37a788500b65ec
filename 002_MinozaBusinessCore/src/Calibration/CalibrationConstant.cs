using System;
using System.Collections.Generic;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Default gate and depth values used for calibration; the depth values are 5 and 10 mm
    /// expressed in metres.
    /// </summary>
    public static class DefaultValues
    {
        /// <summary>
        /// Gets the manual calibration gate A width in millimeters.
        /// </summary>
        public static readonly double ManualCalibrationGateAWidthInMillimeter = 6;

        /// <summary>
        /// Gets the auto TCG gate A start in millimeters.
        /// </summary>
        public static readonly double AutoTcgGateAStartInMillimeter = 4;

        /// <summary>
        /// Gets the auto TCG gate A width in millimeters.
        /// </summary>
        public static readonly double AutoTcgGateAWidthInMillimeter = 5;

        /// <summary>
        /// Gets the Gate A threshold.
        /// </summary>
        public static readonly double GateAThreshold = 1;

        /// <summary>
        /// Default TCG and TFM depth start for calibration 
        /// </summary>
        public static readonly double TcgTfmDepthStart = 0.005;

        /// <summary>
        /// Default TCG and TFM depth end for calibration 
        /// </summary>
        public static readonly double TcgTfmDepthEnd = 0.01;
    }

    /// <summary>
    /// Raised before an action that would discard calibrations; handlers call ConfirmAction or
    /// AbortAction.
    /// </summary>
    public class LosingCalibrationEventArgs : EventArgs
    {
        public IEnumerable<CalibrationType> WhichCalibrations
        {
            get;
        }

        /// <summary>
        /// Starts false, so the action proceeds unless a handler calls AbortAction; the last
        /// handler to call wins.
        /// </summary>
        public bool ShouldAbortAction
        {
            get;
            private set;
        }

        public void ConfirmAction() => ShouldAbortAction = false;
        public void AbortAction() => ShouldAbortAction = true;

        public LosingCalibrationEventArgs(IEnumerable<CalibrationType> whichCalibrations)
        {
            WhichCalibrations = whichCalibrations;
        }
    }

    /// <summary>
    /// Contains velocity calibration inputs.
    /// </summary>
    public class VelocityCalibrationInputs
    {
        /// <summary>
        /// Gets or sets the target context group.
        /// </summary>
        public IPhasedArrayConventionalContextGroup TargetContextGroup { get; set; }

        /// <summary>
        /// Gets or sets the first measured echo time.
        /// </summary>
        public double FirstMeasuredEchoTime { get; set; }

        /// <summary>
        /// Gets or sets the second measured echo time.
        /// </summary>
        public double SecondMeasuredEchoTime { get; set; }

        /// <summary>
        /// Gets or sets the first target echo fullpath distance.
        /// </summary>
        public double FirstTargetEchoFullpathDistance { get; set; }

        /// <summary>
        /// Gets or sets the second target echo fullpath distance.
        /// </summary>
        public double SecondTargetEchoFullpathDistance { get; set; }
    }

    /// <summary>
    /// Captures a box gate's setup and zone binding at construction so they can be put back later.
    /// </summary>
    internal class BoxGateRestorer
    {
        private readonly IEditableBoxGate _boxGate;
        private readonly bool _bindIndexToZone;
        private readonly BoxGateSetup _setup;

        public BoxGateRestorer(IEditableBoxGate boxGate)
        {
            _boxGate = boxGate;
            // The binding flag is captured separately because ApplySetup takes it as its own
            // argument.
            _bindIndexToZone = boxGate.BindIndexToZone;
            _setup = boxGate.ExtractSetup();
        }

        public void Restore()
        {
            // Restores the state captured at construction, not the latest state; it can be called
            // more than once.
            _boxGate.ApplySetup(_setup, _bindIndexToZone);
        }
    }
}
