/*
 * Runs the enter action at once during construction and passes the exit action to the
 * DelegatedDisposer base.
 */
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using System;

namespace BaseUtil.Net
{
    public class ScopeWrapper : DelegatedDisposer
    {
        /// <summary>
        /// Shared instance whose enter and exit actions do nothing.
        /// </summary>
        public static ScopeWrapper Empty { get; } = new ScopeWrapper(() => { }, () => { });

        public ScopeWrapper(Action enterScope, Action exitScope) : base(exitScope)
        {
            enterScope.ThrowIfNull();
            // The base constructor has already stored exitScope when this runs.
            enterScope();
        }
    }
}
