/*
 * Gives the access level of each configurable area while acquiring. Nearly every setting stays
 * editable, data playback is read-only and the calibration service is unavailable. When the base
 * class reports IsDisabled, every field is editable.
 */
using Minoza.BusinessCore.Programming;
using System;

namespace Minoza.BusinessCore.Programming.StateConstraints
{
    internal class AcquisitionConstraints : StateConstraintsBase
    {
        public override Constraint GetConstraint(ConstraintField whichProperty)
        {
            // Disabled constraints skip the table entirely and make every field editable,
            // including ones the switch would reject.
            if (IsDisabled)
            {
                return Constraint.Enabled;
            }

            switch (whichProperty)
            {
                // Settings that can still change while acquiring: data area, hardware
                // technologies, connector and group parameters, full matrix capture settings,
                // alarms, context gain offset and probe positioning.
                case ConstraintField.DataArea:
                case ConstraintField.AcquisitionSettings:
                case ConstraintField.DigitalInputs:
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
                case ConstraintField.Alarms:
                case ConstraintField.ContextGainOffset:
                case ConstraintField.ProbePositioningScanOffset:
                case ConstraintField.ProbePositioningSkew:
                    return Constraint.Enabled;

                // Playback can be viewed but not driven during acquisition.
                case ConstraintField.DataPlayback:
                    return Constraint.ReadOnly;

                // The calibration service is not offered while acquiring.
                case ConstraintField.CalibrationService:
                    return Constraint.NotAvailable;
                default:
                    // A field with no case here throws, so each new ConstraintField value needs a
                    // case in every state class.
                    throw new NotSupportedException(whichProperty + " is not supported");
            }
        }
    }
}
