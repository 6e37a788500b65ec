using BaseUtil.Net.Extensions;
using System;

namespace BaseUtil.Net
{
    /// <summary>
    /// This action is a wrapper to publish an event when we call an action. 
    /// This event can by raised when the execution action begin or when the execution action is finished.
    /// </summary>
    public class ScopedAction : ScopedActionBase
    {
        /// <summary>
        /// Never null, because both constructors reject null.
        /// </summary>
        private readonly Action _action;

        /// <summary>
        /// This constructor allows you to create an action where it's possible to publish event before and after that's the action is called.
        /// </summary>
        /// <param name="action">An Action to wrap in a scope.</param>
        /// <param name="preAction">Event to publish before the call of the action.</param>
        /// <param name="postAction">Event to publish after the call of the action.</param>
        public ScopedAction(Action action, Action preAction, Action postAction) : base(preAction, postAction)
        {
            // preAction and postAction have already been checked by the base constructor at this
            // point.
            action.ThrowIfNull();

            _action = action;
        }

        /// <summary>
        /// This constructor allows you to create an action where it's possible to create event before and after that's the action is called.
        /// </summary>
        /// <param name="action">An Action to wrap in a scope.</param>
        /// <param name="scopeWrapperCreationHandler">An delegate to call to create a scopeWrapper.</param>
        public ScopedAction(Action action, ScopeWrapperCreationHandler scopeWrapperCreationHandler) : base(scopeWrapperCreationHandler)
        {
            action.ThrowIfNull();

            _action = action;
        }

        /// <summary>
        /// Converting a null ScopedAction throws here, at the conversion. The delegate refers to
        /// Execute, so each call runs in its own new scope.
        /// </summary>
        public static implicit operator Action(ScopedAction scopedAction)
        {
            return scopedAction.Execute;
        }

        public void Execute()
        {
            // preAction runs when the scope is created, then the action runs, and postAction runs
            // on dispose, even when the action throws.
            ExecuteWithScope(_action);
        }
    }

    /// <summary>
    /// This action is a wrapper to publish an event when we call an action. 
    /// This event can by raised when the execution action begin or when the execution action is finished.
    /// </summary>
    public class ScopedAction<T> : ScopedActionBase
    {
        private readonly Action<T> _action;

        /// <summary>
        /// This constructor allows you to create an action where it's possible to publish event before and after that's the action is called.
        /// </summary>
        /// <param name="action">An Action to wrap in a scope.</param>
        /// <param name="preAction">Event to publish before the call of the action.</param>
        /// <param name="postAction">Event to publish after the call of the action</param>
        public ScopedAction(Action<T> action, Action preAction, Action postAction) : base(preAction, postAction)
        {
            action.ThrowIfNull();

            _action = action;
        }

        /// <summary>
        /// This constructor allows you to create an action where it's possible to publish event before and after that's the action is called.
        /// </summary>
        /// <param name="action">An Action to wrap in a scope.</param>
        /// <param name="scopeWrapperCreationHandler">An delegate to call to create a scopeWrapper.</param>
        public ScopedAction(Action<T> action, ScopeWrapperCreationHandler scopeWrapperCreationHandler) : base(scopeWrapperCreationHandler)
        {
            action.ThrowIfNull();

            _action = action;
        }

        public static implicit operator Action<T>(ScopedAction<T> scopedAction)
        {
            return scopedAction.Execute;
        }

        public void Execute(T value)
        {
            // value is captured in a closure, so one allocation is made per call.
            ExecuteWithScope(() => _action(value));
        }
    }
}
