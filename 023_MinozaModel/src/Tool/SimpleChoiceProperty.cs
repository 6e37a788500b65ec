/*
 * Adds a list of available values to SimpleValueProperty, so a value read and written through
 * delegates can be offered as a choice. Selection by position and DebugInformation throw
 * NotSupportedException, and the current value isn't checked against the list.
 */
using System.Collections.Generic;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.DataComponent;
using WinUtil.Net.Linq;

namespace Minoza.Model.Tool
{
    public class SimpleChoiceProperty<T> : SimpleValueProperty<T>, IChoiceProperty<T>
    {
        private readonly LocalObservableList<T> _availableValues;

        public DebugInformation DebugInformation
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public IObservableReadOnlyList<T> AvailableValues => _availableValues;
        /// <summary>
        /// IsNull is always false, while IsEmpty is true when the list has no items.
        /// </summary>
        public bool IsEmpty => _availableValues.IsNullOrEmpty();
        public bool IsNull => false;
        
        public SimpleChoiceProperty(System.Func<T> getValue, System.Action<T> setValue, IEnumerable<T> availableValues, System.Func<bool> isReadonly, UnitType unit = UnitType.None, Color color = default(Color))
            : base(getValue, setValue, isReadonly, unit, color)
        {
            _availableValues = new LocalObservableList<T>(availableValues);
        }

        public void SelectFirst()
        {
            throw new System.NotSupportedException();
        }

        public void SelectLast()
        {
            throw new System.NotSupportedException();
        }

        public void SelectNext()
        {
            throw new System.NotSupportedException();
        }

        public void SelectPrevious()
        {
            throw new System.NotSupportedException();
        }

        public void ChangeAvailableValues(IEnumerable<T> values)
        {
            // The field is readonly, so AvailableValues keeps returning this same list object and
            // its holders see the new values without needing a new reference.
            _availableValues.Swap(values);
        }
    }
}
