using System;

namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// This class represents the context Id source configuration to be used as input of a pipeline
    /// </summary>
    [Serializable]
    public class SourceContextConfiguration : ISourceContextConfiguration
    {
        #region Fields

        /// <summary>
        /// Backing fields let the setters raise SourceChanged only on a real change.
        /// </summary>
        private SourceCondition _condition;
        private SourceType _type;
        private UInt16 _contextId;

        #endregion

        #region Events
        /// <summary>
        /// fired when the source gets changed
        /// </summary>
        public event EventHandler SourceChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Min/Max condition
        /// </summary>
        public SourceCondition Condition
        {
            get
            {
                return _condition;
            }
            // Assigning the same value raises nothing.
            private set
            {
                if (value != _condition)
                {
                    _condition = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets the source type
        /// </summary>
        public SourceType Type
        {
            get
            {
                return _type;
            }
            private set
            {
                if (value != _type)
                {
                    _type = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets the Context
        /// </summary>
        public UInt16 ContextId
        {
            get
            {
                return _contextId;
            }
            private set
            {
                if (value != _contextId)
                {
                    _contextId = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// gets the first gate id
        /// </summary>
        public UInt16 FirstGateId { get; private set; }

        /// <summary>
        /// Gets the first gate event, use only for position
        /// </summary>
        public GateEventType FirstGateEventType { get; private set; }

        /// <summary>
        /// Get the second gate id, used only for thickness type
        /// </summary>
        public UInt16 SecondGateId { get; private set; }

        /// <summary>
        /// Gets the second gate event, used only for thickness type
        /// </summary>
        public GateEventType SecondGateEventType { get; private set; }

        #endregion

        /// <summary>
        /// Directly intialize the source to Normal Type
        /// </summary>
        public SourceContextConfiguration()
        {
            _type = SourceType.Normal;
        }

        /// <summary>
        /// Sets the configuration to a normal source, no gate involved. Directly selects the source context id without computation
        /// </summary>
        /// <param name="contextId"></param>
        public void SetNormalSource(UInt16 contextId)
        {
            // Type and context id are each compared and notified separately, so one call may raise
            // SourceChanged zero, one or two times. Gate fields keep their earlier values.
            Type = SourceType.Normal;

            ContextId = contextId;
        }

        /// <summary>
        /// Sets the configuration to an amplitude gate source
        /// </summary>
        public void SetAmplitudeSource(UInt16 gateId, SourceCondition condition)
        {
            // Gate fields are written before Type and Condition, so handlers fired by those
            // setters see the new gate. If neither Type nor Condition changes, a new gate id
            // raises SourceChanged once.
            bool gateChanged = gateId != FirstGateId && Type == SourceType.Amplitude && Condition == condition;
            FirstGateId = gateId;

            Type = SourceType.Amplitude;
            Condition = condition;
            if (gateChanged)
            {
                NotifyChanges();
            }
        }

        /// <summary>
        /// Sets the configuration to a position gate source, not thickness involved
        /// </summary>
        public void SetPositionSource(UInt16 gateId, GateEventType gateEventType, SourceCondition condition)
        {
            bool gateChanged = (gateId != FirstGateId || gateEventType != FirstGateEventType)
                && Type == SourceType.Position && Condition == condition;
            FirstGateId = gateId;
            FirstGateEventType = gateEventType;

            Type = SourceType.Position;
            Condition = condition;
            if (gateChanged)
            {
                NotifyChanges();
            }
        }

        /// <summary>
        /// Sets the configuration to a thickness source between 2 gates
        /// </summary>
        public void SetThicknessSource(UInt16 gateId, GateEventType gateEventType, UInt16 sourceGateId, GateEventType sourceGateEventType, SourceCondition condition)
        {
            // The source gate is stored as the first gate and the measured gate as the second, the
            // reverse of the argument order.
            FirstGateId = sourceGateId;
            SecondGateId = gateId;
            FirstGateEventType = sourceGateEventType;
            SecondGateEventType = gateEventType;

            Type = SourceType.Thickness;
            Condition = condition;
        }


        private void NotifyChanges()
        {
            SourceChanged?.Invoke(this, EventArgs.Empty);
        }

        public enum SourceCondition
        {
            /// <summary>
            /// Use the context that computed the minimum value
            /// </summary>
            Minimum,

            /// <summary>
            /// Use the context that computed the maximum value
            /// </summary>
            Maximum
        }

        public enum SourceType
        {
            /// <summary>
            /// Directly use the context design as destination
            /// </summary>
            Normal,
            /// <summary>
            /// Compute the context that caused the Minimum or Maximum amplitude event
            /// </summary>
            Amplitude,

            /// <summary>
            /// Compute the context that caused the Minimum or Maximum position event
            /// </summary>
            Position,

            /// <summary>
            /// Compute the context that caused the Minimum or Maximum thickness event (between 2 gates)
            /// </summary>
            Thickness
        }
    }


}
