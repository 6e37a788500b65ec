/*
 * Read-only value placeholder that is unavailable, returns default(T), throws
 * InvalidOperationException on any write and ignores PropertyChanged subscribers; only its color
 * can be set.
 */
using System;
using System.ComponentModel;

namespace BaseUtil.Net.Value.Presentation
{
    public class NullValueProperty<T> : IValueProperty<T>
    {
        #region static members
        /// <summary>
        /// Shared instance with the default color.
        /// </summary>
        public static NullValueProperty<T> EmptyValueProperty = new NullValueProperty<T>();
        #endregion
        public NullValueProperty(Color color = new Color())
        {
            this.Color = color;
        }

        public Color Color { get; }

        public bool IsAvailable => false;

        public bool IsReadOnly => true;

        public T Value
        {
            get => default(T);
            set => throw new InvalidOperationException("Should not change readonly property.");
        }
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { }
            remove { }
        }
    }
}
