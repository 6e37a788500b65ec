/*
 * Assembles a ConvertibleChoiceProperty from a choice source value, a T2-to-T1 converter, the
 * notification lock, the owner name, the external read-only source and the color and read-only
 * settings. Each setter hides the base one with `new` so that it returns this derived type, which
 * keeps SetConverter and BuildResult reachable at the end of a fluent chain. SetSourceValue and
 * SetConverter must both be called before BuildResult. BuildResult checks both, warns when T1 is
 * numeric, logs a creation report and then constructs the property.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using BaseUtil.Net.Value.Builder;

namespace BaseUtil.Net.Value.Presentation.Builder
{
    public class ConvertibleChoicePropertyBuilder<T1, T2> : ChoicePropertyBuilder<T1>
    {
        /// <summary>
        /// Stays null until SetConverter is called; BuildResult throws if it is still null.
        /// </summary>
        private IConverter<T2, T1> _converter;

        /// <summary>
        /// When the caller omits ownerName, CallerMemberName fills it with the calling member's
        /// name; it reaches the built property as OwnerName.
        /// </summary>
        public ConvertibleChoicePropertyBuilder([CallerMemberName] string ownerName = null) : base(ownerName)
        {

        }

        #region SetAttributeBuilders

        /// <summary>
        /// Because these members hide rather than override, a call made through a base-typed
        /// reference runs the base version and returns the base builder type.
        /// </summary>
        public new ConvertibleChoicePropertyBuilder<T1, T2> Reset()
        {
            base.Reset();
            return this;
        }

        public new ConvertibleChoicePropertyBuilder<T1, T2> SetSourceValue(IChoiceValue<T1> value)
        {
            base.SetSourceValue(value);
            return this;
        }

        public new ConvertibleChoicePropertyBuilder<T1, T2> SetReadonly(bool readOnly)
        {
            base.SetReadOnly(readOnly);
            return this;
        }

        public new ConvertibleChoicePropertyBuilder<T1, T2> SetExternalReadOnly(IObservableValue<bool> externalReadOnly)
        {
            base.SetExternalReadOnly(externalReadOnly);
            return this;
        }

        public new ConvertibleChoicePropertyBuilder<T1, T2> SetColor(Color color)
        {
            base.SetColor(color);
            return this;
        }

        public ConvertibleChoicePropertyBuilder<T1, T2> SetConverter(IConverter<T2, T1> converter)
        {
            // Rejecting null here makes the failure point at the setter rather than at build time.
            if (converter == null)
                throw new ArgumentNullException($"The converter : \"{nameof(converter)}\" has to be non null.");

            _converter = converter;

            return this;
        }

        #endregion

        #region BuildResult 

        /// <summary>
        /// Gets generated diagnostic information and hands its id and name to the other overload.
        /// </summary>
        public ConvertibleChoiceProperty<T1, T2> BuildResult(string debugName = null)
        {
            DebugInformation debugInfo = _diagnosticBuilder.Build(debugName);
            return BuildResult(debugInfo.UniqueID, debugInfo.DebugName);
        }

        public ConvertibleChoiceProperty<T1, T2> BuildResult(int uniqueId,  string debugName = null)
        {
            DebugInformation debugInfo = _diagnosticBuilder.Build(uniqueId, debugName);

            // The source is checked before the converter, so when both are missing a
            // NotSupportedException is thrown.
            if (IsSourceNull)
            {
                throw new NotSupportedException($"Value :  {nameof(ChoiceValue)}  has to be non null.");
            }

            if (_converter == null)
                throw new ArgumentNullException($"Converter : \"{nameof(_converter)}\" has to be non null.");

            // A numeric T1 only produces a warning and the build still goes ahead.
            if (NumericHelper.IsNumeric(typeof(T1)))
            {
                _logHandlerBuilder.LogWarning("Should not use ConvertibleChoicePropertyBuilder for numeric type. You should use a NumericPropertyBuilder for a numeric type or a ValueBuilder for anything else.", debugInfo, nameof(BuildResult));
            }
            _logHandlerBuilder.Log(BuildCreationDetails(debugInfo));

            // Color and IsReadOnly are copied from the base property builder in the object
            // initializer, after the constructor has run.
            ConvertibleChoiceProperty<T1, T2> basicPropertyResult = new ConvertibleChoiceProperty<T1, T2>(ChoiceValue, NotificationLock, _converter, OwnerName, ExternalReadOnly)
            {
                Color = _basePropertyBuilder.Color,
                IsReadOnly = _basePropertyBuilder.IsReadOnly,
                DebugInformation = debugInfo
            };
            return basicPropertyResult;
        }

        /// <summary>
        /// Each part goes on its own line in this order: the log prefix, creational details,
        /// attributes, value, lock and converter, each rendered with its ToString.
        /// </summary>
        protected string BuildCreationDetails(DebugInformation debugInformation)
        {
            // Creational detail
            StringBuilder msg = new StringBuilder();
            msg.AppendLine(_logHandlerBuilder.GetLogPrefix(nameof(BuildResult)));
            DiagnosticBuilder.AppendCreationalDetails(msg, debugInformation);

            // Attributes 
            _basePropertyBuilder.AppendCreationDetails(msg);

            // Value(s)
            msg.AppendLine($"Value is :  \"{ChoiceValue}\"");

            // NotificationLock
            msg.AppendLine($"NotificationLock : \"{NotificationLock}\"");

            msg.AppendLine($"Converter is : \"{_converter}\"");
            return msg.ToString();
        }
        #endregion
    }
}
