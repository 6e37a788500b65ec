/*
 * Collects the settings of a ValueProperty over an existing observable value and builds it in
 * BuildResult, which fails without a source. The diagnostic, logging, color and read-only settings
 * live in helper builders. The converter and the value change callback are held here and cleared
 * by Reset. At build time the read-only state is combined from the builder's flag and an optional
 * external observable flag, and a subscription keeps that combination current.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using BaseUtil.Net.Id;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value.Builder;

namespace BaseUtil.Net.Value.Presentation.Builder
{
    /// <summary>
    /// Builds a <see cref="ValueProperty{T}"/> over an existing observable value. Diagnostic,
    /// logging and lock settings survive a Reset.
    /// </summary>
    public class ValuePropertyBuilder<T>
    {
        private readonly DiagnosticBuilder _diagnosticBuilder;
        private readonly LogHandlerBuilder _logHandlerBuilder;
        private readonly BasePropertyBuilder _basePropertyBuilder;
        /// <summary>
        /// Null means no converter; it is passed to the property as is.
        /// </summary>
        private IValueConverter<T> _converter;
        private Action _valueChangedCallback;

        public ValuePropertyBuilder([CallerMemberName] string ownerName = null)
        {
            // Through CallerMemberName, the owner name defaults to the member that created the
            // builder.
            _diagnosticBuilder = new DiagnosticBuilder { OwnerName = ownerName };
            _logHandlerBuilder = new LogHandlerBuilder(GetType());
            _basePropertyBuilder = new BasePropertyBuilder();
            Reset();
        }

        #region Properties

        public Action<string> LogHandler
        {
            get => _logHandlerBuilder.LogHandler;
            set => _logHandlerBuilder.LogHandler = value;
        }

        /// <summary>
        /// Not cleared by Reset; every built property gets it.
        /// </summary>
        public INotificationLock NotificationLock { get; set; }

        public IIdGenerator<int> IdGenerator
        {
            get => _diagnosticBuilder.IdGenerator;
            set => _diagnosticBuilder.IdGenerator = value;
        }

        public string OwnerName
        {
            get => _diagnosticBuilder.OwnerName;
            set => _diagnosticBuilder.OwnerName = value;
        }

        public IDiagnosticHook DiagnosticHook
        {
            get => _diagnosticBuilder.DiagnosticHook;
            set => _diagnosticBuilder.DiagnosticHook = value;
        }

        public IObservableValue<T> SourceValue { get; private set; }

        public IObservableValue<bool> ExternalReadOnly { get; private set; }

        /// <summary>
        /// BuildResult refuses to build while this is true.
        /// </summary>
        public bool IsSourceNull => SourceValue == null;

        #endregion

        #region Setters

        public ValuePropertyBuilder<T> Reset()
        {
            SourceValue = null;
            ExternalReadOnly = null;
            _converter = null;
            _valueChangedCallback = null;
            _basePropertyBuilder.Reset();
            return this;
        }

        public ValuePropertyBuilder<T> SetSourceValue(IObservableValue<T> value)
        {
            // Null is refused here; Reset is the way to drop a source.
            SourceValue = value ?? throw new ArgumentNullException(nameof(value));
            return this;
        }

        public ValuePropertyBuilder<T> SetReadOnly(bool readOnly = true)
        {
            _basePropertyBuilder.IsReadOnly = readOnly;
            return this;
        }

        /// <summary>
        /// The property is also read-only while externalReadOnly is true.
        /// </summary>
        public ValuePropertyBuilder<T> SetExternalReadOnly(IObservableValue<bool> externalReadOnly)
        {
            ExternalReadOnly = externalReadOnly;
            return this;
        }

        public ValuePropertyBuilder<T> SetColor(Color color)
        {
            _basePropertyBuilder.Color = color;
            return this;
        }

        /// <summary>
        /// The property shows the source value converted by converter, and converts writes back.
        /// </summary>
        public ValuePropertyBuilder<T> SetConverter(IValueConverter<T> converter)
        {
            _converter = converter;
            return this;
        }

        /// <summary>
        /// callback runs after each change of the property's value.
        /// </summary>
        public ValuePropertyBuilder<T> SetValueChangedCallback(Action callback)
        {
            _valueChangedCallback = callback;
            return this;
        }

        #endregion

        #region BuildResult

        public ValueProperty<T> BuildResult(string debugName = null)
        {
            // The diagnostic builder makes the debug information. The other overload supplies a
            // fixed id instead.
            return BuildResult(_diagnosticBuilder.Build(debugName));
        }

        public ValueProperty<T> BuildResult(int uniqueId, string debugName = null)
        {
            return BuildResult(_diagnosticBuilder.Build(uniqueId, debugName));
        }

        private ValueProperty<T> BuildResult(DebugInformation debugInformation)
        {
            if (IsSourceNull)
                throw new NotSupportedException($"Value : {nameof(SourceValue)} has to be non null.");

            // Report text is built only when logging is on; it calls ToString on the source value.
            if (_logHandlerBuilder.IsLogEnabled)
            {
                var details = new StringBuilder();
                details.AppendLine(_logHandlerBuilder.GetLogPrefix(nameof(BuildResult)));
                DiagnosticBuilder.AppendCreationalDetails(details, debugInformation);
                _basePropertyBuilder.AppendCreationDetails(details);
                details.AppendLine($"Value is : \"{SourceValue}\"");
                details.AppendLine($"NotificationLock : \"{NotificationLock}\"");
                _logHandlerBuilder.Log(details.ToString());
            }

            // Read-only is not set in the initializer, because it depends on the external flag and
            // is worked out below.
            var property = new ValueProperty<T>(SourceValue, _converter, NotificationLock, OwnerName)
            {
                Color = _basePropertyBuilder.Color,
                DebugInformation = debugInformation
            };

            // Both values are copied to locals so the subscription below keeps them after a Reset
            // or new setter calls.
            var isReadOnly = _basePropertyBuilder.IsReadOnly;
            var externalReadOnly = ExternalReadOnly;
            // For example, flag false and external true gives read-only, while flag true is
            // read-only whatever the external value. A null external source counts as false.
            property.IsReadOnly = isReadOnly || (externalReadOnly?.Value ?? false);
            if (externalReadOnly != null)
                externalReadOnly.ValueChanged += (sender, e) => property.IsReadOnly = isReadOnly || externalReadOnly.Value;

            // Copied to a local so later builder changes do not affect this property.
            var callback = _valueChangedCallback;
            if (callback != null)
            {
                property.PropertyChanged += (sender, e) =>
                {
                    // Only notices for Value run the callback; notices with other property names
                    // are ignored.
                    if (e.PropertyName == nameof(ValueProperty<T>.Value))
                        callback();
                };
            }

            return property;
        }

        #endregion
    }
}
