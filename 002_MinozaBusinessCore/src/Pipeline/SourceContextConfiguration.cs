using System;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// Each property raises SourceChanged only when its value really changes, so setting the same
    /// value twice raises nothing.
    /// </summary>
    [Serializable]
    public class SourceContextConfiguration : ISourceContextConfiguration
    {
        public enum SourceType
        {
            Normal,
            Amplitude,
            Position,
            Thickness
        }

        public enum SourceCondition
        {
            Minimum,
            Maximum
        }

        private SourceCondition _condition;
        private SourceType _type;
        private ushort _contextId;

        public event EventHandler SourceChanged;

        public SourceCondition Condition
        {
            get => _condition;
            private set
            {
                if (value == _condition)
                {
                    return;
                }
                _condition = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Represents the type of beam to be used as a source.
        /// </summary>
        public SourceType Type
        {
            get => _type;
            private set
            {
                if (value == _type)
                {
                    return;
                }
                _type = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Represents a beam index to be used as a source. The index wiil be transformed into an AbsoluteReception index inside BusinessSetup.
        /// </summary>
        public ushort ContextId
        {
            get => _contextId;
            private set
            {
                if (value == _contextId)
                {
                    return;
                }
                _contextId = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Represents the gate Id associate to the source. If the source type is a thickness, it represents the start gate position.
        /// </summary>
        public ushort FirstGateId { get; private set; }

        /// <summary>
        /// Represents the gate event type associate to the source. If the source type is a thickness, it represents the gate event type of the start gate position.
        /// </summary>
        public GateEventType FirstGateEventType { get; private set; }

        /// <summary>
        /// Represents the second gate Id associate to the source if the source is a thickness.
        /// </summary>
        public ushort SecondGateId { get; private set; }

        /// <summary>
        /// Represents the second gate event type associate to the source if the source is a thickness.
        /// </summary>
        public GateEventType SecondGateEventType { get; private set; }

        /// <summary>
        /// Normal is also the default enum value, so this line changes nothing at run time.
        /// </summary>
        public SourceContextConfiguration()
        {
            _type = SourceType.Normal;
        }

        public void SetNormalSource(ushort contextId)
        {
            Type = SourceType.Normal;
            ContextId = contextId;
        }

        /// <summary>
        /// Listeners hear when Type or Condition change; a new gate id alone also raises
        /// SourceChanged once.
        /// </summary>
        public void SetAmplitudeSource(ushort gateId, SourceCondition condition)
        {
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
        /// A change of Type, Condition, the gate or its event raises SourceChanged.
        /// </summary>
        public void SetPositionSource(ushort gateId, GateEventType gateEventType, SourceCondition condition)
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
        /// The source gate becomes the first gate and gateId the second, the reverse of the
        /// parameter order.
        /// </summary>
        public void SetThicknessSource(ushort gateId, GateEventType gateEventType,
            ushort sourceGateId, GateEventType sourceGateEventType, SourceCondition condition)
        {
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
    }
}
