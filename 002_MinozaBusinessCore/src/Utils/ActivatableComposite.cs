/*
 * Groups activatable objects in a list so that activation and deactivation reach every member in
 * list order. An exception from one member stops the loop and leaves the later members unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;

namespace Minoza.BusinessCore.Utils
{
    internal class ActivatableComposite : List<IActivatable>, IActivatable
    {
        internal string DebugName { get; }

        internal ActivatableComposite(string debugName = "")
        {
            DebugName = debugName;
        }

        public void Activate()
        {
            foreach (var activatable in this)
            {
                activatable.Activate();
            }
        }
        public void Deactivate()
        {
            foreach (var activatable in this)
            {
                activatable.Deactivate();
            }
        }

        public IDisposable GetScopeDeactivation()
        {
            // An inactive composite gets the empty scope instead of a wrapper built from
            // Deactivate and Activate.
            if (IsActivated == false)
            {
                return BaseUtil.Net.ScopeWrapper.Empty;
            }

            return new ScopeWrapper(Deactivate, Activate);
        }

        /// <summary>
        /// Reports the state of the first member only, and false when the list is empty.
        /// </summary>
        public bool IsActivated => this.FirstOrDefault()?.IsActivated ?? false;
    }
}
