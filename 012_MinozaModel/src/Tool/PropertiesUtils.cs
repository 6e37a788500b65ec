using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool
{
    /// <summary>
    ///     Utility class with helper methods to create non-trival properties.
    /// </summary>
    public static class PropertiesUtils
    {
        /// <summary>
        ///     Creates a new <see cref="SimpleValueProperty{T}" />.
        /// </summary>
        /// <typeparam name="T">The type of the property.</typeparam>
        /// <param name="initialValue">The initial value of the created value.</param>
        /// <returns>The created <see cref="SimpleValueProperty{T}" />.</returns>
        public static SimpleValueProperty<T> CreateSimpleValueProperty<T>(T initialValue)
        {
            // The value lives only in this closure; getter and setter share it, so the property is
            // its own sole storage.
            var currentValue = initialValue;
            Func<T> getValue = () => currentValue;
            Action<T> setValue = v => currentValue = v;
            // Passed as the third constructor argument and always returns false.
            Func<bool> alwaysFalse = () => false;
            // No unit and a default Color, so the property carries no unit conversion or display
            // colour.
            return new SimpleValueProperty<T>(getValue,
                                              setValue,
                                              alwaysFalse,
                                              UnitType.None,
                                              new Color());
        }
    }
}
