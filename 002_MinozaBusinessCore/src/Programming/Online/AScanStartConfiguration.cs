/*
 * Reads and writes per-context A-scan start values for a group directly through its programming
 * interface, with no caching. SetAScanStart fetches the current start answer and overwrites each
 * entry's start with the list value at the same position. It then sends the modified entries back
 * as the request.
 */
using System.Collections.Generic;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Capabilities;

using HALServiceGatewayBridge;

namespace Minoza.BusinessCore.Programming.Online {
    internal class AScanStartConfiguration {

        private readonly ProgrammingInterfaceProvider _programmingInterfaceProvider;
        private readonly DeviceCapabilities _deviceCapabilities;


        public AScanStartConfiguration(ProgrammingInterfaceProvider programmingInterfaceProvider, DeviceCapabilities deviceCapabilities) {
            _programmingInterfaceProvider = programmingInterfaceProvider;
            _deviceCapabilities = deviceCapabilities;
        }

        /// <summary>
        /// The device is queried on every call.
        /// </summary>
        public double GetAscanStart(GroupIdentifier groupId, ushort contextId) {
            return _programmingInterfaceProvider.GetProgrammingInterface(groupId).GetAScanStart()[contextId].Start;
        }
        /// <summary>
        /// The list must hold at least one value per context the device reports; any extra values
        /// are ignored.
        /// </summary>
        public void SetAScanStart(GroupIdentifier groupId, IReadOnlyList<double> ascanStart) {
            IProgramming programmer = _programmingInterfaceProvider.GetProgrammingInterface(groupId);
            AScanStartRequest ascanStartRequest = CreateAScanStartRequest(programmer.GetAScanStart(), ascanStart);
            programmer.SetAScanStart(ascanStartRequest);
        }

        private bool ValidateProgrammedStarts(IProgramming programmer, AScanStartRequest aScanStartRequest) {
            int ixdx = 0;

            // hal20v22rtm expects start locations to adhere to the resolution programmed
            // for MXU version less than v4.2.0.6. Set programmed start accordingly (MXU v5 accepts more resolution here).

            foreach (KeyValuePair<ushort, AScanStart> current in programmer.GetAScanStart()) {
                double start = Rounding.RoundToResolutionLikeMXU42(aScanStartRequest[ixdx].Start, _deviceCapabilities.AscanTimeResolution / 10);
                double info = current.Value.Start;
                if (start < info) {
                    return false;
                }
                ixdx++;
            }
            return true;
        }

        /// <summary>
        /// Values map by position in the answer's enumeration order, not by context id. For
        /// example, two reported contexts and the list [2.0, 3.5] give the first context 2.0 and
        /// the second 3.5.
        /// </summary>
        private AScanStartRequest CreateAScanStartRequest(AScanStartAnswer ascanStartAnswer, IReadOnlyList<double> ascanStart) {
            AScanStartRequest request = new AScanStartRequest();
            int ixdx = 0;
            foreach (KeyValuePair<ushort, AScanStart> current in ascanStartAnswer) {
                current.Value.Start = ascanStart[ixdx];
                request.Add(current.Value);
                ixdx++;
            }
            return request;
        }
    }
}
