using System;
using BaseUtil.Net;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Programming.StateConstraints
{
    /// <summary>
    /// Utility class for <see cref="IStateConstraints"/>
    /// </summary>
    public static class StateConstraintUtility
    {
        /// <summary>
        /// Validates the constraints for a property. It means, throws an exception if constraints is not Constraint.Enabled.
        /// </summary>
        /// <param name="constraints"> The object that wants to validate </param>
        /// <param name="whichProperty">  The DataProgramming property to validate. </param>
        /// <exception cref="StateConstraintViolationException"> If the the property is not Constraint.Enabled </exception>
        public static void ValidateMutable(this IStateConstraints constraints, ConstraintField whichProperty)
        {
            var check = constraints.GetConstraint(whichProperty);
            // Anything other than Enabled throws here, including states that ValidateAvailable
            // accepts.
            if (check != Constraint.Enabled)
            {
                throw new StateConstraintViolationException(
                    string.Format(
                        "{0} is {1} in current state", 
                        whichProperty, check));
            }
        }

        /// <summary>
        /// Validates the constraints for a property. It means, throws an exception if constraints is Constraint.NotAvailable.
        /// </summary>
        /// <param name="constraints"> The object that wants to validate </param>
        /// <param name="whichProperty">  The DataProgramming property to validate. </param>
        /// <exception cref="StateConstraintViolationException"> If the the property is Constraint.NotAvailable </exception>
        public static void ValidateAvailable(this IStateConstraints constraints, ConstraintField whichProperty)
        {
            // Only NotAvailable throws, so read-only access passes.
            if (Constraint.NotAvailable == constraints.GetConstraint(whichProperty))
            {
                throw new StateConstraintViolationException(
                    string.Format("{0} is {1} in current state", whichProperty, Constraint.NotAvailable));
            }
        }

        /// <summary>
        /// Validates that the property is available, then returns the given value. Useful in the iteration over all group (setter) to
        /// avoid sending a message to the data layer pseudo object for every iteration.
        /// </summary>
        /// <typeparam name="T"> Type of the value. </typeparam>
        /// <param name="constraints"> The object that wants to validate </param>
        /// <param name="whichProperty">  The DataProgramming property to read. </param>
        /// <param name="value">  The value to return once the constraint has been checked with <see cref="ValidateAvailable"/>. </param>
        /// <returns>Returns the <paramref name="value"/>.</returns>
        public static T IfAvailable<T>(this IStateConstraints constraints, ConstraintField whichProperty, T value)
        {
            // The value is already evaluated by the caller. This only adds the availability check
            // before handing it back.
            constraints.ValidateAvailable(whichProperty);
            return value;
        }

        /// <summary>
        /// Apply the constraint Enable and Mutability to the specified observable value.
        /// </summary>
        /// <typeparam name="T">   Generic type parameter. </typeparam>
        /// <param name="constraints">   The <see cref="IStateConstraints"/>. </param>
        /// <param name="observable">   The observable value to to control by the
        ///                             <see cref="IStateConstraints"/>. </param>
        /// <param name="property"> The tag of the constraint. </param>
        /// <returns>   An <see cref="IConstraintChangeListener"/> object. </returns>
        public static IConstraintChangeListener SetReadOnlyFor<T>(this IStateConstraints constraints, ObservableValue<T> observable, ConstraintField property)
        {
            var listener = CreateReadonlyListener(observable, constraints, property);
            // The listener applies the rule in its constructor, so the observable matches the
            // current constraint before it is registered.
            constraints.ConstraintChangeRegistry.AddChangeListener(listener);
            return listener;
        }

        private static WeakListenerAdapter<T> CreateReadonlyListener<T>(ObservableValue<T> observable,
             IStateConstraints constraints, ConstraintField property)
        {
            // The observable is read-only for every constraint except Enabled.
            return new WeakListenerAdapter<T>(observable, constraints, property, (observableValue, constraint)
                => observableValue.IsReadOnly = !(constraint == Constraint.Enabled));
        }

        private static WeakListenerAdapter<bool> CreateValueListener(ObservableValue<bool> observable,
            IStateConstraints constraints, ConstraintField property)
        {
            // The value becomes true only under Enabled and false for any other constraint.
            return new WeakListenerAdapter<bool>(observable, constraints, property, (observableValue, constraint)
                => observableValue.SetValue(constraint == Constraint.Enabled));
        }

        public static void SetValueFor(this IStateConstraints constraints, ObservableValue<bool> observable, ConstraintField property)
        { 
            // Unlike SetReadOnlyFor, the listener is not returned to the caller.
            var listener = CreateValueListener(observable, constraints, property);
            constraints.ConstraintChangeRegistry.AddChangeListener(listener);         
        }

        private class WeakListenerAdapter <T> : IConstraintChangeListener
        {
            public WeakListenerAdapter(ObservableValue<T> observable, IStateConstraints constraints, ConstraintField property, RuleHandler ruleHandler)
            {
                _constraintField = property;
                // A weak reference keeps the registration from holding the observable alive.
                _weakRef = new WeakReference<ObservableValue<T>>(observable);
                _ruleHandler = ruleHandler;
                //call onStateConstraintChanged as we register the update to be sync
                ApplyRule(observable, constraints);
            }

            public bool OnStateConstraintsChanged(IStateConstraints constraints)
            {
                ObservableValue<T> observable;
                if (!_weakRef.TryGetTarget(out observable))
                {
                    // Returns false once the observable has been collected, and true while it is
                    // still alive.
                    return false;
                }

                ApplyRule(observable, constraints);

                return true;
            }

            private void ApplyRule(ObservableValue<T> observable, IStateConstraints constraints)
            {
                // The constraint is read at notification time, not the one seen at registration.
                var constraint = constraints.GetConstraint(_constraintField);
                _ruleHandler.Invoke(observable, constraint);
            }

            public delegate void RuleHandler(ObservableValue<T> observable, Constraint constraint);

            private readonly ConstraintField _constraintField;
            private readonly WeakReference<ObservableValue<T>> _weakRef;
            private readonly RuleHandler _ruleHandler;
        }

        /// <summary>
        /// Creates a scope that disables all constraint validations to the configParams.DataProgramming.Capabilities.Constraints until 
        /// it goes out of scope, the which point constraint validation are restored and a call is performed on the constraint manager 
        /// to update application and gui state. This allows an inspection technique change Configuration Parameter scope to enable all setting up to have 
        /// able to access all parameters while Setting up only the ones for that technique.
        /// </summary>
        public static IDisposable DisableConstraintsScope(this ConfigurationParameter configParams)
        {
            var constraints = configParams.DataProgramming.Capabilities.Constraints;
            // This is a nested scope: constraints are already disabled, so the disposer does
            // nothing and the outer scope alone re-enables them.
            if (constraints.IsDisabled)
            {
                //return an empty shell
                return new ScopeWrapper(()=> {}, ()=> {});
            }

            constraints.IsDisabled = true;
            return new ScopeWrapper(()=> { }, () =>
                {
                    // Constraints are re-enabled before the notification, so listeners see the
                    // restored state.
                    constraints.IsDisabled = false;
                    configParams.NotifyConstraintsChanged();
                });
        }
    }
}
