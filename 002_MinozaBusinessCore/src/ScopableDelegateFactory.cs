/*
 * Wraps a command into a ScopedAction together with a scope source. When autoStopStart is false,
 * the source always returns ScopeWrapper.Empty; otherwise it calls the handler given at
 * construction. GetScopeFromAccessor exposes that same handler directly.
 */
using System;
using BaseUtil.Net;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore
{
    internal class ScopableDelegateFactory
    {
        private readonly ScopedActionBase.ScopeWrapperCreationHandler _scopeWrapperCreationHandler;

        public ScopableDelegateFactory(ScopedActionBase.ScopeWrapperCreationHandler scopeWrapperCreationHandler)
        {
            _scopeWrapperCreationHandler = scopeWrapperCreationHandler ?? throw new ArgumentNullException(nameof(scopeWrapperCreationHandler));
        }

        public ScopedAction<T> CreateScopeGenerator<T>(Action<T> command, bool autoStopStart)
        {
            if (!autoStopStart)
            {
                return new ScopedAction<T>(command, () => ScopeWrapper.Empty);
            }

            return new ScopedAction<T>(command, CreateScope);
        }

        public  ScopeWrapper GetScopeFromAccessor()
        {
            return _scopeWrapperCreationHandler();
        }

        private ScopeWrapper CreateScope()
        {
            return _scopeWrapperCreationHandler();
        }

        #region To support unit-testing

        /// <summary>
        /// Leaves the handler null, so CreateScope and GetScopeFromAccessor need a handler set by
        /// other means.
        /// </summary>
        internal ScopableDelegateFactory()
        {
        }

        #endregion
    }
}
