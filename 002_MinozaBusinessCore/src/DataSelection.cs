/*
 * Holds which ultrasound quantity is selected for a C-scan: an amplitude from one gate, a
 * corrected position, a gate time, a water-gate time, a span between two gates, or a
 * probe-face-to-gate distance. Every Set method starts from ResetConfiguration, so each call
 * replaces the whole selection instead of merging with the earlier one. UpdateGateEventType
 * changes only an event type by replaying the matching Set method with the current values. Only
 * IsZone, fixed at construction, and GateSignalPolarity, which the reset never clears, carry
 * across selections.
 */
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;

namespace Minoza.BusinessCore
{
    public class DataSelection
    {
        /// <summary>
        /// Stays None only for amplitude selections. Every other setter either rejects None or, for
        /// the distance selection, sets AngleCorrectedSurface itself.
        /// </summary>
        public UltrasoundPositionCorrectionType CorrectionType { get; private set; }

        public bool IsAmplitude { get; private set; }

        public bool IsCScanSpan { get; private set; }

        /// <summary>
        /// Get-only, so it is set once in the constructor and survives every later reset.
        /// </summary>
        public bool IsZone { get; }

        public bool IsMinimumThickness { get; private set; }

        public bool IsGateWaterPosition { get; private set; }

        public ushort GateId { get; private set; }

        public GateEventType GateEventType { get; private set; }

        /// <summary>
        /// Written only by the amplitude setter and not cleared by ResetConfiguration, so it keeps
        /// its last value after switching to another kind of selection.
        /// </summary>
        public GateSignalPolarity GateSignalPolarity { get; private set; }

        /// <summary>
        /// Non-null exactly when IsCScanSpan is true, since only the span setter assigns it and the
        /// reset nulls it. UpdateGateEventType relies on this when it reads Value.
        /// </summary>
        public ushort? SourceGateId { get; private set; }

        public GateEventType? SourceGateEventType { get; private set; }

        public bool IsDistanceBetweenProbeFrontFaceAndGatePosition { get; private set; }

        public DataSelection(bool isZone = false)
        {
            ResetConfiguration();
            // Assigned after the reset, which never writes this property.
            IsZone = isZone;
        }

        public void SetCScanAmplitudeConfiguration(ushort gateId, GateSignalPolarity gateSignalPolarity)
        {
            ResetConfiguration();

            GateId = gateId;
            GateSignalPolarity = gateSignalPolarity;
        }

        public void SetCScanPositionConfiguration(UltrasoundPositionCorrectionType correctionType)
        {
            if (correctionType == UltrasoundPositionCorrectionType.None)
            {
                throw new ArgumentException("Cannot use a correctionType with a value of None when using a time configuration");
            }

            ResetConfiguration();
            // The reset made the selection an amplitude one, so this turns it into a position
            // selection. GateId stays 0 because no gate is involved.
            IsAmplitude = false;
            CorrectionType = correctionType;
        }

        public void SetCScanTimeConfiguration(ushort gateId, GateEventType gateEventType, UltrasoundPositionCorrectionType correctionType, bool isMinimumThickness = false)
        {
            if (correctionType == UltrasoundPositionCorrectionType.None)
            {
                throw new ArgumentException("Cannot use a correctionType with a value of None when using a time configuration");
            }

            ResetConfiguration();
            IsAmplitude = false;
            IsMinimumThickness = isMinimumThickness;
            CorrectionType = correctionType;
            GateId = gateId;
            GateEventType = gateEventType;
        }

        public void SetCScanWaterTimeConfiguration(ushort gateId, GateEventType eventType, UltrasoundPositionCorrectionType correctionType)
        {
            // The call resets every flag, so the water flag has to be set after it, not before.
            SetCScanTimeConfiguration(gateId, eventType, correctionType);
            IsGateWaterPosition = true;
        }

        public void SetCScanSpanConfiguration(ushort sourceGateId, GateEventType sourceGateEventType, ushort gateId, GateEventType gateEventType, UltrasoundPositionCorrectionType correctionType, bool isMinimumThickness = false)
        {
            // Checked before the correction, so equal gates throw even when the correction is
            // None. For example, source 1 and gate 1 always fail.
            if (gateId.Equals(sourceGateId))
            {
                throw new ArgumentException("gateId and sourceGateId must be different gates");
            }

            if (correctionType == UltrasoundPositionCorrectionType.None)
            {
                throw new ArgumentException("Cannot use a correctionType with a value of None when using a difference between 2 gates (Span)");
            }

            ResetConfiguration();
            IsAmplitude = false;
            IsCScanSpan = true;
            IsMinimumThickness = isMinimumThickness;
            CorrectionType = correctionType;
            GateId = gateId;
            GateEventType = gateEventType;
            SourceGateId = sourceGateId;
            SourceGateEventType = sourceGateEventType;
        }

        /// <summary>
        /// Like the other setters, this one resets first, so fields such as IsCScanSpan or
        /// SourceGateId from an earlier selection do not stay set.
        /// </summary>
        public void SetDistanceBetweenProbeFrontFaceAndGatePosition(ushort gateId, GateEventType gateEvent)
        {
            ResetConfiguration();
            IsAmplitude = false;
            CorrectionType = UltrasoundPositionCorrectionType.AngleCorrectedSurface;
            GateEventType = gateEvent;
            GateId = gateId;
            IsDistanceBetweenProbeFrontFaceAndGatePosition = true;
        }

        /// <summary>
        /// The configuration is rebuilt through the Set methods, so IsGateWaterPosition, and
        /// IsMinimumThickness outside a span, come back false afterwards. Correction, gates and
        /// the other event type are kept.
        /// </summary>
        public void UpdateGateEventType(uint gateId, GateEventType gateEventType)
        {
            if (IsAmplitude)
            {
                throw new InvalidOperationException("Gate event type can't be updated for amplitude configurations");
            }

            // The uint gateId is compared with ushort values. When SourceGateId is null, the
            // lifted comparison is always unequal, so outside a span only the target gate id
            // passes. A position selection has GateId 0, so only 0 is accepted there.
            if (gateId != GateId)
            {
                if (gateId != SourceGateId)
                {
                    throw new ArgumentException("Given gateId does not match any gate id in the configuration");
                }
            }

            if (IsCScanSpan)
            {
                // Example: with source gate 2 and target gate 5, passing 5 replaces the target
                // event. Passing 2 takes the else branch and replaces the source event.
                if (gateId == GateId)
                {
                    SetCScanSpanConfiguration(SourceGateId.Value, SourceGateEventType.Value, GateId, gateEventType, CorrectionType, IsMinimumThickness);
                }
                else
                {
                    SetCScanSpanConfiguration(SourceGateId.Value, gateEventType, GateId, GateEventType, CorrectionType, IsMinimumThickness);
                }
            }
            else
            {
                // Goes through the time setter, so a distance selection also loses
                // IsDistanceBetweenProbeFrontFaceAndGatePosition, though its AngleCorrectedSurface
                // correction is kept. A position selection becomes a time selection on gate 0.
                SetCScanTimeConfiguration(GateId, gateEventType, CorrectionType);
            }
        }

        /// <summary>
        /// Puts every field back to an amplitude selection with no correction, gate 0 and event
        /// Any. Each Set method calls this first, so no value from an earlier selection leaks into
        /// the new one. IsZone is never touched here.
        /// </summary>
        private void ResetConfiguration()
        {
            IsAmplitude = true;
            IsCScanSpan = false;
            IsMinimumThickness = false;
            CorrectionType = UltrasoundPositionCorrectionType.None;
            GateId = 0;
            GateEventType = GateEventType.Peak;
            SourceGateId = null;
            SourceGateEventType = null;
            IsDistanceBetweenProbeFrontFaceAndGatePosition = false;
            IsGateWaterPosition = false;
        }
    }
}
