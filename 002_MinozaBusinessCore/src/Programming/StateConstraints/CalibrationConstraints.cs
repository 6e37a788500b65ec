/*
 * Gives the access level of each field during calibration. The phased array technology and the
 * group acoustic and gain parameters are editable. Connector, acquisition and mechanical settings,
 * groups, computation zone, alarms and probe positioning are read-only. Playback, full matrix
 * capture and applying a setup are unavailable. IsDisabled makes every field editable.
 */
using Minoza.BusinessCore.Programming;
using System;

namespace Minoza.BusinessCore.Programming.StateConstraints
{
    internal class CalibrationConstraints : StateConstraintsBase
    {
        public override Constraint GetConstraint(ConstraintField whichProperty)
        {
            // Disabled constraints make every field editable, bypassing the table.
            if (IsDisabled)
            {
                return Constraint.Enabled;
            }

            switch (whichProperty)
            {
                // Fields calibration may change: phased array technology, group velocities, wedge
                // delay, A-scan window, reference amplitude, ray tracing, beam delays, gain,
                // rectifier, reject level, averaging, point quantity and context gain offset.
                case ConstraintField.PhasedArrayTechnology:
                case ConstraintField.GroupVelocities:
                case ConstraintField.GroupWedgeDelay:
                case ConstraintField.GroupAScanWindow:
                case ConstraintField.GroupReferenceAmplitude:
                case ConstraintField.GroupRayTracing:
                case ConstraintField.GroupSetMultipleBeamDelays:
                case ConstraintField.GroupGain:
                case ConstraintField.GroupRectifier:
                case ConstraintField.GroupRejectLevel:
                case ConstraintField.GroupAveraging:
                case ConstraintField.GroupPointQuantity:
                case ConstraintField.ContextGainOffset:
                    return Constraint.Enabled;

                // Visible but fixed during calibration; the calibration service itself is listed
                // here and is read-only.
                case ConstraintField.DataArea:
                case ConstraintField.AcquisitionSettings:
                case ConstraintField.DigitalInputs:
                case ConstraintField.Mechanical:
                case ConstraintField.ConventionalTechnology:
                case ConstraintField.CalibrationService:
                case ConstraintField.ConnectorPulserIndex:
                case ConstraintField.ConnectorReceiverIndex:
                case ConstraintField.ConnectorElementOffset:
                case ConstraintField.ConnectorConfigureAdapter:
                case ConstraintField.ConnectorConfigureProbe:
                case ConstraintField.Groups:
                case ConstraintField.GroupComputationZone:
                case ConstraintField.Alarms:
                case ConstraintField.ProbePositioningScanOffset:
                case ConstraintField.ProbePositioningSkew:
                    return Constraint.ReadOnly;

                // Playback, full matrix capture and applying a setup are not available at all
                // while calibrating.
                case ConstraintField.DataPlayback:
                case ConstraintField.FullMatrixCaptureTechnology:
                case ConstraintField.ApplySetup:
                case ConstraintField.FullMatrixCaptureSettingAnalogGain:
                case ConstraintField.FullMatrixCaptureSettingPulseWidth:
                case ConstraintField.FullMatrixCaptureSettingPulserFrequency:
                    return Constraint.NotAvailable;

                default:
                    // Any field without a case throws NotSupportedException.
                    throw new NotSupportedException(whichProperty + " is not supported");
            }
        }
    }
}
