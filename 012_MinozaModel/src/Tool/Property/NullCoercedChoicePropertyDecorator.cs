using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool.Property
{
    /// <summary>
    /// Choice property decorator coercing to null when there are no available values.
    /// </summary>
    /// <typeparam name="T">Type of the property's value.</typeparam>
    public class NullCoercedChoicePropertyDecorator<T> : ChoicePropertyDecoratorBase<T>
    {
        /// <summary>
        /// With no available values, null (the default of T) is reported whatever the decorated
        /// property holds.
        /// </summary>
        public override T Value
        {
            get
            {
                if (AvailableValues.Count == 0)
                {
                    return default(T);
                }
                return base.Value;
            }
            set
            {
                // A null assignment is ignored, so the decorated property keeps its last value and
                // reads return it again once values are available.
                if (value == null)
                {
                    return;
                }
                base.Value = value;
            }
        }

        public NullCoercedChoicePropertyDecorator(IChoiceProperty<T> decoratedChoiceProperty) : base(decoratedChoiceProperty)
        {
        }
    }
}
