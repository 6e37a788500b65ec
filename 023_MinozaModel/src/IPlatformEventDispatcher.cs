/*
 * Registers shutdown actions per State and triggers either a requested shutdown or an emergency
 * shutdown that carries a PlatformError.
 */
using System;
using Minoza.Model.PlatformAccess;

namespace Minoza.Model
{
    public interface IPlatformEventDispatcher
    {
        void AddShutDownActions(State state, Action requestShutDownAction, Action<PlatformError> emergencyShutDownAction);

        void RequestShutDown();
        void EmergencyShutDown(PlatformError error);
    }
}
