/*
 * Groups the unit-specific settings, the incrementer, the default increment and the decimal digit
 * count, so they can be swapped together.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value.Presentation;

namespace BaseUtil.Net.Value
{
    internal class UnitDependentProperties<T> where T : IComparable
    {
        internal UnitDependentProperties(IIncrementer<T> incrementer, T defaultIncrement, int decimalDigit)
        {
            Incrementer = incrementer;
            DefaultIncrement = defaultIncrement;
            DecimalDigits = decimalDigit;
        }

        public IIncrementer<T> Incrementer { get; set; }
        public T DefaultIncrement { get; set; }
        public int DecimalDigits { get; set; }

        /// <summary>
        /// Reads the incrementer's current values on each call, so it reflects a replaced
        /// Incrementer.
        /// </summary>
        public IReadOnlyList<T> Increments()
        {
            return Incrementer.Increments.AvailableValues;
        }
    }
}
