/*
 * Gives the access level of each field while a setup is edited. Technologies, connectors, groups,
 * full matrix capture settings, context gain offset and probe positioning are editable. Playback,
 * data area, acquisition settings, digital inputs, calibration service and alarms are unavailable.
 * Unlike the other states, no field is read-only here. IsDisabled makes every field editable.
 */
using Minoza.BusinessCore.Programming;
using System;

namespace Minoza.BusinessCore.Programming.StateConstraints
{
    class SetupStateConstraints : StateConstraintsBase
    {
        public override Constraint GetConstraint(ConstraintField whichProperty)
        {
            // When constraints are disabled, every field is editable, including the ones this
            // state would hide.
            if (IsDisabled)
            {
                return Constraint.Enabled;
            }

            switch (whichProperty)
            {
                // Everything that defines the setup is editable, including the connector pulser
                // and receiver indexes and group acoustic parameters.
                case ConstraintField.Mechanical:
                case ConstraintField.ConventionalTechnology:
                case ConstraintField.PhasedArrayTechnology:
                case ConstraintField.FullMatrixCaptureTechnology:
                case ConstraintField.ApplySetup:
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
                case ConstraintField.ContextGainOffset:
                case ConstraintField.ProbePositioningScanOffset:
                case ConstraintField.ProbePositioningSkew:
                    return Constraint.Enabled;

                // Fields tied to running or reviewing an acquisition, and alarms, are not
                // available while editing a setup.
                case ConstraintField.DataPlayback:
                case ConstraintField.DataArea:
                case ConstraintField.AcquisitionSettings:
                case ConstraintField.DigitalInputs:
                case ConstraintField.CalibrationService:
                case ConstraintField.Alarms:
                    return Constraint.NotAvailable;

                default:
                    // Fields missing from this switch throw NotSupportedException, so adding a
                    // ConstraintField value needs a matching case here.
                    throw new NotSupportedException(whichProperty + " is not supported");
            }
        }
    }
}
