/*
 * Wraps a numeric double property as an indication entry. The wrapped property's value behaviour
 * comes from the decorator base class. The entry adds a fixed entry type, reading status,
 * key-information flag and a read-only caption, all set once at construction. The entry owns the
 * wrapped property and disposes it together with the caption.
 */
namespace Minoza.Model.Indication
{
    using System;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value.Presentation;
    using global::Minoza.Model.Reading;

    internal class IndicationEntry : NumericPropertyDecoratorBase<double>, IIndicationEntry
    {
        private readonly NumericProperty<double> _decoratedNumericProperty;
        public EntryType Type { get; }

        public ReadingStatus Status { get; }

        public bool IsKeyInformation { get; }

        private readonly ValueProperty<string> _caption;

        public IValueProperty<string> Caption => _caption;

        public IndicationEntry(EntryType type, ReadingStatus status, bool isKeyInformation, NumericProperty<double> numericProperty, string caption) : base(numericProperty)
        {
            // The decorated property is kept here as well so Dispose can release it.
            _decoratedNumericProperty = numericProperty;
            Type = type;
            Status = status;
            IsKeyInformation = isKeyInformation;
            _caption = PropertyBuilderPool.Instance
                .GetLocalValuePropertyBuilderInstance<string>()
                .SetValue(caption)
                .SetReadOnly(true)
                .BuildResult("Caption_property");
        }

        /// <summary>
        /// After the base cleanup, managed disposal also disposes the wrapped property and the
        /// caption; the finalizer path skips both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                _decoratedNumericProperty?.Dispose();
                _caption?.Dispose();
            }
        }
    }
}
