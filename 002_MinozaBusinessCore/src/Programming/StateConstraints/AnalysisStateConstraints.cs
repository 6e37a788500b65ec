/*
 * Gives the access level of each field while analysing recorded data. Playback, applying a setup
 * and the probe positioning scan offset and skew stay editable. The acquisition, connector, group,
 * full matrix capture, alarm and gain settings become read-only, and the calibration service is
 * unavailable. IsDisabled makes every field editable.
 */
using Minoza.BusinessCore.Programming;
using System;

namespace Minoza.BusinessCore.Programming.StateConstraints
{
    internal class AnalysisStateConstraints : StateConstraintsBase
    {
        public override Constraint GetConstraint(ConstraintField whichProperty)
        {
            // When constraints are disabled, every field is editable regardless of the table
            // below.
            if (IsDisabled)
            {
                return Constraint.Enabled;
            }

            switch (whichProperty)
            {
                // Only playback, applying a setup and probe positioning can change during
                // analysis.
                case ConstraintField.DataPlayback:
                case ConstraintField.ApplySetup:
                case ConstraintField.ProbePositioningScanOffset:
                case ConstraintField.ProbePositioningSkew:
                    return Constraint.Enabled;

                // Recorded acquisition, connector, group, full matrix capture, alarm and gain
                // settings are shown but cannot be changed.
                case ConstraintField.DataArea:
                case ConstraintField.AcquisitionSettings:
                case ConstraintField.DigitalInputs:
                case ConstraintField.Mechanical:
                case ConstraintField.ConventionalTechnology:
                case ConstraintField.PhasedArrayTechnology:
                case ConstraintField.FullMatrixCaptureTechnology:
                case ConstraintField.ConnectorPulserIndex:
                case ConstraintField.ConnectorReceiverIndex:
                case ConstraintField.ConnectorElementOffset:
                case ConstraintField.ConnectorConfigureAdapter:
                case ConstraintField.ConnectorConfigureProbe:
                case ConstraintField.Groups:
                case ConstraintField.GroupVelocities:
                case ConstraintField.GroupWedgeDelay:
                case ConstraintField.GroupAScanWindow:
                case ConstraintField.GroupReferenceAmplitude:
                case ConstraintField.GroupRayTracing:
                case ConstraintField.GroupSetMultipleBeamDelays:
                case ConstraintField.GroupGain:
                case ConstraintField.GroupComputationZone:
                case ConstraintField.GroupRectifier:
                case ConstraintField.GroupRejectLevel:
                case ConstraintField.GroupAveraging:
                case ConstraintField.GroupPointQuantity:
                case ConstraintField.FullMatrixCaptureSettingAnalogGain:
                case ConstraintField.FullMatrixCaptureSettingPulseWidth:
                case ConstraintField.FullMatrixCaptureSettingPulserFrequency:
                case ConstraintField.Alarms:
                case ConstraintField.ContextGainOffset:
                    return Constraint.ReadOnly;

                // The calibration service is not offered during analysis.
                case ConstraintField.CalibrationService:
                    return Constraint.NotAvailable;
                default:
                    // Unlisted fields throw NotSupportedException, so a new ConstraintField value
                    // must be added here as well.
                    throw new NotSupportedException(whichProperty + " is not supported");
            }
        }
    }
}
