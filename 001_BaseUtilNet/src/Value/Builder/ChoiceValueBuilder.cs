using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Collections;

using BaseUtil.Net.Id;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Builder
{
    /// <summary>
    /// Choice value builder
    /// </summary>
    /// <typeparam name="T">the content type of the value</typeparam>
    public class ChoiceValueBuilder<T> : IDisposable 
    {

        /// <summary>
        /// Constructor with optionnal name
        /// </summary>
        /// <param name="ownerName">optionnal owner name (i.e. calling member if not provided)</param>
        public ChoiceValueBuilder([CallerMemberName] string ownerName = null)
        {
            // When no owner name is given, CallerMemberName fills it with the calling member, so
            // values built from one property carry that name in their debug information.
            _diagnosticBuilder = new DiagnosticBuilder { OwnerName = ownerName };
            _readOnlyBuilder = new ReadOnlyBuilder();
            _baseValueBuilder = new BaseValueBuilder<T>();
            _unitTypeBuilder = new UnitTypeBuilder();
            // The log handler builder is created once and is not touched by Reset, so the log
            // handler survives a Reset, as do the owner name, ID generator, diagnostic hook and
            // notification lock.
            _logHandlerBuilder = new LogHandlerBuilder(typeof(ChoiceValueBuilder<T>));
            _fallbackHandler = null;
            
            // Reset also runs ClearItems, so a new builder starts with no local or external items
            // and nothing owned to dispose.
            Reset();
        }

        /// <summary>
        /// Reset all the properties to their default value
        /// </summary>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> Reset()
        {
            // Reset returns the builder to its defaults but keeps diagnostic, logging and
            // notification lock settings, so one builder can be reused for several values from the
            // same owner.
            _readOnlyBuilder.Reset();
            _baseValueBuilder.Reset();
            _unitTypeBuilder.Reset();
            _fallbackHandler = null;
            _isUnlimited = false;
            ClearItems();
            return this;
        }

        /// <summary>
        /// Log handler accessor
        /// </summary>
        public Action<string> LogHandler { get { return _logHandlerBuilder.LogHandler; } set { _logHandlerBuilder.LogHandler = value; } }

        /// <summary>
        /// Notification lock accessor
        /// </summary>
        public INotificationLock NotificationLock { get; set; }

        /// <summary>
        /// Id generator accessor
        /// </summary>
        public IIdGenerator<int> IdGenerator { get { return _diagnosticBuilder.IdGenerator; } set { _diagnosticBuilder.IdGenerator = value; } }

        /// <summary>
        /// Owner name accessor
        /// </summary>
        public string OwnerName { get { return _diagnosticBuilder.OwnerName; } set { _diagnosticBuilder.OwnerName = value; } }

        /// <summary>
        /// Diagnostic hook accessor
        /// </summary>
        public IDiagnosticHook DiagnosticHook { get { return _diagnosticBuilder.DiagnosticHook; } set { _diagnosticBuilder.DiagnosticHook = value; } }

        /// <summary>
        /// Read only setter
        /// </summary>
        /// <param name="value">the value to set</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetReadOnly(bool value)
        {
            _readOnlyBuilder.SetReadOnly(value);
            return this;
        }

        /// <summary>
        /// Set the unlimited flag
        /// </summary>
        /// <param name="value">unlimited flag value</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetUnlimited(bool value)
        {
            // When unlimited, AdjustSelection never replaces the current value, so the value may
            // lie outside the available items and the fallback handler is not called.
            _isUnlimited = value;
            return this;
        }

        /// <summary>
        /// Setter for read only with getter only
        /// </summary>
        /// <param name="readOnlyGetter">value getter</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetReadOnly(Func<bool> readOnlyGetter)
        {
            _readOnlyBuilder.SetReadOnly(readOnlyGetter);
            return this;
        }

        /// <summary>
        /// Setter for delegated read only with both getter and setter
        /// </summary>
        /// <param name="readOnlyGetter">value getter</param>
        /// <param name="readOnlySetter">value setter</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetReadOnly(Func<bool> readOnlyGetter, Action<bool> readOnlySetter)
        {
            _readOnlyBuilder.SetReadOnly(readOnlyGetter, readOnlySetter);
            return this;
        }

        /// <summary>
        /// Setter for read only accessor delegate
        /// </summary>
        /// <param name="readOnlyAccessor">read only accessor</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetReadOnly(IValueAccessor<bool> readOnlyAccessor)
        {
            _readOnlyBuilder.SetReadOnly(readOnlyAccessor);
            return this;
        }

        /// <summary>
        /// Value property setter
        /// </summary>
        /// <param name="value">the value to set</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetValue(T value)
        {
            _baseValueBuilder.SetValue(value);
            return this;
        }

        /// <summary>
        /// Set the callback that will be executed (synchronously) after setting of the value
        /// </summary>
        /// <param name="callback">the callback with the old value and the new value as parameters</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetCallback(Action<T, T> callback)
        {
            _baseValueBuilder.SetCallback(callback);
            return this;
        }

        /// <summary>
        /// Value property setter with delegation for getter only
        /// </summary>
        /// <param name="valueGetter">Value getter delegation</param>
        /// <param name="forceReadOnly">If true will force the read only property to true.</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetValue(Func<T> valueGetter, bool forceReadOnly = false)
        {
            // A getter-only value is rejected by BuildResult unless the value is also read only;
            // forceReadOnly sets that in the same call.
            _baseValueBuilder.SetValue(valueGetter);
            if (forceReadOnly)
            {
                SetReadOnly(true);
            }
            return this;
        }

        /// <summary>
        /// Value property setter with delegation for getter and setter
        /// </summary>
        /// <param name="valueGetter">Value getter delegation</param>
        /// <param name="valueSetter">Value setter delegation</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetValue(Func<T> valueGetter, Action<T> valueSetter)
        {
            _baseValueBuilder.SetValue(valueGetter, valueSetter);
            return this;
        }

        /// <summary>
        /// Value property setter with delegation for both getter and setter
        /// </summary>
        /// <param name="valueAccessor">accessor</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetValue(IValueAccessor<T> valueAccessor)
        {
            _baseValueBuilder.SetValue(valueAccessor);
            return this;
        }

        /// <summary>
        /// UnitType property setter
        /// </summary>
        /// <param name="unitType">the UnitType of the value</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetUnitType(UnitType unitType)
        {
            _unitTypeBuilder.SetUnitType(unitType);
            return this;
        }

        /// <summary>
        /// Set the list of available keys with a list of available values (1 is equivalent to one key with one value)
        /// </summary>
        /// <param name="availableItems">list of available values</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetAvailableItemsLocal(IEnumerable<T> availableItems)
        {
            // Local and external items are exclusive: setting one clears the other and disposes
            // any wrapper this builder created.
            ClearItems();
            // The sequence is stored as given, not copied, and is enumerated again only at build
            // time; null here means no local items.
            _localItems = availableItems;
            return this;
        }

        /// <summary>
        /// Set the list of available keys with a list of available values (1 is equivalent to one key with one value)
        /// </summary>
        /// <param name="availableItems">list of available values</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetAvailableItemsExternal(ObservableList<T> availableItems)
        {
            if (availableItems == null) { throw new ArgumentNullException("availableItems"); }
            ClearItems();
            _externalItems = availableItems;
            return this;
        }

        /// <summary>
        /// Set the list of available keys with a list of available values (1 is equivalent to one key with one value)
        /// </summary>
        /// <param name="availableItems">list of available values</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetAvailableItemsExternalReadOnly(IObservableReadOnlyList<T> availableItems)
        {
            if (availableItems == null) { throw new ArgumentNullException("availableItems"); }
            ClearItems();
            // The read-only source is wrapped in a synchronized list that this builder owns, so
            // the flag below makes ClearItems, Reset and Dispose dispose the wrapper but never the
            // source list.
            _externalItems = new SynchronizedObservableReadOnlyList<T, T>(availableItems, new NullConverter<T>());
            _disposeExternalItems = true;
            return this;
        }

        /// <summary>
        /// flag signals if the available items contains some values;
        /// if false, the observable list should not be used.
        /// </summary>
        public bool IsAvailableItemsEmpty {
            get
            {
                // Local items take precedence over external items; with neither set the list
                // counts as empty.
                return _localItems != null ? !_localItems.Any() :
                       _externalItems != null ? !_externalItems.Any() :
                       true;
            }
        }

        /// <summary>
        /// Flag signals if the available items are locally stored or delegated elsewhere
        /// </summary>
        public bool IsAvailableItemsDelegated
        {
            get { return _externalItems != null; }
        }


        /// <summary>
        /// Choice value with Fallback agent delegation
        /// </summary>
        /// <param name="fallbackHandler">agent</param>
        /// <returns>the builder itself</returns>
        public ChoiceValueBuilder<T> SetFallBackHandlerDelegated(ChoiceValue<T>.FallbackHandler fallbackHandler)
        {
            if (fallbackHandler == null) { throw new ArgumentNullException("fallbackHandler"); }
            _fallbackHandler = fallbackHandler;
            return this;
        }

        /// <summary>
        /// Create the instance
        /// </summary>
        /// <param name="debugName">optionnal debug name (not stored by default)</param>
        /// <returns>An instance of choice value of <see cref="T"/></returns>
        public ChoiceValue<T> BuildResult(string debugName = null)
        {
            var debugInformation = _diagnosticBuilder.Build(debugName);
            return BuildResult(debugInformation);
        }

        /// <summary>
        /// Create the instance
        /// </summary>
        /// <param name="uniqueId">unique ID</param>
        /// <param name="debugName">optionnal debug name (not stored by default)</param>
        /// <returns>An instance of choice value of <see cref="T"/></returns>
        public ChoiceValue<T> BuildResult(int uniqueId, string debugName = null)
        {
            var debugInformation = _diagnosticBuilder.Build(uniqueId, debugName);
            return BuildResult(debugInformation);
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public void Dispose()
        {
            // Only the wrapper made by SetAvailableItemsExternalReadOnly is disposed; a list
            // passed to SetAvailableItemsExternal is only dropped. Built values still referencing
            // that wrapper are affected by its disposal.
            ReleaseExternalItems();
        }

        #region --- Private section ---

        private void ClearItems()
        {
            _localItems = null;
            ReleaseExternalItems();
        }

        private void ReleaseExternalItems()
        {
            if (_externalItems != null)
            {
                if (_disposeExternalItems)
                {
                    _externalItems.Dispose();
                    // The flag is cleared together with the reference so the same wrapper is never
                    // disposed twice.
                    _disposeExternalItems = false;
                }
                _externalItems = null;
            }
        }

        private ChoiceValue<T> BuildResult(DebugInformation debugInformation)
        {
            // A getter-only delegated value has nowhere to write a fallback or a user change, so
            // it must be read only.
            if (_baseValueBuilder.IsValueDelegatedGetterOnly && !_readOnlyBuilder.IsReadOnly)
            {
                throw new NotSupportedException("Delegating version must provide setter for non readonly value. Use \"forceReadOnly\" flag or set the value as readonly.");
            }

            if (_localItems == null && _externalItems == null)
            {
                // With no items set, an empty local list is used, so BuildResult never passes null
                // items to the value.
                _localItems = new List<T>();
            }

            // Local items are wrapped in a new list at each build, so each result gets its own
            // list; external items are shared by reference between every result built from them.
            var items = _localItems != null ? new LocalObservableList<T>(_localItems) : _externalItems;

            IValueAccessor<T> valueAccessor;
            BuildValueAccessor(out valueAccessor, debugInformation, items);

            _logHandlerBuilder.LogWarnings(_unitTypeBuilder.GetWarnings(), debugInformation, "BuildResult");

            // This only logs a warning; numeric types are still built.
            if (NumericHelper.IsNumeric(typeof(T)))
            {
                _logHandlerBuilder.LogWarning("A numeric type should not bu used with a ChoiceValue.", debugInformation, "BuildResult");
            }

            if (_logHandlerBuilder.IsLogEnabled) _logHandlerBuilder.Log(BuildCreationDetails(items, debugInformation));

            // With no items the initial value passed is default(T) instead of the accessor's
            // value, even when the accessor holds something else.
            return new ChoiceValue<T>(valueAccessor, items.Count != 0 ? valueAccessor.Value : default(T), items, _readOnlyBuilder.BuildAccessor(), _unitTypeBuilder.BuildAccessor(), debugInformation, _isUnlimited, NotificationLock)
            {
                LogHandler = this.LogHandler,
                FallBackHandler = _fallbackHandler
            };
        }

        private void BuildValueAccessor(out IValueAccessor<T> valueAccessor, DebugInformation debugInformation, ObservableList<T> availableItems)
        {
            // With no items, no fallback can run, so an invalid base value is replaced by
            // default(T) before the accessor is built.
            if (availableItems.Count == 0)
            {
                MakeValueValid();
            }

            valueAccessor = _baseValueBuilder.BuildAccessor();
            AdjustSelection(valueAccessor, debugInformation, availableItems);
        }

        private void AdjustSelection(IValueAccessor<T> valueAccessor, DebugInformation debugInformation, ObservableList<T> availableItems)
        {
            // Adjustment happens only for a limited value with at least one item whose current
            // value is not among them; an empty list accepts any value.
            if (!_isUnlimited && availableItems.Count > 0 && !availableItems.Contains(valueAccessor.Value))
            {
                // A delegated value is owned by its getter and setter, so it is not silently
                // overwritten; the build fails instead.
                if (_baseValueBuilder.IsValueDelegated) { throw new InvalidOperationException("Current value is delegated and is not included in the available items."); }

                SetValueInternalWithHandlerIfPresent(valueAccessor, availableItems, debugInformation);
            }
        }

        private void SetValueInternalWithHandlerIfPresent(IValueAccessor<T> valueAccessor, ObservableList<T> availableItems, DebugInformation debugInformation)
        {
            if (_fallbackHandler != null)
            {
                T fallbackValue;
                _fallbackHandler(valueAccessor.Value, availableItems, out fallbackValue);
                // A handler result outside the available items is ignored and the first item is
                // used, so the built value always starts inside the list. For items {A, B} and a
                // handler returning C, the value becomes A.
                if (!availableItems.Contains(fallbackValue))
                {
                    valueAccessor.Value = availableItems.First();
                    _logHandlerBuilder.LogWarning("Invalid default value provided : fallback to first available item", debugInformation, "BuildResult");
                }
                else
                {
                    valueAccessor.Value = fallbackValue;
                    _logHandlerBuilder.LogWarning("Invalid default value provided : the fallback handler has been used to fall back to the following value : " + valueAccessor.Value, debugInformation, "BuildResult");
                }
            }
            else
            {
                // First is safe here because AdjustSelection only calls this with a non-empty
                // list.
                valueAccessor.Value = availableItems.First();
                _logHandlerBuilder.LogWarning("Invalid default value provided : fallback to first available item", debugInformation, "BuildResult");
            }
        }

        private string BuildCreationDetails(ObservableList<T> availableItems, DebugInformation debugInformation)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(_logHandlerBuilder.GetLogPrefix("BuildResult"));
            DiagnosticBuilder.AppendCreationalDetails(stringBuilder, debugInformation);
            _readOnlyBuilder.AppendCreationalDetails(stringBuilder);
            _baseValueBuilder.AppendCreationalDetails(stringBuilder);
            _unitTypeBuilder.AppendCreationalDetails(stringBuilder);
            // The list is written through its ToString, so the text shown depends on the list
            // type.
            stringBuilder.AppendLine(IsAvailableItemsDelegated ? $"Delegated available items : \"{availableItems}\"" : $"Local available items : \"{availableItems}\"");
            stringBuilder.AppendLine($"NotificationLock : \"{NotificationLock}\"");
            return stringBuilder.ToString();
        }

        private void MakeValueValid()
        {

            // Only an invalid value is replaced; a valid default set by SetValue is kept even when
            // it is not among the items.
            if (!_baseValueBuilder.IsValueValid)
            {
                _baseValueBuilder.SetValue(default(T));
            }
        }

        #endregion // Private section

        #region --- Private data ---

        private readonly DiagnosticBuilder _diagnosticBuilder;
        private readonly ReadOnlyBuilder _readOnlyBuilder;
        private readonly BaseValueBuilder<T> _baseValueBuilder;
        private readonly UnitTypeBuilder _unitTypeBuilder;
        private readonly LogHandlerBuilder _logHandlerBuilder;

        private ChoiceValue<T>.FallbackHandler _fallbackHandler;
        private IEnumerable<T> _localItems;

        private bool _disposeExternalItems;
        private ObservableList<T> _externalItems;

        private bool _isUnlimited;

        #endregion // Private data

    }
}
