/*
 * Reaches a group's gates through the C-scan gate accessor of its current ultrasound formation.
 * When that formation is null the selector is null, and the lookups then return null or false
 * instead of throwing.
 */
using System.Linq;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Tool
{
    public static class GateHelper
    {
        public static IChoiceProperty<IGate> GetCurrentGateSelector(IGroup group)
        {
            return group.FormationSettings.UltrasoundFormation.Value?.CScanGateAccessor.GetCurrentGateSelector();
        }

        public static IGate GetGate(IGroup group, GateID gateId)
        {
            // Casting a null reference gives null. A non-null selector that does not implement the
            // read-only interface throws InvalidCastException.
            IReadOnlyChoiceProperty<IGate> gateSelector = (IReadOnlyChoiceProperty<IGate>)GetCurrentGateSelector(group);

            if (gateSelector is null)
            {
                return null;
            }

            // The enum is compared through its uint value, so the match depends on that number,
            // and no match gives null.
            return gateSelector.AvailableValues.FirstOrDefault(g => g.ID == (uint)gateId);
        }

        /// <summary>
        /// Returns true if any of the <see cref="IGate">associated gates</see> is enabled on the <see cref="IGroup">defined group</see>.
        /// </summary>
        /// <param name="group">Defined group</param>
        /// <returns></returns>
        public static bool IsAnyGateEnabledOnGroup(IGroup group)
        {
            if (group is null)
            {
                return false;
            }

            IChoiceProperty<IGate> gatesOfGroup = GetCurrentGateSelector(group);

            if (gatesOfGroup != null)
            {
                // An empty AvailableValues gives false. Otherwise the result is true as soon as
                // one gate reports IsEnabled.
                return gatesOfGroup.AvailableValues.Any(gate => gate.IsEnabled.Value);
            }

            return false;
        }
    }
}
