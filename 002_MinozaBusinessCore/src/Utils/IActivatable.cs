using System;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Deactivation can be nested through scopes, so the state depends on a count.
    /// </summary>
    public interface IActivatable
    {
        /// <summary>
        /// Reflects the current state, including any open deactivation scopes.
        /// </summary>
        bool IsActivated { get; }
        void Activate();
        void Deactivate();
        
        /// <summary>
        /// Increments the deactivation count and returns a scope that decrements the count when the scope is disposed
        /// </summary>
        IDisposable GetScopeDeactivation();
    }
}
