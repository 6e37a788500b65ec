using System;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// The DataSelection class allows to specify the value to retrieve for a specific position,
    /// either the amplitude or the time of flight.
    /// </summary>
    public class DataSelection
    {
        #region Properties
        /// <summary>
        /// Stays None for amplitude selections. Every time-based setter rejects None, so None here
        /// also marks an amplitude selection.
        /// </summary>
        public UltrasoundPositionCorrectionType CorrectionType { get; private set; }

        /// <summary>
        /// Is the query for the amplitude
        /// </summary>
        public bool IsAmplitude { get; private set; }

        public bool IsCScanSpan { get; private set; }

        /// <summary>
        /// Fixed at construction. ResetConfiguration leaves it unchanged, so it survives every
        /// reconfiguration.
        /// </summary>
        public bool IsZone { get; }

        /// <summary>
        /// Is the query for the thickness
        /// </summary>
        public bool IsMinimumThickness { get; private set; }

        /// <summary>
        /// Is the query for the position of the water gate
        /// </summary>
        public bool IsGateWaterPosition { get; private set; }

        public ushort GateId { get; private set; }

        public GateEventType GateEventType { get; private set; }

        /// <summary>
        /// Polarity of the signal amplitude of the gate
        /// This attribute is only relevant for amplitude data type for the C-Scan
        /// </summary>
        public GateSignalPolarity GateSignalPolarity { get; private set; }

        public ushort? SourceGateId { get; private set; }

        public GateEventType? SourceGateEventType { get; private set; }

        /// <summary>
        /// Is the query for the distance between the probe front surface and the specified gate position
        /// </summary>
        public bool IsDistanceBetweenProbeFrontFaceAndGatePosition { get; private set; }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isZone">The DataSelection will be used for a Zone</param>
        public DataSelection(bool isZone = false)
        {
            // Starts as an amplitude selection on gate 0 with a Peak event.
            ResetConfiguration();
            IsZone = isZone;
        }

        /// <summary>
        /// Set the data configuration selection for the C-Scan configuration using an amplitude configuration
        /// </summary>
        /// <param name="gateId">Id of the gate</param>
        /// <param name="gateSignalPolarity">Polarity of the signal amplitude</param>
        public void SetCScanAmplitudeConfiguration(ushort gateId, GateSignalPolarity gateSignalPolarity)
        {
            // Every setter resets first, so flags from an earlier configuration, such as span or
            // water, do not leak into the new one.
            ResetConfiguration();

            GateId = gateId;
            GateSignalPolarity = gateSignalPolarity;
        }

        /// <summary>
        /// Set the data configuration selection for a C-Scan using the value of the position
        /// </summary>
        /// <param name="correctionType">used to specify the type of correction to apply on the value.</param>
        public void SetCScanPositionConfiguration(UltrasoundPositionCorrectionType correctionType)
        {
            // Validation runs before the reset, so an invalid argument leaves the current
            // configuration untouched.
            if (correctionType == UltrasoundPositionCorrectionType.None)
            {
                throw new ArgumentException("Cannot use a correctionType with a value of None when using a time configuration");
            }

            ResetConfiguration();
            IsAmplitude = false;
            CorrectionType = correctionType;
        }

        ///<summary>
        ///Sets the data selection for a C-Scan using a time of flight configuration.
        ///</summary>
        /// <param name="gateId">Id of the gate to work with.</param>
        /// <param name="gateEventType">Type of the event to check. (Peak or Crossing)</param>
        ///<param name="correctionType">used to specify the type of correction to apply on the value.</param>
        /// <param name="isMinimumThickness">Define how the thickness has to be calculated</param>
        public void SetCScanTimeConfiguration(ushort gateId,
                                              GateEventType gateEventType,
                                              UltrasoundPositionCorrectionType correctionType,
                                              bool isMinimumThickness = false)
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

        /// <summary>
        ///Sets the data selection for a C-Scan using a time of flight configuration.
        ///</summary>
        /// <param name="gateId">Id of the gate to work with.</param>
        /// <param name="eventType">Type of the event to check. (Peak or Crossing)</param>
        ///<param name="correctionType">used to specify the type of correction to apply on the value.</param>
        public void SetCScanWaterTimeConfiguration(ushort gateId,
                                                   GateEventType eventType,
                                                   UltrasoundPositionCorrectionType correctionType)
        {
            // The water flag must be set after this call, because the call resets every flag,
            // IsGateWaterPosition included.
            SetCScanTimeConfiguration(gateId, eventType, correctionType, false);
            IsGateWaterPosition = true;
        }

        /// <summary>
        ///Sets the data selection for a C-Scan using the span between  2 gates configuration.
        ///</summary>
        /// <param name="sourceGateId">Id of the gate to work with.</param>
        /// <param name="sourceGateEventType">Type of the event to check. (Peak or Crossing)</param>
        /// <param name="gateId">Id of the gate to work with.</param>
        /// <param name="gateEventType">Type of the event to check. (Peak or Crossing)</param>
        ///<param name="correctionType">used to specify the type of correction to apply on the value.</param>
        /// <param name="isMinimumThickness">Define how the thickness has to be calculated</param>
        public void SetCScanSpanConfiguration(ushort sourceGateId,
                                              GateEventType sourceGateEventType,
                                              ushort gateId,
                                              GateEventType gateEventType,
                                              UltrasoundPositionCorrectionType correctionType,
                                              bool isMinimumThickness = false)
        {
            // Both checks run before the reset, so a rejected call leaves the previous span
            // untouched.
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
        /// Configure the measurement of the distance between the probe front face and the specified gate position
        /// </summary>
        /// <param name="gateId">Id of the gate for the position to be retrieved from</param>
        /// <param name="gateEvent">Gate event type necessary for position retrieval</param>
        public void SetDistanceBetweenProbeFrontFaceAndGatePosition(ushort gateId, GateEventType gateEvent)
        {
            // Like the other setters, this one resets first, so span, source gate and
            // thickness flags from an earlier configuration do not stay set.
            ResetConfiguration();
            IsAmplitude = false;
            CorrectionType = UltrasoundPositionCorrectionType.AngleCorrectedSurface;
            GateEventType = gateEvent;
            GateId = gateId;
            IsDistanceBetweenProbeFrontFaceAndGatePosition = true;
        }

        /// <summary>
        /// Configure the data selection event type for the selected gate id
        /// </summary>
        /// <param name="gateId">Id of the gate</param>
        /// <param name="gateEventType">Event type will be associated for the gate Id</param>
        public void UpdateGateEventType(uint gateId, GateEventType gateEventType)
        {
            if (IsAmplitude)
            {
                throw new InvalidOperationException("Gate event type can't be updated for amplitude configurations");
            }

            // For a configuration without a span, SourceGateId is null, so only GateId can match.
            if (gateId != GateId && gateId != SourceGateId)
            {
                throw new ArgumentException("Given gateId does not match any gate id in the configuration");
            }

            // Rebuilding through the setters revalidates the selection and keeps the other gate's
            // event. In the time branch, IsMinimumThickness and IsGateWaterPosition are reset to
            // false.
            if (IsCScanSpan)
            {
                if (gateId == GateId)
                {
                    // The casts rely on a span configuration always holding a source gate and its
                    // event.
                    SetCScanSpanConfiguration((ushort)SourceGateId,
                                              (GateEventType)SourceGateEventType,
                                              GateId,
                                              gateEventType,
                                              CorrectionType,
                                              IsMinimumThickness);
                }
                else
                {
                    SetCScanSpanConfiguration((ushort)SourceGateId,
                                              gateEventType,
                                              GateId,
                                              GateEventType,
                                              CorrectionType,
                                              IsMinimumThickness);
                }
            }
            else
            {
                SetCScanTimeConfiguration(GateId, gateEventType, CorrectionType);
            }
        }

        #region Private Method

        /// <summary>
        /// Reset the data selection configuration
        /// </summary>
        private void ResetConfiguration()
        {
            IsAmplitude = true;
            IsCScanSpan = false;
            IsMinimumThickness = false;

            CorrectionType = UltrasoundPositionCorrectionType.None;
            GateId = default(ushort);
            GateEventType = GateEventType.Peak;
            SourceGateId = null;
            SourceGateEventType = null;
            IsDistanceBetweenProbeFrontFaceAndGatePosition = false;
            IsGateWaterPosition = false;
        }

        #endregion
    }
}
