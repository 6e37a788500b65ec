#region using

using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Id;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;

#endregion

namespace BaseUtil.Net.Value.Builder
{
    /// <summary>
    /// Create an observable value and set its behavior on different default property.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObservableValueBuilder<T>
    {
        #region Fields
        
        /// <summary>
        /// The object responsible to help create the diagnostic information for the built observable value.
        /// </summary>
        private readonly DiagnosticBuilder _diagnosticBuilder;

        /// <summary>
        /// The object responsible to help create the abstraction over the readonly value of an observable value.
        /// </summary>
        private readonly ReadOnlyBuilder _readOnlyBuilder;

        /// <summary>
        /// The object responsible to help create the abstraction over the value of an observable value.
        /// </summary>
        private readonly BaseValueBuilder<T> _baseValueBuilder;
        
        /// <summary>
        /// The object responsible to help create the unit type of an observable value.
        /// </summary>
        private readonly UnitTypeBuilder _unitTypeBuilder;
        
        /// <summary>
        /// The object responsible to help log diagnostic data.
        /// </summary>
        internal LogHandlerBuilder _logHandlerBuilder;
        
        /// <summary>
        /// The comparer of the observable value.
        /// </summary>
        private IEqualityComparer<T> _valueComparer;

        #endregion

        #region Properties

        /// <summary>
        /// The handler capable of logging information about the observable value.
        /// </summary>
        public System.Action<string> LogHandler
        {
            // Delegates to the log handler builder, which also receives the warnings raised in
            // BuildResult.
            get => _logHandlerBuilder.LogHandler;
            set => _logHandlerBuilder.LogHandler = value;
        }

        /// <summary>
        /// The notification lock to share between all instances of observables values.
        /// </summary>
        public INotificationLock NotificationLock { get; set; }

        /// <summary>
        /// The generator of unique ids for the observables values.
        /// </summary>
        public IIdGenerator<int> IdGenerator
        {
            get => _diagnosticBuilder.IdGenerator;
            set => _diagnosticBuilder.IdGenerator = value; 
        }

        /// <summary>
        /// The name of the observable value.
        /// </summary>
        public string OwnerName
        {
            get => _diagnosticBuilder.OwnerName;
            set => _diagnosticBuilder.OwnerName = value; 
        }

        /// <summary>
        /// The diagnostic hook.
        /// </summary>
        public IDiagnosticHook DiagnosticHook
        {
            get => _diagnosticBuilder.DiagnosticHook;
            set => _diagnosticBuilder.DiagnosticHook = value; 
        }

        /// <summary>
        /// Is the readonly value of the observable value exist as a delegate?
        /// </summary>
        public bool IsReadOnlyDelegated => _readOnlyBuilder.IsReadOnlyDelegated;

        /// <summary>
        /// Is the value of the observable value exist as a delegate?
        /// </summary>
        public bool IsValueDelegated => _baseValueBuilder.IsValueDelegated;

        #endregion

        #region Constructors
        
        /// <summary>
        ///     Create the builder with a default ownerName.
        /// </summary>
        /// <param name="ownerName"> 
        ///     The name of the creator. Is useful only for debug purpose. This parameter is optional. 
        ///     By default this parameter takes the name of the calling class constructor. 
        /// </param>
        /// <exception cref="T:System.ArgumentNullException"></exception>
        public ObservableValueBuilder([CallerMemberNameAttribute]string ownerName = null)
        {
            // With no explicit name, CallerMemberName supplies the calling member; when called
            // from a constructor that name is ".ctor".
            _diagnosticBuilder = new DiagnosticBuilder { OwnerName = ownerName };
            _readOnlyBuilder = new ReadOnlyBuilder();
            _baseValueBuilder = new BaseValueBuilder<T>();
            _unitTypeBuilder = new UnitTypeBuilder();
            _logHandlerBuilder = new LogHandlerBuilder(typeof(ObservableValueBuilder<T>));

            // Reset clears the read-only, value and unit state. Diagnostic settings, the lock, the
            // comparer and the log handler are not touched, so they survive between builds.
            Reset();
        }

        #endregion
        
        #region Public methods

        /// <summary>
        /// Clone an observable value and return the cloned one.
        /// </summary>
        /// <param name="other">The observable value to clone.</param>
        /// <returns> A deep copy of the source observable value. </returns>
        public ObservableValue<T> DeepClone(ObservableValue<T> other)
        {
            // The clone always stores local values. A delegated source is read once here, so the
            // clone no longer follows the delegate.
            var valueAccessor = new LocalValueAccessor<T>(other.Value);
            var readOnlyAccessor = new LocalValueAccessor<bool>(other.IsReadOnly);
            // The clone gets a new id from the generator. The owner name, debug name and hook are
            // copied from the source.
            var nextId = _diagnosticBuilder.GetNextId();
            var diagnosticInformation = new DebugInformation(nextId, other.DebugInformation.OwnerName)
            {
                DebugName = other.DebugInformation.DebugName,
                Hook = other.DebugInformation.Hook
            };

            // The clone shares the source's notification lock and unit instead of using this
            // builder's settings. It also gets no log handler or value comparer from here.
            return new ObservableValue<T>(valueAccessor, readOnlyAccessor, other.Unit, diagnosticInformation, other.NotificationLock);
        }

        /// <summary>
        /// Reset the builder state.
        /// </summary>
        /// <returns> This instance with its state reset. </returns>
        public ObservableValueBuilder<T> Reset()
        {
            // The diagnostic builder is not reset, so the id sequence continues across builds.
            _readOnlyBuilder.Reset();
            _baseValueBuilder.Reset();
            _unitTypeBuilder.Reset();

            return this;
        }

        /// <summary>
        ///     Set the readonly state of the observable value to be build.
        /// </summary>
        /// <param name="value"> The read only state of the observable value to be build. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetReadOnly(bool value)
        {
            _readOnlyBuilder.SetReadOnly(value);
            
            return this;
        }

        /// <summary>
        ///     Set a delegated value for the readonly state. 
        ///     The delegate take the responsability to provide the readonly value of the observable value.
        /// </summary>
        /// <param name="readOnlyGetter"> Represent a delegated readonly value getter. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetReadOnly(System.Func<bool> readOnlyGetter)
        {
            _readOnlyBuilder.SetReadOnly(readOnlyGetter);
            
            return this;
        }

        /// <summary>
        ///     Set a delegated value for the readonly state. 
        ///     The delegate take the responsability to provide the readonly value of the observable value.
        /// </summary>
        /// <param name="readOnlyGetter"> Represent a delegated readonly value getter. </param>
        /// <param name="readOnlySetter"> Represent a delegated readonly value setter. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetReadOnly(System.Func<bool> readOnlyGetter, System.Action<bool> readOnlySetter)
        {
            _readOnlyBuilder.SetReadOnly(readOnlyGetter, readOnlySetter);

            return this;
        }

        /// <summary>
        ///     Set a delegated value for the readonly state. 
        ///     The delegate take the responsability to provide the readonly value of the observable value.
        /// </summary>
        /// <param name="readOnlyAccessor"> Represent a delegated readonly accessor. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetReadOnly(IValueAccessor<bool> readOnlyAccessor)
        {
            _readOnlyBuilder.SetReadOnly(readOnlyAccessor);

            return this;
        }

        /// <summary>
        ///     Set the value of the observable value to be build.
        /// </summary>
        /// <param name="value"> The value of the observable value to be build. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetValue(T value)
        {
            _baseValueBuilder.SetValue(value);
            
            return this;
        }

        /// <summary>
        ///     Set the value change notification callback.
        /// </summary>
        /// <param name="callback"> The callback that will get notified on value change. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetCallback(System.Action<T, T> callback)
        {
            _baseValueBuilder.SetCallback(callback);
            
            return this;
        }

        /// <summary>
        ///     Set the comparer of the observable value.
        /// </summary>
        /// <param name="valueComparer">  The comparer of the observable value. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetValueComparer(IEqualityComparer<T> valueComparer)
        {
            // Not cleared by Reset; the comparer carries over to every later build from this
            // builder.
            _valueComparer = valueComparer;
            
            return this;
        }

        /// <summary>
        ///     Set the notification lock of the observable value, as the NotificationLock property does.
        /// </summary>
        /// <param name="notificationLock"> The notification lock to share. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetNotificationLock(INotificationLock notificationLock)
        {
            NotificationLock = notificationLock;

            return this;
        }

        /// <summary>
        ///     Set a delegated value for the value of the observable value to be build. 
        ///     The delegate take the responsability to provide the value of the observable value.
        /// </summary>
        /// <remarks> By default the observable value will throw an exception if the value delegation getter only is provided.
        ///     That is because an observable value must be mutable eg: a setter must exist for the value of the observable value. </remarks>
        /// <param name="valueGetter"> Represent a delegated value getter. </param>
        /// <param name="forceReadOnly"> Set to true to make the value readonly and avoid an exception for not providing a setter. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetValue(System.Func<T> valueGetter, bool forceReadOnly = false)
        {
            _baseValueBuilder.SetValue(valueGetter);

            // Marking the value read-only here is what lets a getter-only delegate pass the check
            // in BuildResult.
            if (forceReadOnly)
            {
                // Calling SetReadOnly(true) replaces any read-only getter or accessor set earlier.
                SetReadOnly(true);
            }

            return this;
        }

        /// <summary>
        ///     Set a delegated value for the value of the observable value to be build. 
        ///     The delegate take the responsability to provide the value of the observable value.
        /// </summary>
        /// <param name="valueGetter"> Represent a delegated value getter. </param>
        /// <param name="valueSetter"> Represent a delegated value setter. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetValue(System.Func<T> valueGetter, System.Action<T> valueSetter)
        {
            _baseValueBuilder.SetValue(valueGetter, valueSetter);

            return this;
        }

        /// <summary>
        ///     Set a delegated value for the value of the observable value to be build. 
        ///     The delegate take the responsability to provide the value of the observable value.
        /// </summary>
        /// <param name="valueAccessor"> Represent a delegated value accessor. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetValue(IValueAccessor<T> valueAccessor)
        {
            _baseValueBuilder.SetValue(valueAccessor);
            
            return this;
        }

        /// <summary>
        ///     Set the unit type of the observable value to be build.
        /// </summary>
        /// <param name="unitType"> The unit type of the observable value to be build. </param>
        /// <returns> This builder. </returns>
        public ObservableValueBuilder<T> SetUnitType(UnitType unitType)
        {
            _unitTypeBuilder.SetUnitType(unitType);
            
            return this;
        }

        /// <summary>
        ///     Validate the current settings and build the observable value.
        /// </summary>
        /// <param name="debugName"> The name of the instance to build. </param>
        /// <returns> The observable value instance matching the flags building the builder. </returns>
        /// <exception cref="NotSupportedException"> Raise an exception when no setter is provided with a value delegated as getter. </exception>
        public ObservableValue<T> BuildResult(string debugName = null)
        {
            var diagnosticInformation = _diagnosticBuilder.Build(debugName);

            return BuildResult(diagnosticInformation);
        }

        /// <summary>
        ///     Validate the current settings and build the observable value.
        /// </summary>
        /// <param name="uniqueId"> The unique id of the instance to build. </param>
        /// <param name="debugName"> The name of the instance to build. </param>
        /// <returns> The observable value instance matching the flags building the builder. </returns>
        /// <exception cref="NotSupportedException"> Raise an exception when no setter is provided with a value delegated as getter. </exception>
        public ObservableValue<T> BuildResult(int uniqueId, string debugName = null)
        {
            var diagnosticInformation = _diagnosticBuilder.Build(uniqueId, debugName);
            
            return BuildResult(diagnosticInformation);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Validate the current settings and build the observable value.
        /// </summary>
        /// <param name="debugInformation">The diagnostic information object associated to the observable value.</param>
        /// <returns>The observable value instance matching the flags building the builder.</returns>
        /// <exception cref="NotSupportedException">Raise an exception when no setter is provided with a value delegated as getter.</exception>
        private ObservableValue<T> BuildResult(DebugInformation debugInformation)
        {
            // A getter-only delegated value is only allowed when the value is read-only, because
            // there is nothing to write through otherwise.
            if (_baseValueBuilder.IsValueDelegatedGetterOnly && !_readOnlyBuilder.IsReadOnly)
                throw new System.NotSupportedException("Delegating version must provide setter for non readonly value. Use \"forceReadOnly\" flag or set the value as readonly.");

            // Unit warnings, enum types and numeric types are only logged. None of them stops the
            // build.
            _logHandlerBuilder.LogWarnings(_unitTypeBuilder.GetWarnings(), debugInformation, "BuildResult");

            if (typeof(T).IsEnum)
            {
                _logHandlerBuilder.LogWarning("Should use ChoiceValueBuilder for enum type", debugInformation, "BuildResult");
            }

            if (NumericHelper.IsNumeric(typeof(T)))
            {
                _logHandlerBuilder.LogWarning("A numeric type should not be use with an ObservableValue.", debugInformation, "BuildResult");
            }

            // The accessors are built from the current builder state, so several builds without
            // Reset produce instances with the same configuration.
            var valueAccessor = _baseValueBuilder.BuildAccessor();
            var readOnlyAccessor = _readOnlyBuilder.BuildAccessor();
            var unitType = _unitTypeBuilder.BuildAccessor();

            // Every build passes the same NotificationLock object, so all values from this builder
            // share one lock. It may be null if none was set.
            return new ObservableValue<T>(valueAccessor, readOnlyAccessor, unitType, debugInformation, NotificationLock)
            {
                LogHandler = LogHandler,
                ValueComparer = _valueComparer
            };
        }

        #endregion
    }
}
