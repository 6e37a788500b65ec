/*
 * Decides whether two source context configurations are compatible by first requiring the same
 * source type and then comparing only the fields that type uses. The field set grows with the
 * type: Normal compares the context id, Amplitude the first gate and the condition, Position adds
 * the first gate event type, and Thickness compares both gates, both event types and the
 * condition.
 */
using System;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Pipeline;

namespace Minoza.BusinessCore.Extensions
{
    /// <exception cref="NotSupportedException"><see cref="SourceContextConfiguration.Type"/> has an unhandled value.</exception>
    internal static class SourceContextConfigurationExtensions
    {
        public static bool IsCompatible(this SourceContextConfiguration sourceContextConfiguration, SourceContextConfiguration otherSourceContextConfiguration)
        {
            if (otherSourceContextConfiguration == null)
            {
                return false;
            }

            var thisType = sourceContextConfiguration.Type;
            // A type mismatch returns false before any field is read, so the switch below sees one
            // type for both sides.
            if (thisType.Equals(otherSourceContextConfiguration.Type) == false)
            {
                return false;
            }

            switch (otherSourceContextConfiguration.Type) {
                case SourceContextConfiguration.SourceType.Normal:
                    return sourceContextConfiguration.ContextId.Equals(otherSourceContextConfiguration.ContextId);
                case SourceContextConfiguration.SourceType.Amplitude:
                    // Amplitude ignores gate event types and the second gate, so two Amplitude
                    // configurations that differ only in those fields count as compatible.
                    return sourceContextConfiguration.FirstGateId.Equals(otherSourceContextConfiguration.FirstGateId) &&
                            sourceContextConfiguration.Condition.Equals(otherSourceContextConfiguration.Condition);
                case SourceContextConfiguration.SourceType.Position:
                    return sourceContextConfiguration.FirstGateId.Equals(otherSourceContextConfiguration.FirstGateId) &&
                            sourceContextConfiguration.FirstGateEventType.Equals(otherSourceContextConfiguration.FirstGateEventType) &&
                            sourceContextConfiguration.Condition.Equals(otherSourceContextConfiguration.Condition);
                case SourceContextConfiguration.SourceType.Thickness:
                    return sourceContextConfiguration.FirstGateId.Equals(otherSourceContextConfiguration.FirstGateId) &&
                            sourceContextConfiguration.SecondGateId.Equals(otherSourceContextConfiguration.SecondGateId) &&
                            sourceContextConfiguration.FirstGateEventType.Equals(otherSourceContextConfiguration.FirstGateEventType) &&
                            sourceContextConfiguration.SecondGateEventType.Equals(otherSourceContextConfiguration.SecondGateEventType) &&
                            sourceContextConfiguration.Condition.Equals(otherSourceContextConfiguration.Condition);
            }

            // Reached only when both types are equal but the switch has no case for that value.
            throw new NotSupportedException();
        }
    }
}
