/*
 * Common base for readings. Subclasses supply GetReadingValue and call OnSourceChanged or
 * OnPropertySourceChanged to raise ReadingSourceChanged, telling consumers to request a new value.
 * Disposal calls a virtual hook that does nothing here.
 */
using System;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Reading.Accessor
{
    abstract class ReadingAccessor : IDisposable, IReadingAccessor
    {
        /// <summary>
        /// Background applied by the amplitude accessor to saturated samples.
        /// </summary>
        public static readonly Color SaturationBackgroundColor = new Color(255, 125, 13, 13);

        public abstract ReadingValue GetReadingValue();

        public event EventHandler<EventArgs> ReadingSourceChanged;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected void OnSourceChanged()
        {
            NotifySourceChanged();
        }

        /// <summary>
        /// Only a change whose property name is Value passes; any other name is dropped.
        /// </summary>
        protected void OnPropertySourceChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IValueProperty<double>.Value))
            {
                return;
            }
            NotifySourceChanged();
        }

        void NotifySourceChanged()
        {
            ReadingSourceChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
