/*
 * Collects the settings of a ChoiceProperty through chained setters and builds it in BuildResult,
 * which needs a choice value first. The settings are spread over helper builders. The diagnostic
 * builder makes the DebugInformation, the log builder writes a creation report when logging is on,
 * and the base property builder holds the read-only flag and the color. One builder can be reused:
 * each BuildResult creates a new property from the settings current at that moment.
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
    /// Builds a <see cref="ChoiceProperty{T}"/> over a choice value. Diagnostic, logging and lock
    /// settings survive a Reset.
    /// </summary>
    public class ChoicePropertyBuilder<T>
    {
        /// <summary>
        /// private protected lets derived builders in this assembly reach the helpers.
        /// </summary>
        private protected readonly DiagnosticBuilder _diagnosticBuilder;
        private protected readonly LogHandlerBuilder _logHandlerBuilder;
        private protected readonly BasePropertyBuilder _basePropertyBuilder;

        public ChoicePropertyBuilder([CallerMemberName] string ownerName = null)
        {
            // Through CallerMemberName, the owner name defaults to the member that created the
            // builder.
            _diagnosticBuilder = new DiagnosticBuilder { OwnerName = ownerName };
            _logHandlerBuilder = new LogHandlerBuilder(GetType());
            _basePropertyBuilder = new BasePropertyBuilder();
            // Starts from the same cleared state that Reset gives.
            Reset();
        }

        #region Properties

        public Action<string> LogHandler
        {
            get => _logHandlerBuilder.LogHandler;
            set => _logHandlerBuilder.LogHandler = value;
        }

        /// <summary>
        /// An auto-property outside the helpers, which Reset does not touch. It is passed to every
        /// property built.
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

        public IChoiceValue<T> ChoiceValue { get; private set; }

        public IObservableValue<bool> ExternalReadOnly { get; private set; }

        public Action ValueChangedCallback { get; private set; }

        /// <summary>
        /// BuildResult refuses to build while this is true.
        /// </summary>
        public bool IsSourceNull => ChoiceValue == null;

        #endregion

        #region Setters

        public ChoicePropertyBuilder<T> Reset()
        {
            ChoiceValue = null;
            ExternalReadOnly = null;
            ValueChangedCallback = null;
            _basePropertyBuilder.Reset();
            return this;
        }

        public ChoicePropertyBuilder<T> SetSourceValue(IChoiceValue<T> value)
        {
            // Null is refused here; Reset is the way to drop a source.
            ChoiceValue = value ?? throw new ArgumentNullException(nameof(value));
            return this;
        }

        public ChoicePropertyBuilder<T> SetReadOnly(bool readOnly)
        {
            _basePropertyBuilder.IsReadOnly = readOnly;
            return this;
        }

        public ChoicePropertyBuilder<T> SetExternalReadOnly(IObservableValue<bool> externalReadOnly)
        {
            // Null is accepted here and passed to the property as is.
            ExternalReadOnly = externalReadOnly;
            return this;
        }

        public ChoicePropertyBuilder<T> SetColor(Color color)
        {
            _basePropertyBuilder.Color = color;
            return this;
        }

        /// <summary>
        /// callback runs after each change of the property's value.
        /// </summary>
        public ChoicePropertyBuilder<T> SetValueChangedCallback(Action callback)
        {
            ValueChangedCallback = callback;
            return this;
        }

        #endregion

        #region BuildResult

        public ChoiceProperty<T> BuildResult(string debugName = null)
        {
            // The diagnostic builder makes the debug information. The other overload gives it a
            // fixed id instead.
            return BuildResult(_diagnosticBuilder.Build(debugName));
        }

        public ChoiceProperty<T> BuildResult(int uniqueId, string debugName = null)
        {
            return BuildResult(_diagnosticBuilder.Build(uniqueId, debugName));
        }

        private ChoiceProperty<T> BuildResult(DebugInformation debugInformation)
        {
            if (IsSourceNull)
                throw new NotSupportedException($"Value : {nameof(ChoiceValue)} has to be non null.");

            // A numeric type only logs a warning; the property is still built.
            if (NumericHelper.IsNumeric(typeof(T)))
            {
                _logHandlerBuilder.LogWarning("Should not use ChoicePropertyBuilder for numeric type. You should use a NumericPropertyBuilder for a numeric type or a ValueBuilder for anything else.", debugInformation, nameof(BuildResult));
            }

            // The report is built only with logging on, since it calls ToString on the choice
            // value and the current settings.
            if (_logHandlerBuilder.IsLogEnabled)
            {
                var details = new StringBuilder();
                details.AppendLine(_logHandlerBuilder.GetLogPrefix(nameof(BuildResult)));
                DiagnosticBuilder.AppendCreationalDetails(details, debugInformation);
                _basePropertyBuilder.AppendCreationDetails(details);
                // An empty choice value is reported as having no value instead of being printed.
                details.AppendLine(ChoiceValue.IsEmpty ? "Value is : none, no value available" : $"Value is : \"{ChoiceValue}\"");
                details.AppendLine($"NotificationLock : \"{NotificationLock}\"");
                _logHandlerBuilder.Log(details.ToString());
            }

            // Unlike in ValuePropertyBuilder, the external read-only source goes to the
            // constructor, so the property handles it itself.
            var property = new ChoiceProperty<T>(ChoiceValue, NotificationLock, OwnerName, ExternalReadOnly)
            {
                Color = _basePropertyBuilder.Color,
                IsReadOnly = _basePropertyBuilder.IsReadOnly,
                DebugInformation = debugInformation
            };

            // Copied to a local so this property keeps its callback after a Reset or a new
            // SetValueChangedCallback.
            var callback = ValueChangedCallback;
            if (callback != null)
            {
                property.PropertyChanged += (sender, e) =>
                {
                    // Only notices for Value run the callback; notices with other property names
                    // are ignored.
                    if (e.PropertyName == nameof(ChoiceProperty<T>.Value))
                        callback();
                };
            }

            return property;
        }

        #endregion
    }
}
