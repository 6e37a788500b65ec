using System;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool.Property
{
    /// <summary>
    /// Choice property decorator that performs an action each time its value changes.
    /// </summary>
    /// <typeparam name="T">The value's type.</typeparam>
    public class SetterActionChoicePropertyDecorator<T> : ChoicePropertyDecoratorBase<T> where T : IComparable
    {
        /// <summary>
        /// Checked non-null in the constructor, so the setter can call it without a check.
        /// </summary>
        private readonly Action<T> _postSetterAction;

        public override T Value
        {
            get => base.Value;
            set
            {
                // The action receives base.Value read back after the set rather than the assigned
                // value, so it sees whatever the decorated property actually stored.
                base.Value = value;
                _postSetterAction(base.Value);
            }
        }

        /// <summary>
        /// Constructs the setter action choice property.
        /// </summary>
        /// <param name="decoratedChoiceProperty">The choice property to decorate.</param>
        /// <param name="postSetterAction">The action to perform after the value is set.</param>
        public SetterActionChoicePropertyDecorator(IChoiceProperty<T> decoratedChoiceProperty, Action<T> postSetterAction) : base(decoratedChoiceProperty)
        {
            if (postSetterAction == null)
            {
                throw new ArgumentNullException(nameof(postSetterAction));
            }
            _postSetterAction = postSetterAction;
        }
    }
}
