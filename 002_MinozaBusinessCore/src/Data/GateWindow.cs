/*
 * A gate window for one gate id and group-data id whose relative and absolute limits are set in
 * pairs, each storing start, end and their difference as range.
 */
namespace Minoza.BusinessCore.Data
{
    internal sealed class GateWindow : IGateWindow, IMutableGateWindow
    {
        // Properties
        public ushort GateId { get; }
        public int GroupDataId { get; }
        public float GateStart { get; private set; }
        public float GateRange { get; private set; }
        public float GateEnd { get; private set; }
        public float AbsoluteGateStart { get; private set; }
        public float AbsoluteGateRange { get; private set; }
        public float AbsoluteGateEnd { get; private set; }

        // Constructors
        public GateWindow(ushort gateId, int groupDataId)
        {
            GateId = gateId;
            GroupDataId = groupDataId;
        }

        // Methods
        public void SetWindowLimits(float start, float end)
        {
            // Range is end minus start with no ordering check, so start 10 and end 4 gives range
            // -6.
            GateStart = start;
            GateRange = end - start;
            GateEnd = end;
        }

        public void SetAbsoluteValues(float start, float end)
        {
            AbsoluteGateStart = start;
            AbsoluteGateRange = end - start;
            AbsoluteGateEnd = end;
        }
    }
}
