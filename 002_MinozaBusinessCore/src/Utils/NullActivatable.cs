/*
 * An activatable that does nothing beyond tracking its own state. It starts deactivated, and
 * activating it twice or deactivating it twice throws InvalidOperationException.
 */
using System;
using BaseUtil.Net;

namespace Minoza.BusinessCore.Utils
{
    internal class NullActivatable : IActivatable
    {
        public bool IsActivated { get; private set; }

        public NullActivatable()
        {
            IsActivated = false;
        }

        public void Activate()
        {
            if (IsActivated)
            {
                throw new InvalidOperationException("Cannot activate an activated object.");
            }

            IsActivated = true;
        }

        public void Deactivate()
        {
            if (IsActivated == false)
            {
                throw new InvalidOperationException("Cannot deactivate a deactivated object.");
            }

            IsActivated = false;
        }

        public IDisposable GetScopeDeactivation()
        {
            // When the object is deactivated, the empty scope is returned, so no wrapper holding
            // Deactivate and Activate is made for an object that is already inactive.
            if (IsActivated == false)
            {
                return BaseUtil.Net.ScopeWrapper.Empty;
            }

            return new ScopeWrapper(Deactivate, Activate);
        }
    }
}
