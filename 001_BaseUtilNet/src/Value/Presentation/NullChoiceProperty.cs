/*
 * Stands in for a choice that has nothing to choose from: it is empty but not null, unavailable
 * and read-only, and reports default(T) as its value and an empty list of choices. Every attempt
 * to change the selection throws InvalidOperationException. Its events accept subscribers but
 * never keep or call them. One static instance and one shared list instance serve all uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.Specialized;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Presentation
{
    public class NullChoiceProperty<T>: IChoiceProperty<T>
    {
        #region static members
        public static NullChoiceProperty<T> EmptyChoiceProperty = new NullChoiceProperty<T>();
        private static DebugInformation sharedDebugInformation;
        #endregion

        /// <summary>
        /// Fixed empty list: Count is zero, enumeration yields nothing, and any indexer access
        /// throws IndexOutOfRangeException.
        /// </summary>
        private class EmptyObservableList : IObservableReadOnlyList<T>
        {
            public static EmptyObservableList Empty = new EmptyObservableList();
            public T this[int index] => throw new IndexOutOfRangeException("Cannot access element of an empty list");

            public int Count => 0;

            public IEnumerator<T> GetEnumerator() => Enumerable.Empty<T>().GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => Enumerable.Empty<T>().GetEnumerator();

            public event NotifyCollectionChangedEventHandler CollectionChanged
            {
                // Handlers are discarded, since the list never changes.
                add { }
                remove { }
            }
        }


        public NullChoiceProperty(Color color = new Color(), UnitType unit = UnitType.None)
        {
            this.Color = color;
            this.Unit = unit;
        }

        public T Value
        {
            get => default(T);
            set => throw new InvalidOperationException("Should not change selection of an empty choice");
        }

        public UnitType Unit { get; }

        public IObservableReadOnlyList<T> AvailableValues => EmptyObservableList.Empty;

        public bool IsEmpty => true;

        /// <summary>
        /// Reports an empty choice, not a missing one: IsEmpty is true while IsNull stays false.
        /// </summary>
        public bool IsNull => false;
        public void SelectNext()
        {
            throw new InvalidOperationException("Should not change selection of an empty choice");
        }

        public void SelectPrevious()
        {
            throw new InvalidOperationException("Should not change selection of an empty choice");
        }

        public void SelectFirst()
        {
            throw new InvalidOperationException("Should not change selection of an empty choice");
        }

        public void SelectLast()
        {
            throw new InvalidOperationException("Should not change selection of an empty choice");
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are dropped, so subscribing keeps no reference to the subscriber.
            add {}
            remove {}
        }

        public Color Color { get; }

        public bool IsAvailable => false;

        public bool IsReadOnly => true;

        public DebugInformation DebugInformation
        {
            // All instances share one static debug information, so setting
            // it on one changes it for all.
            get => sharedDebugInformation;
            set => sharedDebugInformation = value;
        }
    }
}
