using BaseUtil.Net.Extensions;
using System;

namespace BaseUtil.Net
{
    /// <summary>
    /// This action is a wrapper to publish an event when we call an action.
    /// This event can by raised when the execution action begin or when the execution action is finished.
    /// </summary>
    public abstract class ScopedActionBase
    {
        /// <summary>
        /// Allows you to call an action with a scope.
        /// </summary>
        /// <param name="action">The action to encapsulate.</param>
        protected void ExecuteWithScope(Action action)
        {
            // A new scope object is made on every call. If the handler returns null, the using
            // block skips Dispose.
            using (_scopeWrapperCreationHandler())
            {
                action();
            }
        }
        private readonly ScopeWrapperCreationHandler _scopeWrapperCreationHandler;

        protected ScopedActionBase(Action preAction, Action postAction)
        {
            preAction.ThrowIfNull();
            postAction.ThrowIfNull();

            // A fresh ScopeWrapper per execution means preAction runs once for each call, not once
            // for each ScopedAction.
            _scopeWrapperCreationHandler = () => new ScopeWrapper(preAction, postAction);
        }

        protected ScopedActionBase(ScopeWrapperCreationHandler scopeWrapperCreationHandler)
        {
            scopeWrapperCreationHandler.ThrowIfNull();

            _scopeWrapperCreationHandler = scopeWrapperCreationHandler;
        }

        public delegate ScopeWrapper ScopeWrapperCreationHandler();
    }
}
