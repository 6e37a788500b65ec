/*
 * Wraps a parameterless delegate that returns a double as a reading. The delegate is called every
 * time Value or GetReadingValue is read, so the number is never cached. GetReadingValue combines
 * that number with the status from the overridable GetReadingStatus and a transparent background.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Reading.Accessor
{
    internal class BasicNumericReadingAccessor : ReadingAccessor
    {
        /// <summary>
        /// Numeric Value accessor delegate.
        /// </summary>
        internal delegate double NumericValueAccessHandler();

        /// <summary>
        /// Stored as given by the constructor; a null handler fails only when Value is first read.
        /// </summary>
        private readonly NumericValueAccessHandler _accessHandler;

        /// <summary>
        /// Gets the numeric property value.
        /// </summary>
        public double Value
        {
            get
            {
                return _accessHandler();
            }
        }

        internal BasicNumericReadingAccessor(NumericValueAccessHandler accessHandler)
        {
            _accessHandler = accessHandler;
        }

        /// <summary>
        /// Always Normal here; a subclass can override it to report another status alongside the
        /// delegate's value.
        /// </summary>
        protected virtual ReadingStatus GetReadingStatus()
        {
            return ReadingStatus.Normal;
        }

        /// <summary>
        /// Gets the current reading value.
        /// </summary>
        /// <returns>The reading value.</returns>
        public override ReadingValue GetReadingValue()
        {
            return new ReadingValue
            {
                Status = GetReadingStatus(),
                Value = Value,
                BackgroundColor = Display.Colors.UltrasoundColors.Transparent
            };
        }
    }
}
