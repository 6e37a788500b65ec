/*
 * Lets a caller ask for a data clear: ClearData raises the internal ClearRequested event, whose
 * handlers are held in a SharedAction field.
 */
using System;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public abstract class ClearableBase : IClearable
    {
        private SharedAction _clearRequested = new SharedAction();
        internal event Action ClearRequested { add => _clearRequested.Action += value; remove => _clearRequested.Action -= value; }

        public void ClearData()
        {
            _clearRequested?.Invoke();
        }
    }
}
