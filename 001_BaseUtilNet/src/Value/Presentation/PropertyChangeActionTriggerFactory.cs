using System;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    ///     Helper to create standardized property change action triggers.
    /// </summary>
    public static class PropertyChangeActionTriggerFactory
    {
        #region ColorProperty
        /// <inheritdoc cref="CreateColorActionTrigger(IReadOnlyPresenterProperty, Action{IReadOnlyPresenterProperty, Color})" />
        public static PropertyChangeActionTrigger CreateColorActionTrigger(IReadOnlyPresenterProperty source, Action<Color> action)
        {
            // Forwards to the two-argument overload and drops the sender, so both overloads watch
            // the same property name.
            return CreateColorActionTrigger(source, (s, value) => action(value));
        }

        /// <summary>
        ///     Creates a property change action which detects changes in the color of a presenter property.
        /// </summary>
        /// <param name="source">The property which needs to be watched for color changes.</param>
        /// <param name="action">Action to be invoked when the color changes.</param>

        public static PropertyChangeActionTrigger CreateColorActionTrigger(IReadOnlyPresenterProperty source, Action<IReadOnlyPresenterProperty, Color> action)
        {
            // "Color" must match the property name the source raises exactly, or the action never
            // runs.
            return new PropertyChangeActionTrigger(source, "Color", sender =>
            {
                // The cast assumes the sender is the watched source. A sender of another type
                // throws InvalidCastException.
                var property = (IReadOnlyPresenterProperty)sender;
                // The colour is read from the sender when the change arrives, not captured when
                // the trigger is built.
                action(property, property.Color);
            });
        }
        #endregion //ColorProperty

        #region ReadOnlyProperty
        /// <inheritdoc cref="CreateReadonlyActionTrigger(IPresenterProperty, Action{IReadOnlyPresenterProperty, bool})" />
        public static PropertyChangeActionTrigger CreateReadonlyActionTrigger(IPresenterProperty source, Action<bool> action)
        {
            // Drops the sender and passes only the new read-only state.
            return CreateReadonlyActionTrigger(source, (s, value) => action(value));
        }

        /// <summary>
        ///     Creates a property change action which detects changes in the read only state of a presenter property.
        /// </summary>
        /// <param name="source">The property which needs to be watched for read only state changes.</param>
        /// <param name="action">Action to be invoked when the read only state changes.</param>
        
        public static PropertyChangeActionTrigger CreateReadonlyActionTrigger(IPresenterProperty source, Action<IReadOnlyPresenterProperty, bool> action)
        {
            // The name must match the raised "IsReadOnly" notice exactly.
            return new PropertyChangeActionTrigger(source, "IsReadOnly", sender =>
            {
                // The cast assumes the sender is the source passed in.
                var property = (IPresenterProperty)sender;
                action(property, property.IsReadOnly);
            });
        }
        #endregion //ReadOnlyProperty

        #region ValueProperty
        /// <inheritdoc cref="CreateValueActionTrigger{T}(IReadOnlyValueProperty{T},Action{IReadOnlyValueProperty{T}, T})" />
        public static PropertyChangeActionTrigger CreateValueActionTrigger<T>(IReadOnlyValueProperty<T> source, Action<T> action)
        {
            // Drops the sender so callers that only need the new value can pass an Action of T.
            return CreateValueActionTrigger(source, (s, value) => action(value));
        }

        /// <summary>
        ///     Creates a property change action which detects changes in the value of a presenter property.
        /// </summary>
        /// <param name="source">The property which needs to be watched for value changes.</param>
        /// <param name="action">Action to be invoked when the value changes.</param>

        public static PropertyChangeActionTrigger CreateValueActionTrigger<T>(IReadOnlyValueProperty<T> source, Action<IReadOnlyValueProperty<T>, T> action)
        {
            // Only a "Value" notice fires this trigger. Changes to other properties of the same
            // source are ignored.
            return new PropertyChangeActionTrigger(source, "Value", sender =>
            {
                // The value is read from the sender at notification time, so the action sees the
                // current value.
                var property = (IReadOnlyValueProperty<T>)sender;
                action(property, property.Value);
            });
        }
        #endregion //ValueProperty

        #region NumericProperty
        /// <inheritdoc cref="CreateMinimumActionTrigger{T}(IReadOnlyNumericProperty{T},Action{IReadOnlyNumericProperty{T}, T})" />
        public static PropertyChangeActionTrigger CreateMinimumActionTrigger<T>(IReadOnlyNumericProperty<T> source, Action<T> action)
        {
            // Drops the sender and passes only the new minimum.
            return CreateMinimumActionTrigger(source, (s, value) => action(value));
        }

        /// <summary>
        ///     Creates a property change action which detects changes to the minimum value of a presenter property.
        /// </summary>
        /// <param name="source">The property which needs to be watched for minimum changes.</param>
        /// <param name="action">Action to be invoked when the minimum changes.</param>
        
        public static PropertyChangeActionTrigger CreateMinimumActionTrigger<T>(IReadOnlyNumericProperty<T> source, Action<IReadOnlyNumericProperty<T>, T> action)
        {
            // Fires only for a "Minimum" notice. Maximum and DecimalDigits have their own
            // triggers.
            return new PropertyChangeActionTrigger(source, "Minimum", sender =>
            {
                var property = (IReadOnlyNumericProperty<T>)sender;
                action(property, property.Minimum);
            });
        }

        /// <inheritdoc cref="CreateMaximumActionTrigger{T}(IReadOnlyNumericProperty{T},Action{IReadOnlyNumericProperty{T}, T})" />
        public static PropertyChangeActionTrigger CreateMaximumActionTrigger<T>(IReadOnlyNumericProperty<T> source, Action<T> action)
        {
            // Drops the sender and passes only the new maximum.
            return CreateMaximumActionTrigger(source, (s, value) => action(value));
        }

        /// <summary>
        ///     Creates a property change action which detects changes to the maximum value of a presenter property.
        /// </summary>
        /// <param name="source">The property which needs to be watched for maximum changes.</param>
        /// <param name="action">Action to be invoked when the maximum changes.</param>
        
        public static PropertyChangeActionTrigger CreateMaximumActionTrigger<T>(IReadOnlyNumericProperty<T> source, Action<IReadOnlyNumericProperty<T>, T> action)
        {
            // Fires only for a "Maximum" notice.
            return new PropertyChangeActionTrigger(source, "Maximum", sender =>
            {
                var property = (IReadOnlyNumericProperty<T>)sender;
                action(property, property.Maximum);
            });
        }

        /// <inheritdoc cref="CreateDecimalDigitsActionTrigger{T}(IReadOnlyNumericProperty{T},Action{IReadOnlyNumericProperty{T}, int})" />
        public static PropertyChangeActionTrigger CreateDecimalDigitsActionTrigger<T>(IReadOnlyNumericProperty<T> source, Action<int> action)
        {
            // Drops the sender and passes only the new number of decimal digits.
            return CreateDecimalDigitsActionTrigger(source, (s, value) => action(value));
        }

        /// <summary>
        ///     Creates a property change action which detects changes to the decimal digits of a presenter property.
        /// </summary>
        /// <param name="source">The property which needs to be watched for decimal digits changes.</param>
        /// <param name="action">Action to be invoked when the decimal digits change.</param>
        
        public static PropertyChangeActionTrigger CreateDecimalDigitsActionTrigger<T>(IReadOnlyNumericProperty<T> source, Action<IReadOnlyNumericProperty<T>, int> action)
        {
            // Fires only for a "DecimalDigits" notice. The action always receives an int, whatever
            // T is.
            return new PropertyChangeActionTrigger(source, "DecimalDigits", sender =>
            {
                var property = (IReadOnlyNumericProperty<T>)sender;
                action(property, property.DecimalDigits);
            });
        }

        #region UnitProperty
        /// <inheritdoc cref="CreateUnitActionTrigger{T}(IReadOnlyNumericProperty{T},Action{IReadOnlyNumericProperty{T}, UnitType})" />
        public static PropertyChangeActionTrigger CreateUnitActionTrigger<T>(IReadOnlyNumericProperty<T> source, Action<UnitType> action)
        {
            // Drops the sender and passes only the new unit.
            return CreateUnitActionTrigger(source, (s, value) => action(value));
        }

        /// <summary>
        ///     Creates a property change action which detects changes to the unit of a presenter property.
        /// </summary>
        /// <param name="source">The property which needs to be watched for unit changes.</param>
        /// <param name="action">The action to be invoked when the unit changes.</param>
        
        public static PropertyChangeActionTrigger CreateUnitActionTrigger<T>(IReadOnlyNumericProperty<T> source, Action<IReadOnlyNumericProperty<T>, UnitType> action)
        {
            // Same "Unit" name as the choice-property overload, but the sender is cast to the
            // numeric interface here.
            return new PropertyChangeActionTrigger(source, "Unit", sender =>
            {
                var unitProperty = (IReadOnlyNumericProperty<T>)sender;
                action(unitProperty, unitProperty.Unit);
            });
        }
        #endregion

        #endregion //NumericProperty

        #region ChoiceProperty
        /// <summary>
        ///     Creates a property change action which detects changes to the available values of a choice property.
        /// </summary>
        /// <param name="source">The property which needs to be watched for available values changes.</param>
        /// <param name="action">The action to be invoked when the available values change.</param>
        public static PropertyChangeActionTrigger CreateAvailableValuesActionTrigger<T>(IReadOnlyChoiceProperty<T> source, Action<IObservableReadOnlyList<T>> action)
        {
            // The action receives the whole current list, not the difference from the previous
            // one. Changes inside the list raise no "AvailableValues" notice through this trigger.
            return new PropertyChangeActionTrigger(source, "AvailableValues", sender =>
            {
                // The cast assumes the sender is the choice property passed in.
                var choiceProperty = (IReadOnlyChoiceProperty<T>)sender;
                action(choiceProperty.AvailableValues);
            });
        }

        #region UnitProperty
        /// <inheritdoc cref="CreateUnitActionTrigger{T}(IReadOnlyChoiceProperty{T},Action{IReadOnlyChoiceProperty{T}, UnitType})" />
        public static PropertyChangeActionTrigger CreateUnitActionTrigger<T>(IReadOnlyChoiceProperty<T> source, Action<UnitType> action)
        {
            // Drops the sender and passes only the new unit.
            return CreateUnitActionTrigger(source, (s, value) => action(value));
        }

        /// <summary>
        ///     Creates a property change action which detects changes to the unit of a presenter property.
        /// </summary>
        /// <param name="source">The property which needs to be watched for unit changes.</param>
        /// <param name="action">The action to be invoked when the unit changes.</param>

        public static PropertyChangeActionTrigger CreateUnitActionTrigger<T>(IReadOnlyChoiceProperty<T> source, Action<IReadOnlyChoiceProperty<T>, UnitType> action)
        {
            // Fires only for a "Unit" notice on a choice property.
            return new PropertyChangeActionTrigger(source, "Unit", sender =>
            {
                var unitProperty = (IReadOnlyChoiceProperty<T>)sender;
                action(unitProperty, unitProperty.Unit);
            });
        }
        #endregion

        #region IsEmpty
        /// <inheritdoc cref="CreateIsEmptyActionTrigger{T}(IReadOnlyChoiceProperty{T}, Action{IReadOnlyChoiceProperty{T}, bool})" />
        public static PropertyChangeActionTrigger CreateIsEmptyActionTrigger<T>(IReadOnlyChoiceProperty<T> source, Action<bool> action)
        {
            // Drops the sender and passes only the new empty state.
            return CreateIsEmptyActionTrigger(source, (s, value) => action(value));
        }

        /// <summary>
        ///     Creates a property change action which detects changes to the empty state of a choice property.
        /// </summary>
        /// <param name="source">The property which needs to be watched for empty state changes.</param>
        /// <param name="action">The action to be invoked when the empty state changes.</param>

        public static PropertyChangeActionTrigger CreateIsEmptyActionTrigger<T>(IReadOnlyChoiceProperty<T> source, Action<IReadOnlyChoiceProperty<T>, bool> action)
        {
            // Fires only for an "IsEmpty" notice. The state is read from the sender when the
            // notice arrives.
            return new PropertyChangeActionTrigger(source, "IsEmpty", sender =>
            {
                var unitProperty = (IReadOnlyChoiceProperty<T>)sender;
                action(unitProperty, unitProperty.IsEmpty);
            });
        }
        #endregion
        #endregion //ChoiceProperty
    }
}
