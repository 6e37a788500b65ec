/*
 * Wraps a business specimen of bar type as presentation properties: radius, diameter and length as
 * unit-aware numeric properties, and scan orientation as a choice property. The constructor builds
 * each property once from the business bar's values and adds it to a disposable composite. Dispose
 * unhooks the business shape event and then clears that composite. UpdateBusinessReference later
 * rebinds the same property objects to another specimen instead of rebuilding them. Shape changes
 * on the business bar are forwarded as the parameterless ConfigurationChanged event.
 */
using System;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Diagnostic;
using Minoza.Model.Tool;

namespace Minoza.Model.Specimen
{
    public sealed class Bar : IBar, IDisposable
	{
		#region Internal events

		/// <summary>
		/// Raised with no arguments whenever the business bar's Shape value changes; within this
		/// class, edits to radius, length or orientation do not raise it.
		/// </summary>
		internal event Action ConfigurationChanged;

		#endregion

		#region Singleton properties

		/// <inheritdoc />
		public INumericProperty<double> Radius => _radius;

		/// <inheritdoc />
		public INumericProperty<double> Length => _length;

		/// <inheritdoc />
		public IChoiceProperty<ScanOrientation> ScanOrientation => _scanOrientation;

		/// <inheritdoc />
		public INumericProperty<double> Diameter => _diameter;

		#endregion

		#region Internal properties

		internal BusinessCore.Specimen.ISpecimen BusinessSpecimen => _businessSpecimen;

		#endregion

		#region Private fields

		private readonly DisposableComposite _disposables = new DisposableComposite();

		private readonly NumericProperty<double> _radius;

		private readonly NumericProperty<double> _diameter;

		private readonly NumericProperty<double> _length;

		private readonly ChoiceProperty<ScanOrientation> _scanOrientation;

		#endregion

		#region Private members

		/// <summary>
		/// Not readonly because UpdateBusinessReference replaces it, and the shape subscription
		/// always follows whichever specimen is stored here.
		/// </summary>
		private BusinessCore.Specimen.ISpecimen _businessSpecimen;

		#endregion			
		
		#region Constructors

		/// <summary>
		/// Rejects a null specimen, a specimen whose PartType is not Bar, and one with no Bar
		/// object, since every property built below reads from specimen.Bar.
		/// </summary>
		public Bar(BusinessCore.Specimen.ISpecimen businessSpecimen)
        {
			if (businessSpecimen == null)
            {
				throw new ArgumentNullException(nameof(businessSpecimen));
            }

			if (businessSpecimen.PartType.Value != PartType.Bar)
            {
				throw new ArgumentException("Invalid specimen type.");
            }

			if (businessSpecimen.Bar == null)
            {
				throw new ArgumentException("Invalid business bar.");
            }

			// Must be assigned before the Initialize calls, which all read _businessSpecimen.Bar.
			_businessSpecimen = businessSpecimen;

			// Radius, diameter and length share this metric step list; only length gets a
			// different inch step list.
			double[] radiusDiameterMetricIncrements = new double[] { 0.01, 0.1, 1, 10 };
			double[] lengthImperialIncrements = new double[] { 0.001, 0.05, 0.5, 1 };
			double[] radiusDiameterImperialIncrements = new double[] { 0.001, 0.01, 0.05, 0.125 };
			InitializeRadius(out _radius, radiusDiameterMetricIncrements, radiusDiameterImperialIncrements);
			InitializeDiameter(out _diameter, radiusDiameterMetricIncrements, radiusDiameterImperialIncrements);
			InitializeLength(out _length, radiusDiameterMetricIncrements, lengthImperialIncrements);
			InitializeScanOrientation(out _scanOrientation);

			// Subscribing last means the shape handler is attached only after all four properties
			// exist.
			RegisterToEvents();
		}

		#endregion

		#region Public methods

		public void Dispose()
        {
			// Unhooks first so the business shape event stops referencing this instance before the
			// properties are released.
			UnregisterFromEvents();
			_disposables.Clear();
        }

		#endregion

		#region Private methods

		private void InitializeLength(out NumericProperty<double> length, double[] metricIncrements, double[] imperialIncrements)
		{
			length = PropertyBuilderPool.Instance
				.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeLength))
				.SetSourceValue(_businessSpecimen.Bar.Length)
				.AddUnitParameters(UnitType.Millimeter, metricIncrements, 1, 2)
				.AddUnitParameters(UnitType.Inch, imperialIncrements, .5, 3)
				.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)                
				.BuildResult(nameof(Length));

			length.UpdateDebugInformation(GetType().FullName, nameof(InitializeLength));
			_disposables.Add(length);
		}

		private void InitializeRadius(out NumericProperty<double> radius, double[] metricIncrements, double[] imperialIncrements)
		{
			radius = PropertyBuilderPool.Instance
				.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeRadius))
				.SetSourceValue(_businessSpecimen.Bar.Radius)
				.AddUnitParameters(UnitType.Millimeter, metricIncrements, 1, 2)
				.AddUnitParameters(UnitType.Inch, imperialIncrements, .05, 3)
				.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
				.BuildResult(nameof(Radius));

			radius.UpdateDebugInformation(GetType().FullName, nameof(InitializeRadius));
			_disposables.Add(radius);
		}

		private void InitializeDiameter(out NumericProperty<double> diameter, double[] metricIncrements, double[] imperialIncrements)
		{
			// Diameter has no business value of its own: it is sourced from the business radius,
			// and this converter's two functions double and halve values between them. The
			// converter receives the distance unit selected at construction time and the unit of
			// the business radius.
			var unitConverter = new CustomUnitConverter<double>(
				Units.Instance.DistanceUnitType.ChoiceValue.Value, 
				_businessSpecimen.Bar.Radius.Unit, 
				value => value * 2,
				value => value / 2);

			diameter = PropertyBuilderPool.Instance
				.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeDiameter))
				.SetSourceValue(_businessSpecimen.Bar.Radius)
				.AddUnitParameters(UnitType.Millimeter, metricIncrements, 1, 2)
				.AddUnitParameters(UnitType.Inch, imperialIncrements, .05, 3)
				.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
				.SetUnitConverter(unitConverter)
				.BuildResult(nameof(Diameter));

			diameter.UpdateDebugInformation(GetType().FullName, nameof(InitializeDiameter));
			_disposables.Add(diameter);
		}

		private void InitializeScanOrientation(out ChoiceProperty<ScanOrientation> scanOrientation)
		{
			scanOrientation = PropertyBuilderPool.Instance
				.GetChoicePropertyBuilderInstance<ScanOrientation>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeScanOrientation))
				.SetSourceValue(_businessSpecimen.Bar.ScanOrientation)
				.BuildResult(nameof(ScanOrientation));

			scanOrientation.UpdateDebugInformation(GetType().FullName, nameof(InitializeScanOrientation));
			_disposables.Add(scanOrientation);
		}

        /// <summary>
        /// Toggles all four properties together; passing false makes each one read-only, and true
        /// makes each one editable.
        /// </summary>
        internal void SetAvailability(bool isAvailable)
        {
			_radius.IsReadOnly = !isAvailable;
			_diameter.IsReadOnly = !isAvailable;
			_length.IsReadOnly = !isAvailable;
			_scanOrientation.IsReadOnly = !isAvailable;
		}

		private void RegisterToEvents()
		{
			_businessSpecimen.Bar.Shape.ValueChanged += OnShapeChanged;
		}

		private void UnregisterFromEvents()
		{
			_businessSpecimen.Bar.Shape.ValueChanged -= OnShapeChanged;
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Rebinds the existing property objects rather than creating new ones, so the objects
		/// returned earlier by Radius, Diameter, Length and ScanOrientation stay the same. The
		/// constructor's checks are not repeated here, so the new specimen must already carry a
		/// Bar.
		/// </summary>
		internal void UpdateBusinessReference(BusinessCore.Specimen.ISpecimen businessSpecimen)
		{
			// Detaching from the old specimen's shape before the swap keeps its shape events from
			// still reaching this instance.
			UnregisterFromEvents();

			_businessSpecimen = businessSpecimen;
			_radius.BoundedValue = businessSpecimen.Bar.Radius;
			// Diameter binds to the radius, as in the constructor, so its converter keeps deriving
			// diameter from that value.
			_diameter.BoundedValue = businessSpecimen.Bar.Radius;
			_length.BoundedValue = businessSpecimen.Bar.Length;
			_scanOrientation.ChoiceValue = businessSpecimen.Bar.ScanOrientation;

			RegisterToEvents();
		}

		#endregion

		#region Event handlers

		private void OnShapeChanged(object sender, EventArgs e)
		{
			ConfigurationChanged?.Invoke();
		}

		#endregion
	}
}
