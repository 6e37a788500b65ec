using System;
using System.Collections.Generic;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Text;
using BaseUtil.Net.Id;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Builder
{
	/// <summary>
	/// Responsible for building an instance of the BoundedValue&lt;T&gt; class.
	/// </summary>
	/// <typeparam name="T">The type carried by the BoundedValue. Type must implement IComparable and must be a numeric format.</typeparam>
	/// <remarks>
	/// The objective of this class is to help validating the information required to create a BoundedValue&lt;T&gt; instance.
	/// </remarks>
	public class BoundedValueBuilder<T>
		where T : IComparable
	{
		private readonly DiagnosticBuilder _diagnosticBuilder;

		private readonly ReadOnlyBuilder _readOnlyBuilder;
		private readonly BaseValueBuilder<T> _baseValueBuilder;
		private readonly UnitTypeBuilder _unitTypeBuilder;
		private readonly LogHandlerBuilder _logHandlerBuilder;

		/// <summary>
		/// Never null after construction, because Reset installs an unlimited boundary and the
		/// setters reject null.
		/// </summary>
		private Boundary<T> _boundary;
		private Resolution<T> _resolution;

		/// <summary>
		/// Chooses between the BoundedValue and LoggingBoundedValue result types at build time.
		/// </summary>
		private bool _logUselessSetValues;
		/// <summary>
		/// Starts as default(T) and counts as defined only once it is greater than zero; used only
		/// when the type has no known minimum valid resolution.
		/// </summary>
		private T _defaultResolution;
		/// <summary>
		/// Passed only to the plain BoundedValue; the logging variant is built without it.
		/// </summary>
		private IEqualityComparer<T> _valueComparer;

		#region Log Property

		/// <summary>
		/// Set or get the LogHandler to be used. If null, no logging is done.
		/// </summary>
		public Action<string> LogHandler
		{
			get { return _logHandlerBuilder.LogHandler; }
			set { _logHandlerBuilder.LogHandler = value; }
		}

		public INotificationLock NotificationLock { get; set; }

		#endregion //Log Property

		#region Id Property

		/// <summary>
		/// Set or get the IdGenerator to be used while building the value object.
		/// </summary>
		public IIdGenerator<int> IdGenerator
		{
			get { return _diagnosticBuilder.IdGenerator; }
			set { _diagnosticBuilder.IdGenerator = value; }
		}

		/// <summary>
		/// Set or get the OwnerName to be used while building the value object.
		/// </summary>
		public string OwnerName
		{
			get { return _diagnosticBuilder.OwnerName; }
			set { _diagnosticBuilder.OwnerName = value; }
		}

		#endregion //Id property

		#region DiagnosticHook Property

		/// <summary>
		/// Set or get the DiagnosticHook to be used while building the value object.
		/// </summary>
		public IDiagnosticHook DiagnosticHook
		{
			get { return _diagnosticBuilder.DiagnosticHook; }
			set { _diagnosticBuilder.DiagnosticHook = value; }
		}

		#endregion //DiagnosticHook Property

		#region ReadOnly properties

		public bool IsReadOnlyDelegated
		{
			get { return _readOnlyBuilder.IsReadOnlyDelegated; }
		}

		#endregion //ReadOnly properties

		#region BaseValue properties

		public bool IsValueDelegated
		{
			get { return _baseValueBuilder.IsValueDelegated; }
		}
		#endregion //BaseValue properties

		#region Boundary properties

		/// <summary>
		/// These flags are derived from the concrete boundary type in SetBoundaryStrategy and must
		/// not be set anywhere else.
		/// </summary>
		public bool IsBoundariesUnlimited { get; private set; }

		public bool IsMinimumUnlimited { get; private set; }

		public bool IsMaximumUnlimited { get; private set; }

		public bool IsBoundaryDelegated { get; private set; }
		#endregion //Boundary properties

		#region Resolution properties

		public bool IsResolutionUnlimited { get; private set; }

		/// <summary>
		/// True only for a FixedResolution that is not delegated; the unlimited and delegated cases
		/// are excluded.
		/// </summary>
		public bool IsResolutionFixed { get { return !IsResolutionUnlimited && !IsResolutionDelegated; } }

		public T DefaultResolution
		{
			get { return _defaultResolution; }
			set
			{
				// Rejects zero and negatives, so IsDefaultResolutionDefined stays true once a
				// value has been accepted.
				if (!NumericHelper.ValidateValueIsGreaterThanZero(value))
					throw new ArgumentException(string.Format("{0} must be valid. ", "_defaultResolution"));
				_defaultResolution = value;
			}
		}

		public bool IsDefaultResolutionDefined
		{
			get { return NumericHelper.ValidateValueIsGreaterThanZero(_defaultResolution); }
		}

		public bool IsResolutionDelegated { get; private set; }
		#endregion //Resolution properties

		#region Unlimited properties
		public bool IsFullyUnlimited
		{
			get { return IsResolutionUnlimited && IsBoundariesUnlimited; }
		}
		#endregion //Unlimited properties

		#region LogUselessSetValues Property

		public bool IsLogUselessSetValuesActive
		{
			get { return _logUselessSetValues; }
		}

		/// <summary>
		/// False means BuildResult may replace the resolution with a computed default; Reset clears
		/// it after installing its own default.
		/// </summary>
		public bool IsResolutionStrategySetByClient { get; private set; }
		#endregion //LogUselessSetValues Property

		#region Logging Methods

		private void LogWarnings(DebugInformation debugInformation)
		{
			_logHandlerBuilder.LogWarnings(_unitTypeBuilder.GetWarnings(), debugInformation, "BuildResult");

			// Enums pass the IComparable constraint, so they are caught only here, as a warning.
			if (typeof (T).IsEnum)
			{
				_logHandlerBuilder.LogWarning("Should use ChoiceValueBuilder for enum type", debugInformation, "BuildResult");
			}
			// IsBoundariesUnlimited implies the other two flags, so one warning covers every
			// unlimited case.
			if (IsBoundariesUnlimited || IsMinimumUnlimited || IsMaximumUnlimited)
			{
				_logHandlerBuilder.LogWarning("Unlimited boundaries should be an exception", debugInformation, "BuildResult");
			}
			if (IsResolutionUnlimited)
			{
				_logHandlerBuilder.LogWarning("Unlimited resolution should be an exception", debugInformation, "BuildResult");
			}
		}

		/// <summary>
		/// Branch order matters: the unlimited checks come before the delegated check, and
		/// IsBoundariesUnlimited comes first because it also sets both per-side flags.
		/// </summary>
		private string BuildCreationDetails(DebugInformation debugInformation)
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine(_logHandlerBuilder.GetLogPrefix("BuildResult"));

			DiagnosticBuilder.AppendCreationalDetails(sb, debugInformation);

			_readOnlyBuilder.AppendCreationalDetails(sb);
			_baseValueBuilder.AppendCreationalDetails(sb);

			_unitTypeBuilder.AppendCreationalDetails(sb);
			
			if (IsBoundariesUnlimited)
			{
				sb.AppendLine("Unlimited boundaries");
			}
			else if (IsMinimumUnlimited)
			{
				sb.AppendLine(string.Format("Unlimited minimum boundary : maximum = \"{0}\"", _boundary.Maximum));
			}
			else if (IsMaximumUnlimited)
			{
				sb.AppendLine(string.Format("Unlimited maximum boundary : minimum = \"{0}\"", _boundary.Minimum));
			}
			else if (IsBoundaryDelegated)
			{
				// A delegated boundary's getters run here, so the logged limits are those at build
				// time.
				sb.AppendLine(string.Format("Delegated boundaries : minimum = \"{0}\", maximum = \"{1}\"", _boundary.Minimum, _boundary.Maximum));
			}
			else
			{
				sb.AppendLine(string.Format("Boundaries : minimum = \"{0}\", maximum = \"{1}\"", _boundary.Minimum, _boundary.Maximum));
			}

			if (IsResolutionUnlimited)
			{
				sb.AppendLine("Unlimited resolution");
			}
			else if (IsResolutionDelegated)
			{
				sb.AppendLine(string.Format("Delegated resolution : \"{0}\"", _resolution.Value));
			}
			else
			{
				sb.AppendLine(string.Format("Resolution : \"{0}\"", _resolution.Value));
			}

			// Read after SetDefaultResolutionStrategy has run, which leaves this flag false, so
			// defaults are reported as such.
			if (IsResolutionStrategySetByClient == false)
			{
				sb.AppendLine("Default resolution strategy has been set.");
			}
			else
			{
				sb.AppendLine("Resolution strategy has been set by client.");
			}

			// The configured default is shown only for floating-point types, the only case where
			// it can be applied.
			if (NumericHelper.IsFloatingPointTyped(typeof(T)) && IsDefaultResolutionDefined)
			{
				sb.AppendLine(string.Format("DefaultFloatPointTypeResolution : \"{0}\"", _defaultResolution));
			}

			sb.AppendLine(string.Format("LogUselessSetValues : \"{0}\"", _logUselessSetValues));

			sb.AppendLine(string.Format("NotificationLock : \"{0}\"", NotificationLock));

			return sb.ToString();
		}

		#endregion //Logging Methods

		/// <summary>
		/// Initializes a new instance of the BoundedValueBuilder class.
		/// </summary>
		/// <param name="ownerName">The name of the object that creates the BoundedValueBase. Automatically set in most cases thanks to the CallerMemberName attribute.</param>
		public BoundedValueBuilder([CallerMemberName]string ownerName = null)
		{
			// ownerName is filled by CallerMemberName with the calling member's name unless the
			// caller passes one.
			_diagnosticBuilder = new DiagnosticBuilder{OwnerName = ownerName};

			_readOnlyBuilder = new ReadOnlyBuilder();
			_baseValueBuilder = new BaseValueBuilder<T>();
			_unitTypeBuilder = new UnitTypeBuilder();
			// Prefixes the log with the builder's type, not the built value's type.
			_logHandlerBuilder = new LogHandlerBuilder(typeof(BoundedValueBuilder<T>));

			_logUselessSetValues = false;
			IsResolutionStrategySetByClient = false;

			// Reset must run last: it depends on the sub-builders created above and sets the
			// boundary and resolution.
			Reset();
		}

		/// <summary>
		/// Resets every settings applied by client on the builder.
		/// </summary>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> Reset()
		{
			// DefaultResolution, the value comparer, NotificationLock, the log handler and the
			// diagnostics survive a Reset.
			_readOnlyBuilder.Reset();
			_baseValueBuilder.Reset();
			_unitTypeBuilder.Reset();

			_logUselessSetValues = false;
			SetBoundaryStrategy(new UnlimitedBoundary<T>());
		
			FixedResolution<T> defaultResolution;
			// Types with a known smallest step, such as integers, get it as the default; otherwise
			// the resolution starts unlimited.
			if (ResolutionFactory<T>.TryCreateMinimumValid(out defaultResolution))
			{
				SetResolutionStrategy(defaultResolution);
			}
			else
			{
				SetResolutionStrategy(new UnlimitedResolution<T>());
			}
			// Must follow the calls above, because SetResolutionStrategy always sets this flag to
			// true.
			IsResolutionStrategySetByClient = false;

			return this;
		}

		#region ReadOnly Methods
		/// <summary>
		/// Sets the ReadOnly value.
		/// </summary>
		/// <param name="value">True is read-only, false is read-write.</param>
		/// <remarks>Cannot be unset by BuildResult methods so can call SetReadOnly multiple time without any worry.</remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetReadOnly(bool value)
		{
			_readOnlyBuilder.SetReadOnly(value);
			return this;
		}

		/// <summary>
		/// Sets the ReadOnly delegate to allow external accessor for the ReadOnly value in a read-only fashion. If used, the value will be read-only forced using the provided getter.
		/// </summary>
		/// <param name="readOnlyGetter">The delegated getter.</param>
		/// <remarks>Cannot be unset by BuildResult methods so can call SetReadOnly multiple time without any worry.</remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetReadOnly(Func<bool> readOnlyGetter)
		{
			_readOnlyBuilder.SetReadOnly(readOnlyGetter);
			return this;
		}

		/// <summary>
		/// Sets the ReadOnly delegates to allow external full accessor for the ReadOnly value.
		/// </summary>
		/// <param name="readOnlyGetter">The delegated getter.</param>
		/// <param name="readOnlySetter">The delegated setter.</param>
		/// <remarks>Cannot be unset by BuildResult methods so can call SetReadOnly multiple time without any worry.</remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetReadOnly(Func<bool> readOnlyGetter, Action<bool> readOnlySetter)
		{
			_readOnlyBuilder.SetReadOnly(readOnlyGetter, readOnlySetter);
			return this;
		}

		/// <summary>
		/// Sets the ReadOnly delegates accessor to allow external full accessor for the ReadOnly value.
		/// </summary>
		/// <param name="readOnlyAccessor">The delegated getter/setter.</param>
		/// <remarks>Cannot be unset by BuildResult methods so can call SetReadOnly multiple time without any worry.</remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetReadOnly(IValueAccessor<bool> readOnlyAccessor)
		{
			_readOnlyBuilder.SetReadOnly(readOnlyAccessor);
			return this;
		}
		#endregion //ReadOnly methods

		#region Base values methods

		/// <summary>
		/// Sets the value
		/// </summary>
		/// <param name="value">The value to be used as base value.</param>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetValue(T value)
		{
			_baseValueBuilder.SetValue(value);
			return this;
		}

		/// <summary>
		/// Sets the callback of the value
		/// </summary>
		/// <param name="callback">The callback invoked on value change.</param>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetCallback(Action<T, T> callback)
		{
			_baseValueBuilder.SetCallback(callback);
			return this;
		}

		/// <summary>
		/// Sets a custom callback to determine if the value changed (true if the value is equal to the current value)
		/// </summary>
		/// <param name="valueComparer">The comparer.</param>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetValueComparer(IEqualityComparer<T> valueComparer)
		{
			_valueComparer = valueComparer;
			return this;
		}

		/// <summary>
		/// Sets the delegated getter for the value.
		/// </summary>
		/// <param name="valueGetter">The getter method.</param>
		/// <remarks>Value will be considered read-only. If read-write forced and setter is not set an exception will be thrown.</remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetValue(Func<T> valueGetter)
		{
			return SetValue(valueGetter, true);
		}

		/// <summary>
		/// Sets the delegated value getter and force built value to be read-only or not with the provided flag.
		/// </summary>
		/// <param name="valueGetter">The getter method.</param>
		/// <param name="forceReadOnly">If true (as SetValue(valueGetter) passes) value will be read-only. If false, the read-only setting is kept, and an exception will be thrown at build if it is read-write, as no setter is set.</param>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetValue(Func<T> valueGetter, bool forceReadOnly)
		{
			_baseValueBuilder.SetValue(valueGetter);

			// Only true forces read-only; false leaves the read-only setting unchanged, and
			// BuildResult later rejects a getter-only value unless it is read-only.
			if (forceReadOnly)
			{
				SetReadOnly(true);
			}
			return this;
		}

		/// <summary>
		/// Sets the delegated getter and setter for the value.
		/// </summary>
		/// <param name="valueGetter">The getter method.</param>
		/// <param name="valueSetter">The setter method.</param>
		/// <remarks>Forces value to be read-write.</remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetValue(Func<T> valueGetter, Action<T> valueSetter)
		{
			_baseValueBuilder.SetValue(valueGetter, valueSetter);
			return this;
		}

		/// <summary>
		/// Sets an accessor that provides external getter and setter for the value.
		/// </summary>
		/// <param name="valueAccessor">The accessor.</param>
		/// <remarks>Forces value to be read-write.</remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetValue(IValueAccessor<T> valueAccessor)
		{
			_baseValueBuilder.SetValue(valueAccessor);
			return this;
		}
		#endregion //Base values methods

		#region UnitType methods

		/// <summary>
		/// Sets the unit type. 
		/// </summary>
		/// <param name="unitType">The unit type.</param>
		/// <remarks>Some extra pattern validation are done on some units to ensure basic usage is done through UnitFactory.</remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetUnitType(UnitType unitType)
		{
			_unitTypeBuilder.SetUnitType(unitType);
			return this;
		}
		#endregion //UnitType methods

		#region Boundaries methods
		/// <summary>
		/// Sets the maximum boundary.
		/// </summary>
		/// <param name="maximum">The maximum.</param>
		/// <remarks>Minimum is unlimited. Trying to set a value lower than the maximum would result to a chained clipping event.</remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetMaximumBoundary(T maximum)
		{
			// Reaching the limit from one side means the opposite side is unlimited; BuildResult
			// later makes writes to that side throw.
			return SetBoundaryStrategy(new MaximumBoundary<T>(maximum));
		}

		/// <summary>
		/// Sets the minimum boundary.
		/// </summary>
		/// <param name="minimum">The minimum.</param>
		/// <remarks>Maximum is unlimited. Trying to set a value bigger than the maximum would result to a chained clipping event.</remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetMinimumBoundary(T minimum)
		{
			return SetBoundaryStrategy(new MinimumBoundary<T>(minimum));
		}

		/// <summary>
		/// Sets both boundaries.
		/// </summary>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetFullBoundary(T minimum, T maximum)
		{
			return SetBoundaryStrategy(new FullBoundary<T>(minimum, maximum));
		}

		/// <summary>
		/// Sets the delegated getters for both boundaries. 
		/// </summary>
		/// <param name="minimumGetter">The method to get the minimum value.</param>
		/// <param name="maximumGetter">The method to get the maximum value.</param>
		/// <remarks>
		/// This construction will create a read-only BoundedValue.
		/// </remarks>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetDelegatedBoundary(Func<T> minimumGetter, Func<T> maximumGetter)
		{
			return SetBoundaryStrategy(new FullBoundaryDelegated<T>(minimumGetter, maximumGetter));
		}

		/// <summary>
		/// Sets unlimited boundaries. Basically, it just cancel any previous boundary setting.
		/// </summary>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetUnlimitedBoundary()
		{
			return SetBoundaryStrategy(new UnlimitedBoundary<T>());
		}

		/// <summary>
		/// Sets a boundary strategy.
		/// </summary>
		/// <param name="boundaryStrategy">The strategy instance.</param>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetBoundaryStrategy(Boundary<T> boundaryStrategy)
		{
			// Checked first so a null never replaces the current boundary or its flags.
			if (null == boundaryStrategy)
				throw new ArgumentNullException("boundaryStrategy");

			_boundary = boundaryStrategy;
			// Recomputed on every replacement so the flags always match the current strategy type.
			IsBoundariesUnlimited = _boundary is UnlimitedBoundary<T>;
			IsMinimumUnlimited = IsBoundariesUnlimited || _boundary is MaximumBoundary<T>;
			IsMaximumUnlimited = IsBoundariesUnlimited || _boundary is MinimumBoundary<T>;
			IsBoundaryDelegated = _boundary is FullBoundaryDelegated<T>;
			return this;
		}
		#endregion //Boundaries methods

		#region Resolution methods

		/// <summary>
		/// Sets a fixed resolution.
		/// </summary>
		/// <param name="resolution">The resolution.</param>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetFixedResolution(T resolution)
		{
			// Everything routes through SetResolutionStrategy, marking the resolution as
			// client-chosen so BuildResult keeps it.
			return SetResolutionStrategy(ResolutionFactory<T>.Create(resolution));
		}

		/// <summary>
		/// Sets the delegated getter and setter to set/get the value for the resolution. 
		/// </summary>
		/// <param name="getter">The getter.</param>
		/// <param name="setter">The setter.</param>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetDelegatedResolution(Func<T> getter, Action<T> setter = null)
		{
			return SetResolutionStrategy(new FixedResolutionDelegated<T>(getter, setter));
		}

		/// <summary>
		/// Sets unlimited resolution. Basically, it just cancel any previous resolution setting.
		/// </summary>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetUnlimitedResolution()
		{
			return SetResolutionStrategy(new UnlimitedResolution<T>());
		}

		/// <summary>
		/// Sets a resolution strategy.
		/// </summary>
		/// <param name="resolutionStrategy">The strategy instance.</param>
		/// <returns>The BoundedValueBuilder instance to allow chain setting.</returns>
		public BoundedValueBuilder<T> SetResolutionStrategy(Resolution<T> resolutionStrategy)
		{
			// The null check inside runs before the flag is set, so a rejected argument leaves the
			// flag unchanged.
			InternalSetResolutionStrategy(resolutionStrategy);
			IsResolutionStrategySetByClient = true;
			return this;
		}
		#endregion //Resolution methods;

		#region LogUselessSetValues methods
		/// <summary>
		/// Defines if the result can log when a SetValue is invoked but the current value already reached the target. This can be helpful on manual tests.
		/// </summary>
		/// <param name="active">If true, logs the useless Set methods calls.</param>
		public void SetLogUselessValueActive(bool active)
		{
			_logUselessSetValues = active;
		}
		#endregion //LogUselessSetValues methods

		#region Build methods

		/// <summary>
		/// Builds a new instance of the asked BoundedValue&lt;T&gt;
		/// </summary>
		/// <returns>A BoundedValue&lt;T&gt;</returns>
		public BoundedValue<T> BuildResult()
		{
			var debugInformation = _diagnosticBuilder.Build(null);

			return BuildResult(debugInformation);
		}

		/// <summary>
		/// Builds a new instance of the asked BoundedValue&lt;T&gt; with a specific instance debug name.
		/// </summary>
		/// <returns>A BoundedValue&lt;T&gt;</returns>
		public BoundedValue<T> BuildResult(string debugName)
		{
			var debugInformation = _diagnosticBuilder.Build(debugName);

			return BuildResult(debugInformation);
		}

		/// <summary>
		/// Builds a new instance of the asked BoundedValue&lt;T&gt; with a specific instance id.
		/// </summary>
		/// <returns>A BoundedValue&lt;T&gt;</returns>
		public BoundedValue<T> BuildResult(int uniqueId)
		{
			return BuildResult(uniqueId, null);
		}

		/// <summary>
		/// Builds a new instance of the asked BoundedValue&lt;T&gt; with a specific instance id.
		/// </summary>
		/// <returns>A BoundedValue&lt;T&gt;</returns>
		public BoundedValue<T> BuildResult(int uniqueId, string debugName)
		{
			var debugInformation = _diagnosticBuilder.Build(uniqueId, debugName);

			return BuildResult(debugInformation);
		}

		/// <summary>
		/// Building mutates shared state (a default resolution and throw flags on the strategy
		/// objects), so later builds from this builder pass the same instances to new values.
		/// </summary>
		public BoundedValue<T> BuildResult(DebugInformation debugInformation)
		{
			// The IComparable constraint also admits strings, dates and the like, so the numeric
			// check is done at run time.
			if(!NumericHelper.IsNumeric(typeof(T)))
				throw new SettingsPropertyWrongTypeException("A NON numeric type should not be used with a BoundedValue.");

			// A getter with no setter can back only a read-only value; otherwise writes would have
			// nowhere to go.
			if (_baseValueBuilder.IsValueDelegatedGetterOnly && !_readOnlyBuilder.IsReadOnly)
				throw new NotSupportedException("Delegating version must provide setter for non readonly value. Use \"forceReadOnly\" flag or set the value as readonly.");

			// Resolves the default before LogWarnings so the unlimited-resolution warning reflects
			// what is actually built.
			if (!IsResolutionStrategySetByClient)
			{
				SetDefaultResolutionStrategy(debugInformation);
			}

			LogWarnings(debugInformation);

			// Done after logging and right before construction; the flags stay set on the shared
			// boundary instance.
			ConfigureBoundariesSetTolerance();

			// Makes attempts to assign a step to an unlimited resolution throw in the built value.
			if (_resolution is UnlimitedResolution<T>)
				(_resolution as UnlimitedResolution<T>).ThrowOnSet = true;

			// Checked here as well as inside Log so the creation-details string is not built when
			// nothing will consume it.
			if (_logHandlerBuilder.IsLogEnabled)
				_logHandlerBuilder.Log(BuildCreationDetails(debugInformation));

			IValueAccessor<T> uniquePointer = _baseValueBuilder.BuildAccessor();
			IValueAccessor<bool> readOnlyPointer = _readOnlyBuilder.BuildAccessor();

			UnitType unitTypePointer = _unitTypeBuilder.BuildAccessor();

			// The logging variant is selected with SetLogUselessValueActive.
			if (!_logUselessSetValues)
			{
				return new BoundedValue<T>(_boundary, _resolution, uniquePointer, readOnlyPointer, unitTypePointer, debugInformation, NotificationLock) {LogHandler = LogHandler, ValueComparer = _valueComparer};
			}
			else
			{
				return new LoggingBoundedValue<T>(_boundary, _resolution, uniquePointer, readOnlyPointer, unitTypePointer, debugInformation, NotificationLock) { LogHandler = LogHandler };
			}
		}

		/// <summary>
		/// Makes the built value throw when code tries to set a side that the chosen boundary type
		/// keeps unlimited, or to make a full boundary unlimited.
		/// </summary>
		private void ConfigureBoundariesSetTolerance()
		{
			if (_boundary is MinimumBoundary<T>)
				(_boundary as MinimumBoundary<T>).ThrowOnSetMaximum = true;

			if (_boundary is MaximumBoundary<T>)
				(_boundary as MaximumBoundary<T>).ThrowOnSetMinimum = true;

			if (_boundary is UnlimitedBoundary<T>)
				(_boundary as UnlimitedBoundary<T>).ThrowOnSet = true;

			if (_boundary is FullBoundary<T>)
				(_boundary as FullBoundary<T>).ThrowOnSetUnlimited = true;
		}

		/// <summary>
		/// Fallback order: the type's known minimum step first, then DefaultResolution if it is
		/// greater than zero, otherwise unlimited with a warning.
		/// </summary>
		private void SetDefaultResolutionStrategy(DebugInformation debugInformation)
		{
			T minimum;
			if (ResolutionHelper.TryGetMinimumValid(out minimum))
			{
				// InternalSetResolutionStrategy is used so IsResolutionStrategySetByClient stays
				// false.
				InternalSetResolutionStrategy(new FixedResolution<T>(minimum));
				_logHandlerBuilder.LogWarning("Unset resolution strategy changed for known default valid resolution.", debugInformation, "BuildResult");
			}
			else
			{
				if (IsDefaultResolutionDefined)
				{
					InternalSetResolutionStrategy(new FixedResolution<T>(_defaultResolution));
					_logHandlerBuilder.LogWarning("Unset resolution strategy changed for known default valid resolution.", debugInformation, "BuildResult");
				}
				else
				{
					InternalSetResolutionStrategy(new UnlimitedResolution<T>());
					_logHandlerBuilder.LogWarning("A default resolution should be defined for floating-point bounded value types without resolution strategy set. Unlimited resolution has been set.", debugInformation, "BuildResult");
				}
			}
		}

		/// <summary>
		/// Keeps the resolution flags in step with the strategy without marking it as client-set;
		/// the public setter adds that.
		/// </summary>
		private void InternalSetResolutionStrategy(Resolution<T> resolutionStrategy)
		{
			if (null == resolutionStrategy)
				throw new ArgumentNullException("resolutionStrategy");

			_resolution = resolutionStrategy;
			IsResolutionUnlimited = _resolution is UnlimitedResolution<T>;
			IsResolutionDelegated = _resolution is FixedResolutionDelegated<T>;
		}

		#endregion //Build methods
	}
}
