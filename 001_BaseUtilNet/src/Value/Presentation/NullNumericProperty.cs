/*
 * Read-only numeric placeholder that is unavailable. Its value, minimum, maximum and increment are
 * all default(T), and it has zero decimal digits. Every setter and step method throws
 * InvalidOperationException. Color and unit come from the constructor, and PropertyChanged
 * subscriptions are discarded.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using System.ComponentModel;

namespace BaseUtil.Net.Value.Presentation
{
    public class NullNumericProperty<T>: INumericProperty<T>
    {
        #region static members
        public static NullNumericProperty<T> EmptyNumericProperty = new NullNumericProperty<T>();
        #endregion

        private readonly List<T> _emptyIncrements;

        private readonly UnitType _unit;

        public NullNumericProperty(Color color = new Color(), UnitType unit = UnitType.None)
        {
            this.Color = color;
            _unit = unit;
            // Increments always holds exactly one default(T) entry, for int the list [0].
            // IncrementsChoice below is a NullChoiceProperty, and its AvailableValues is empty.
            _emptyIncrements = new List<T> { default(T) };
            IncrementsChoice = new NullChoiceProperty<T>(color, unit);
        }
        public Color Color { get; }

        public int DecimalDigits => 0;

        public T Increment
        {
            get => default(T);
            set => throw new InvalidOperationException("Should not change readonly property.");
        }

        public IReadOnlyList<T> Increments => _emptyIncrements;

        public IChoiceProperty<T> IncrementsChoice { get; }
        /// <summary>
        /// The explicit read-only interface member returns the same object as the public
        /// IncrementsChoice.
        /// </summary>
        IReadOnlyChoiceProperty<T> IReadOnlyNumericProperty<T>.IncrementsChoice => IncrementsChoice;

        public bool IsAvailable => false;

        public bool IsReadOnly => true;

        public T Maximum => default(T);

        public T Minimum => default(T);

        public UnitType Unit
        {
            get => _unit;
            set => throw new InvalidOperationException("Should not change readonly property."); 
        }

        public T Value
        {
            get => default(T);
            set => throw new InvalidOperationException("Should not change readonly property.");
        }

        public void DecrementValue(int delta = 1)
        {
            throw new InvalidOperationException("Should not change readonly property.");
        }

        public void IncrementValue(int delta = 1)
        {
            throw new InvalidOperationException("Should not change readonly property.");
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { }
            remove { }
        }
    }
}
