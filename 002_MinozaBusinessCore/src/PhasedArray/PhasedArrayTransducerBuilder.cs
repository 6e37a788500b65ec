/*
 * Collects the editable settings of a phased-array transducer and builds a PhasedArrayTransducer
 * from them, along with lazily created casing and element geometry. Its settings are observable
 * and bounded values, two axis layout builders and an element collection builder. The constructor
 * takes frequency bounds and an element budget from the connector capabilities, wires the
 * builders' events, and then calls Reset. A change to one axis's element quantity resets the other
 * axis's maximum to budget divided by that quantity and re-clamps the first element number. Axis
 * and element changes copy settings into an optional receiver builder for dual configurations,
 * then raise Changed. Initialize loads an existing transducer into the builders, and BuildResult
 * turns their current state into a new transducer.
 */
namespace Minoza.BusinessCore.PhasedArray
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using BaseUtil.Net.Lock;
	using BaseUtil.Net.Unit;
	using BaseUtil.Net.Value;
	using BaseUtil.Net.Value.Builder;
	using FoundationCLI.Geometry3D;
	using Minoza.BusinessCore.Capabilities;
	using Minoza.Model.Probe;

	public class PhasedArrayTransducerBuilder : IPhasedArrayTransducerBuilder
	{
		/// <summary>
		/// Used unconverted as the third dimension of every element prism in CreateElementGeometry;
		/// the width and height beside it are converted to meters.
		/// </summary>
		private const double ElementThickness = 1.0;
		/// <summary>
		/// Caps the connector's element count in GetMaximumElementQuantity; for example, a
		/// 256-element connector yields 128, or 64 per side when dual.
		/// </summary>
		private const int MaximumElementQuantitySupportedByCalculator = 128;
		/// <summary>
		/// DateTime.MinValue marks a probe with no known programmation date; the constructor and
		/// Reset both apply it.
		/// </summary>
		internal static readonly DateTime UnknownProgrammationDate = DateTime.MinValue;

		/// <summary>
		/// One megahertz expressed in hertz, the unit both frequency values use; it is the starting
		/// value in the constructor and in Reset.
		/// </summary>
		private static readonly double DefaultFrequency = UnitUtils.Convert(
			1,
			UnitType.Megahertz,
			UnitType.Hertz);

		/// <summary>
		/// Connector frequency range; it bounds InspectionFrequency and is checked again in
		/// IsValid.
		/// </summary>
		private readonly double _minimumFrequency;
		private readonly double _maximumFrequency;

		/// <summary>
		/// Backing storage that the getter and setter delegates of _model, _serie and _housing read
		/// and write; Reset assigns these fields directly instead of going through the observable
		/// values.
		/// </summary>
		private string _modelValue = "Unknown";
		private string _serieValue = "Default";
		private string _housingValue = "Default";

		private readonly ObservableValue<string> _model;
		private readonly ObservableValue<string> _serie;
		private readonly ObservableValue<string> _housing;
		private readonly BoundedValue<double> _inspectionFrequency;
		private readonly BoundedValue<double> _probeFrequency;
		private readonly BoundedValue<double> _elevation;
		private readonly BoundedValue<int> _totalElementQuantity;
		private readonly BoundedValue<int> _firstElementNumber;
		private readonly ObservableValue<string> _userDefinedIdentifier;
		private readonly ObservableValue<DateTime> _programmationDate;

		private readonly PhasedArrayElementCollectionBuilder _elementCollectionBuilder;
		private readonly PhasedArrayAxisLayoutBuilder _primaryAxisBuilder;
		private readonly PhasedArrayAxisLayoutBuilder _secondaryAxisBuilder;

		/// <summary>
		/// Optional; when present and the configuration is dual, UpdateReceiverBuilder mirrors axis
		/// and wiring settings into it, and the FirstElementNumber bounds change.
		/// </summary>
		private readonly IPhasedArrayTransducerBuilder _receiverBuilder;

		/// <summary>
		/// Not readonly, because Reset and Initialize replace it.
		/// </summary>
		private ProbeConfigurationType _probeConfigurationType;

		/// <summary>
		/// Element budget for one side; each axis maximum is this budget divided by the other
		/// axis's quantity.
		/// </summary>
		private readonly int _maximumElementQuantity;
		
		/// <summary>
		/// In millimeters, set only through SetScanOffset, and added to every element's y position
		/// after conversion to meters.
		/// </summary>
		private double _scanOffset;

		public IObservableValue<string> Model => _model;

		public IObservableValue<string> Serie => _serie;

		public IObservableValue<string> Housing => _housing;

		public IBoundedValue<double> InspectionFrequency => _inspectionFrequency;

		public IBoundedValue<double> ProbeFrequency => _probeFrequency;

		public IBoundedValue<double> Elevation => _elevation;

		public IObservableValue<string> UserDefinedIdentifier => _userDefinedIdentifier;

		public IObservableValue<System.DateTime> ProgrammationDate => _programmationDate;

		public IPhasedArrayElementCollectionBuilder ElementsBuilder => _elementCollectionBuilder;

		public IBoundedValue<int> TotalElementQuantity => _totalElementQuantity;

		public IBoundedValue<int> FirstElementNumber => _firstElementNumber;

		public IPhasedArrayAxisLayoutBuilder PrimaryAxisBuilder => _primaryAxisBuilder;

		public IPhasedArrayAxisLayoutBuilder SecondaryAxisBuilder => _secondaryAxisBuilder;

		/// <summary>
		/// Read when BuildResult runs, so centroids and axes are fixed by the wedge transform in
		/// place at that moment.
		/// </summary>
		public TransformationMatrix WedgeTransform { get; set; } = new TransformationMatrix();

		/// <summary>
		/// Captured in BuildResult and invoked only when a built shape first needs its transform; a
		/// null delegate or null result falls back to a new TransformationMatrix.
		/// </summary>
		public Func<IObservableValue<TransformationMatrix>> TransformDelegate { get; set; }

		/// <summary>
		/// Raised with a flag that tells whether the geometry changed (elevation, axis or element
		/// changes) or only a non-shape value such as a frequency.
		/// </summary>
		public event ProbeChanged Changed;

		/// <summary>
		/// Creation order matters: the axes come before the element builder because
		/// GetDefaultFirstElementNumber reads their quantities, and FirstElementNumber comes after
		/// the element builder and TotalElementQuantity because its delegates read both.
		/// </summary>
		public PhasedArrayTransducerBuilder(
			ProbeConfigurationType probeConfigurationType,
			PhasedArrayConnectorCapabilities connectorCapabilities,
			IPhasedArrayTransducerBuilder receiverBuilder = null)
		{
			if (connectorCapabilities == null)
			{
				throw new System.ArgumentNullException(nameof(connectorCapabilities));
			}

			_probeConfigurationType = probeConfigurationType;

			// The connector's resolution becomes the fixed step of both frequency values.
			var frequencyResolution = connectorCapabilities.FrequencyCapabilities.Resolution;
			_maximumFrequency = connectorCapabilities.FrequencyCapabilities.Maximum;
			_minimumFrequency = connectorCapabilities.FrequencyCapabilities.Minimum;

			_maximumElementQuantity = GetMaximumElementQuantity(probeConfigurationType, connectorCapabilities);

			_receiverBuilder = receiverBuilder;

			// A single string builder is reused through Reset for Model, Serie, Housing and
			// UserDefinedIdentifier.
			var builder = new ObservableValueBuilder<string>(".ctor");
			_model = builder.Reset()
				.SetValue(() => _modelValue, SetModel)
				.BuildResult(nameof(PhasedArrayTransducerBuilder) + "." + nameof(Model));

			_serie = builder.Reset()
				.SetValue(() => _serieValue, SetSerie)
				.BuildResult(nameof(PhasedArrayTransducerBuilder) + "." + nameof(Serie));

			_housing = builder.Reset()
				.SetValue(() => _housingValue, SetHousing)
				.BuildResult(nameof(PhasedArrayTransducerBuilder) + "." + nameof(Housing));

			_inspectionFrequency = new BoundedValueBuilder<double>(".ctor")
				.SetFullBoundary(_minimumFrequency, _maximumFrequency)
				.SetValue(DefaultFrequency)
				.SetCallback(FrequencyChanged)
				.SetFixedResolution(frequencyResolution)
				.SetUnitType(UnitType.Hertz)
				.BuildResult(nameof(PhasedArrayTransducerBuilder) + "." + nameof(InspectionFrequency));

			// The range always covers at least 100 kHz to 30 MHz, widened by the connector's own
			// range; a 0.5 to 20 MHz connector gives bounds of 0.1 to 30 MHz.
			_probeFrequency = new BoundedValueBuilder<double>(".ctor")
				.SetFullBoundary(Math.Min(100_000, _minimumFrequency), Math.Max(30_000_000, _maximumFrequency))
				.SetValue(DefaultFrequency)
				.SetCallback(FrequencyChanged)
				.SetFixedResolution(frequencyResolution)
				.SetUnitType(UnitType.Hertz)
				.BuildResult(nameof(PhasedArrayTransducerBuilder) + "." + nameof(ProbeFrequency));

			// The lower bound equals DefaultElevationValue and the minimum that IsValid accepts.
			_elevation = new BoundedValueBuilder<double>(".ctor")
				.SetFullBoundary(2e-6, PhasedArrayAxisLayoutBuilder.MaximumLegacyElementPitch)
				.SetValue(DefaultElevationValue())
				.SetCallback(ElevationChanged)
				.SetFixedResolution(1e-6)
				.SetUnitType(UnitType.Millimeter)
				.BuildResult(nameof(PhasedArrayTransducerBuilder) + "." + nameof(Elevation));

			_userDefinedIdentifier = builder.Reset()
				.SetValue("")
				.BuildResult(nameof(PhasedArrayTransducerBuilder) + "." + nameof(UserDefinedIdentifier));

			_programmationDate = new ObservableValueBuilder<DateTime>(".ctor")
				.SetValue(UnknownProgrammationDate)
				.BuildResult(nameof(PhasedArrayTransducerBuilder) + "." + nameof(ProgrammationDate));

			_primaryAxisBuilder = InitializePrimaryAxis();
			_secondaryAxisBuilder = InitializeSecondaryAxis();

			_elementCollectionBuilder = new PhasedArrayElementCollectionBuilder
			{
				FirstElementNumber = GetDefaultFirstElementNumber()
			};
			_elementCollectionBuilder.Changed += OnElementCollectionBuilderChanged;

			// Read-only and computed on demand as the product of the two axis quantities.
			_totalElementQuantity = new BoundedValueBuilder<int>(".ctor")
				.SetValue(GetTotalElementQuantity)
				.SetFixedResolution(1)
				.SetReadOnly(true)
				.BuildResult();

			_firstElementNumber = InitializeFirstElementNumber();

			// Applies the defaults, with the configuration type stored above.
			Reset(_probeConfigurationType);
		}

		/// <summary>
		/// Example: a 64-element connector yields 64 for a single configuration and 32 for a dual
		/// one; integer division drops the remainder of odd counts.
		/// </summary>
		private static int GetMaximumElementQuantity(
			ProbeConfigurationType probeConfigurationType,
			PhasedArrayConnectorCapabilities connectorCapabilities)
		{
			int maximumElementQuantity = Math.Min(
				connectorCapabilities.ElementQuantity,
				MaximumElementQuantitySupportedByCalculator);
			if (probeConfigurationType.IsDual())
			{
				return maximumElementQuantity / 2;
			}

			return maximumElementQuantity;
		}

		/// <summary>
		/// A primary quantity change re-clamps the first element number and resizes the secondary
		/// maximum; a general axis change is forwarded as Changed.
		/// </summary>
		private PhasedArrayAxisLayoutBuilder InitializePrimaryAxis()
		{
			var primaryAxisBuilder = new PhasedArrayAxisLayoutBuilder(
				PhasedArrayAxisLayoutType.Primary,
				_probeConfigurationType,
				_maximumElementQuantity);
			primaryAxisBuilder.ElementQuantityChanged += OnPrimaryAxisElementQuantityChanged;
			primaryAxisBuilder.Changed += OnAxisChanged;
			return primaryAxisBuilder;
		}

		private PhasedArrayAxisLayoutBuilder InitializeSecondaryAxis()
		{
			var secondaryAxisBuilder = new PhasedArrayAxisLayoutBuilder(
				PhasedArrayAxisLayoutType.Secondary,
				_probeConfigurationType,
				_maximumElementQuantity);
			secondaryAxisBuilder.ElementQuantityChanged += OnSecondaryAxisElementQuantityChanged;
			secondaryAxisBuilder.Changed += OnAxisChanged;
			return secondaryAxisBuilder;
		}

		/// <summary>
		/// FirstElementNumber is a view onto the element collection builder's value, and its bounds
		/// are recomputed each time they are queried.
		/// </summary>
		private BoundedValue<int> InitializeFirstElementNumber()
		{
			return new BoundedValueBuilder<int>(nameof(PhasedArrayTransducerBuilder))
				.SetValue(
					() => _elementCollectionBuilder.FirstElementNumber,
					elementNumber => _elementCollectionBuilder.FirstElementNumber = elementNumber)
				.SetDelegatedBoundary(
					() =>
					{
						// Lower bound examples: 1 when single or when a receiver builder exists; a
						// dual builder without a receiver that has 16 elements gets 17, above its
						// own elements.
						if (!_probeConfigurationType.IsDual())
						{
							return 1;
						}

						if (_receiverBuilder != null)
						{
							// Receiver element numbers are determined by transmitter builder's FirstElementNumber + TotalElementQuantity
							return 1;
						}

						// Validate the setting for DUAL probes with more than 32 elements
						return TotalElementQuantity.Value + 1;
					},
					() =>
					{
						// Upper bound examples with budget 64 and 16 elements: single gives 49,
						// dual with receiver gives 128 - 32 + 1 = 97, and dual without receiver
						// gives 113.
						if (!_probeConfigurationType.IsDual())
						{
							return _maximumElementQuantity - TotalElementQuantity.Value + 1;
						}

						if (_receiverBuilder != null)
						{
							return (2 * _maximumElementQuantity) - (2 * TotalElementQuantity.Value) + 1;
						}

						// Least significant group in group of 32 needs an element in the group of 32
						return (2 * _maximumElementQuantity) - TotalElementQuantity.Value + 1;
					})
				.SetFixedResolution(1)
				.BuildResult(nameof(FirstElementNumber));
		}

		/// <summary>
		/// For dual without a receiver, the total is rounded up to a multiple of 32 and one is
		/// added: 16 gives 33, 32 gives 33, and 33 gives 65.
		/// </summary>
		private int GetDefaultFirstElementNumber()
		{
			if (!_probeConfigurationType.IsDual() || _receiverBuilder != null)
			{
				return 1;
			}

			// Validate the setting for DUAL probes with more than 32 elements
			var totalElementQuantity = _primaryAxisBuilder.ElementQuantity.Value
				* _secondaryAxisBuilder.ElementQuantity.Value;
			return 32 * ((totalElementQuantity - 1) / 32) + 32 + 1;
		}

		/// <summary>
		/// For example, 16 primary by 1 secondary gives 16.
		/// </summary>
		private int GetTotalElementQuantity()
		{
			return _primaryAxisBuilder.ElementQuantity.Value * _secondaryAxisBuilder.ElementQuantity.Value;
		}

		/// <summary>
		/// The axes are built first because the element collection build places elements using
		/// them; element shapes are attached before the transducer exists, and casing contours
		/// afterwards.
		/// </summary>
		public PhasedArrayTransducer BuildResult()
		{
			var primaryAxis = _primaryAxisBuilder.BuildResult();
			var secondaryAxis = _secondaryAxisBuilder.BuildResult();
			var elements = _elementCollectionBuilder.BuildResult(primaryAxis, secondaryAxis);

			var transformDelegate = TransformDelegate;
			var transform = new Lazy<IObservableValue<TransformationMatrix>>(
				() => transformDelegate?.Invoke()
					?? new ObservableValueBuilder<TransformationMatrix>(nameof(BuildResult))
						.SetValue(new TransformationMatrix())
						.BuildResult());
			CreateElementGeometry(elements, transform);

			var transducer = new PhasedArrayTransducer
			{
				Model = _model.Value,
				Serie = _serie.Value,
				Housing = _housing.Value,
				InspectionFrequency = _inspectionFrequency.Value,
				ProbeFrequency = _probeFrequency.Value,
				Elevation = _elevation.Value,
				UserDefinedIdentifier = UserDefinedIdentifier.Value,
				ProgrammationDate = ProgrammationDate.Value,
				PrimaryAxis = primaryAxis,
				SecondaryAxis = secondaryAxis,
				Elements = elements,
				ProbeConfigurationType = _probeConfigurationType
			};

			CreateGeometryAndContours(transducer, transform);
			return transducer;
		}

		/// <summary>
		/// Loads an existing transducer into every builder; the validate parameter does not affect
		/// what happens here.
		/// </summary>
		public void Initialize(
			IPhasedArrayTransducer transducer,
			bool validate = true,
			bool isEditable = false)
		{
			if (transducer == null)
			{
				throw new ArgumentNullException(nameof(transducer));
			}

			SetModel(transducer.Model);
			SetSerie(transducer.Serie);
			SetHousing(transducer.Housing);
			_inspectionFrequency.Value = transducer.InspectionFrequency;
			_probeFrequency.Value = transducer.ProbeFrequency;
			_elevation.Value = transducer.Elevation;
			_userDefinedIdentifier.SetValue(transducer.UserDefinedIdentifier);
			_programmationDate.SetValue(transducer.ProgrammationDate);

			// Axes are reset and their maxima recomputed before loading, so the incoming
			// quantities are judged against the full budget rather than against the previous
			// layout.
			_primaryAxisBuilder.Reset();
			_secondaryAxisBuilder.Reset();
			UpdatePrimaryMaximumElementQuantity();
			UpdateSecondaryMaximumElementQuantity();
			_primaryAxisBuilder.Initialize(transducer.PrimaryAxis, isEditable);
			// With no secondary axis, the secondary builder keeps its reset state.
			if (transducer.SecondaryAxis != null)
			{
				_secondaryAxisBuilder.Initialize(transducer.SecondaryAxis, isEditable);
			}

			// Once both axes hold their loaded quantities, the first element number is clamped
			// again and both maxima are recomputed from the final layout.
			AdjustFirstElementNumber();
			UpdatePrimaryMaximumElementQuantity();
			UpdateSecondaryMaximumElementQuantity();

			var dualLinearElementPattern = GetDualLinearElementPattern(transducer);
			_elementCollectionBuilder.InitializeFromElements(transducer.Elements, dualLinearElementPattern);

			// Assigned last, so any bounds or receiver mirroring evaluated during the steps above
			// still use the previous configuration type.
			_probeConfigurationType = transducer.ProbeConfigurationType;
		}

		/// <summary>
		/// Odd is returned only when there is exactly one secondary element, at least two elements,
		/// and the two lowest numbers differ by exactly 2; numbers 2, 4 and 6 give Odd, and 1, 2
		/// and 3 give Even.
		/// </summary>
		private static DualLinearElementPattern GetDualLinearElementPattern(IPhasedArrayTransducer transducer)
		{
			if (transducer.SecondaryAxis == null)
			{
				return DualLinearElementPattern.Even;
			}

			if (transducer.SecondaryAxis.ElementQuantity != 1)
			{
				return DualLinearElementPattern.Even;
			}

			if (transducer.Elements.Count < 2)
			{
				return DualLinearElementPattern.Even;
			}

			var orderedElements = transducer.Elements
				.OrderBy(e => e.Number)
				.ToList();
			if (orderedElements[1].Number == orderedElements[0].Number + 2)
			{
				return DualLinearElementPattern.Odd;
			}

			return DualLinearElementPattern.Even;
		}

		/// <summary>
		/// Through the interface, the builder resets to the default SingleLinearArray
		/// configuration.
		/// </summary>
		void IPhasedArrayTransducerBuilder.Reset()
		{
			Reset();
		}

		/// <summary>
		/// Restores every setting to its default and resets all builders.
		/// </summary>
		public void Reset(
			ProbeConfigurationType probeConfigurationType = ProbeConfigurationType.SingleLinearArray)
		{
			_modelValue = "Unknown";
			_serieValue = "Default";
			_housingValue = "Default";
			_probeFrequency.Value = DefaultFrequency;
			_inspectionFrequency.Value = DefaultFrequency;
			_elevation.Value = DefaultElevationValue();
			_userDefinedIdentifier.SetValue("");
			_programmationDate.SetValue(UnknownProgrammationDate);
			_elementCollectionBuilder.Reset();
			_primaryAxisBuilder.Reset();
			_secondaryAxisBuilder.Reset();
			// Recomputed after the axis resets so the primary maximum reflects the reset secondary
			// quantity before the primary is raised to the full budget.
			UpdatePrimaryMaximumElementQuantity();
			UpdateSecondaryMaximumElementQuantity();

			// Start with a linear probe of maximum Element count. The user will need
			// to change the setup to add a secondary element, or to decrease the
			// primary Element count.
			_primaryAxisBuilder.ElementQuantity.Value = _maximumElementQuantity;

			// Assigned after the primary quantity is set, so the change callbacks fired by that
			// assignment still see the previous configuration type; the first element number is
			// then adjusted again to the bounds of the new one.
			_probeConfigurationType = probeConfigurationType;
			AdjustFirstElementNumber();
		}

		/// <summary>
		/// Same value as the Elevation lower bound.
		/// </summary>
		public static double DefaultElevationValue()
		{
			return 2e-6;
		}

		/// <summary>
		/// Checks the text fields, the inspection frequency against the connector range, the
		/// minimum elevation, both axes and the element count implied by their product.
		/// </summary>
		public bool IsValid(IPhasedArrayTransducer transducer)
		{
			return transducer != null
				&& !string.IsNullOrWhiteSpace(transducer.Serie)
				&& !string.IsNullOrWhiteSpace(transducer.Model)
				&& !string.IsNullOrWhiteSpace(transducer.Housing)
				&& transducer.InspectionFrequency >= _minimumFrequency
				&& transducer.InspectionFrequency <= _maximumFrequency
				&& transducer.Elevation >= 2e-6
				&& transducer.Elevation <= double.MaxValue
				&& PhasedArrayAxisLayoutBuilder.IsValid(transducer.PrimaryAxis, PhasedArrayAxisLayoutType.Primary)
				&& PhasedArrayAxisLayoutBuilder.IsValid(transducer.SecondaryAxis, PhasedArrayAxisLayoutType.Secondary)
				&& PhasedArrayElementCollectionBuilder.IsValid(transducer.Elements, transducer.PrimaryAxis.ElementQuantity * transducer.SecondaryAxis.ElementQuantity);
		}

		/// <summary>
		/// Returns the trimmed text after the last hyphen: "ABC-12" gives "12", "ABC" or blank
		/// gives "Default", and "ABC-" gives an empty string.
		/// </summary>
		public static string GetSerieFromModel(string model)
		{
			if (!string.IsNullOrWhiteSpace(model))
			{
				int indexOfSeparator = model.LastIndexOf('-');
				if (indexOfSeparator >= 0)
				{
					return model.Substring(indexOfSeparator + 1).Trim();
				}
			}

			return "Default";
		}

		public void SetScanOffset(double scanOffset)
		{
			_scanOffset = scanOffset;
		}

		private void SetModel(string value)
		{
			_modelValue = value;
		}

		private void SetSerie(string value)
		{
			_serieValue = value;
		}

		/// <summary>
		/// A blank housing becomes "Default", while model and serie are stored as given.
		/// </summary>
		private void SetHousing(string value)
		{
			_housingValue = String.IsNullOrWhiteSpace(value) ? "Default" : value;
		}

		/// <summary>
		/// Example: budget 64 and a primary quantity of 16 limit the secondary axis to 4.
		/// </summary>
		private void OnPrimaryAxisElementQuantityChanged()
		{
			AdjustFirstElementNumber();
			UpdateSecondaryMaximumElementQuantity();
		}

		private void OnSecondaryAxisElementQuantityChanged()
		{
			AdjustFirstElementNumber();
			UpdatePrimaryMaximumElementQuantity();
		}

		private void AdjustFirstElementNumber()
		{
			_firstElementNumber.ForceAdjust();
		}

		/// <summary>
		/// Integer division: with a budget of 64 and 5 primary elements, the secondary maximum is
		/// 12.
		/// </summary>
		private void UpdateSecondaryMaximumElementQuantity()
		{
			_secondaryAxisBuilder.MaximumElementQuantity = _maximumElementQuantity / _primaryAxisBuilder.ElementQuantity.Value;
		}

		private void UpdatePrimaryMaximumElementQuantity()
		{
			_primaryAxisBuilder.MaximumElementQuantity = _maximumElementQuantity / _secondaryAxisBuilder.ElementQuantity.Value;
		}

		/// <summary>
		/// Mirrors into the receiver before notifying, so listeners see both builders in step.
		/// </summary>
		private void OnAxisChanged(bool shapeChanged)
		{
			UpdateReceiverBuilder();
			RaiseChanged(shapeChanged);
		}

		/// <summary>
		/// Does nothing for single configurations or without a receiver; otherwise it copies
		/// quantity, element length and reference point for both axes, plus the wiring axis.
		/// </summary>
		private void UpdateReceiverBuilder()
		{
			if (!_probeConfigurationType.IsDual() || _receiverBuilder == null)
			{
				return;
			}

			_receiverBuilder.PrimaryAxisBuilder.ElementQuantity.Value = PrimaryAxisBuilder.ElementQuantity.Value;
			_receiverBuilder.PrimaryAxisBuilder.ElementLength.Value = PrimaryAxisBuilder.ElementLength.Value;
			_receiverBuilder.PrimaryAxisBuilder.ReferencePoint.Value = PrimaryAxisBuilder.ReferencePoint.Value;
			_receiverBuilder.SecondaryAxisBuilder.ElementQuantity.Value = SecondaryAxisBuilder.ElementQuantity.Value;
			_receiverBuilder.SecondaryAxisBuilder.ElementLength.Value = SecondaryAxisBuilder.ElementLength.Value;
			_receiverBuilder.SecondaryAxisBuilder.ReferencePoint.Value = SecondaryAxisBuilder.ReferencePoint.Value;
			_receiverBuilder.ElementsBuilder.WiringAxis.Value = ElementsBuilder.WiringAxis.Value;
		}

		/// <summary>
		/// Each casing side is the larger of the configured casing length and the element span, and
		/// the height is the larger of the two sides.
		/// </summary>
		private void CreateGeometryAndContours(Transducer transducer, Lazy<IObservableValue<TransformationMatrix>> transform)
		{
			double totalPrimaryElementLength = GetTotalLength(_primaryAxisBuilder);
			double totalSecondaryElementLength = GetTotalLength(_secondaryAxisBuilder);
			double elementLength = UnitUtils.Convert(_primaryAxisBuilder.ElementLength.Value, _primaryAxisBuilder.ElementLength.Unit, UnitType.Meter);
			double elevation = UnitUtils.Convert(Elevation.Value, Elevation.Unit, UnitType.Meter);

			var casingX = Math.Max(
				UnitUtils.Convert(_primaryAxisBuilder.CasingLength.Value, _primaryAxisBuilder.CasingLength.Unit, UnitType.Meter),
				totalPrimaryElementLength);
			var casingY = Math.Max(
				UnitUtils.Convert(_secondaryAxisBuilder.CasingLength.Value, _secondaryAxisBuilder.CasingLength.Unit, UnitType.Meter),
				totalSecondaryElementLength);
			var casingZ = Math.Max(casingX, casingY);
			// The centroid is centered between the first and last element centers: 16 elements of
			// 0.5 mm with a 0.1 mm gap span 9.5 mm, so x is 0.5 × (9.5 − 0.5) = 4.5 mm, midway
			// between 0 and 9.0 mm.
			var centroid = new Point(
				0.5 * (totalPrimaryElementLength - elementLength),
				0.5 * (totalSecondaryElementLength - elevation),
				0.5 * casingZ).Transform(WedgeTransform);
			var axisX = new Vector(1, 0, 0).Transform(WedgeTransform);
			var axisY = new Vector(0, 1, 0).Transform(WedgeTransform);
			var axisZ = new Vector(0, 0, 1).Transform(WedgeTransform);

			// The centroid and axes are fixed now; only building the solid and contours is
			// deferred until first access.
			var shape = new Lazy<ISolid>(
				() => new RectangularPrism(centroid, axisX, axisY, axisZ, casingX, casingY, casingZ));
			transducer.Shape = new TransformableSolidDelegated(
				() => shape.Value,
				() => transform.Value, null);

			var topContour = new Lazy<IContour>(
				() => GeometryUtils.CreateRectangularContour(centroid, axisZ, axisY, casingX, casingY));
			transducer.TopContour = new TransformableContourDelegated(
				() => topContour.Value,
				() => transform.Value, null);

			var sideContour = new Lazy<IContour>(
				() => GeometryUtils.CreateRectangularContour(centroid, axisX, axisZ, casingX, casingZ));
			transducer.SideContour = new TransformableContourDelegated(
				() => sideContour.Value,
				() => transform.Value, null);

			var endContour = new Lazy<IContour>(
				() => GeometryUtils.CreateRectangularContour(centroid, axisY, axisZ, casingY, casingZ));
			transducer.EndContour = new TransformableContourDelegated(
				() => endContour.Value,
				() => transform.Value, null);
		}

		/// <summary>
		/// Element solids are skipped for a default probe with an "Unknown" model and no user
		/// identifier, so those elements get no shape here.
		/// </summary>
		private void CreateElementGeometry(List<PhasedArrayElement> elements, Lazy<IObservableValue<TransformationMatrix>> transform)
		{
			if (_modelValue == "Unknown"
				&& string.IsNullOrEmpty(_userDefinedIdentifier.Value))
			{
				// This is a probe created by default, without specifying
				// a model number or from an external source.
				return;
			}

			bool twoDimensionalElements = this._probeConfigurationType == ProbeConfigurationType.DualMatrixArray
				|| this._probeConfigurationType == ProbeConfigurationType.SingleMatrixArray;
			double elementWidth = UnitUtils.Convert(_primaryAxisBuilder.ElementLength.Value, _primaryAxisBuilder.ElementLength.Unit, UnitType.Meter);
			// Matrix configurations use the secondary element length as height; all other
			// configurations use the elevation.
			double elementHeight = twoDimensionalElements
				? UnitUtils.Convert(
					_secondaryAxisBuilder.ElementLength.Value,
					_secondaryAxisBuilder.ElementLength.Unit,
					UnitType.Meter)
				: UnitUtils.Convert(Elevation.Value, Elevation.Unit, UnitType.Meter);
			double primaryElementPitch = elementWidth + UnitUtils.Convert(_primaryAxisBuilder.ElementGap.Value, _primaryAxisBuilder.ElementGap.Unit, UnitType.Meter);
			double secondaryElementPitch = elementHeight + UnitUtils.Convert(_secondaryAxisBuilder.ElementGap.Value, _secondaryAxisBuilder.ElementGap.Unit, UnitType.Meter);

			var axisX = new Vector(1, 0, 0).Transform(WedgeTransform);
			var axisY = new Vector(0, 1, 0).Transform(WedgeTransform);
			var axisZ = new Vector(0, 0, 1).Transform(WedgeTransform);
			double offsetY = UnitUtils.Convert(_scanOffset, UnitType.Millimeter, UnitType.Meter);
			foreach (var element in elements)
			{
				// Position is index × pitch; with a 0.5 mm width and 0.1 mm gap, primary index 3
				// sits at x = 1.8 mm.
				var x = element.PrimaryIndex * primaryElementPitch;
				var y = element.SecondaryIndex * secondaryElementPitch + offsetY;
				var centroid = new Point(x, y, 0).Transform(WedgeTransform);

				var solid = new Lazy<ISolid>(
					() => new RectangularPrism(centroid, axisX, axisY, axisZ, elementWidth, elementHeight, ElementThickness));
				element.Shape = new TransformableSolidDelegated(
					() => solid.Value,
					() => transform.Value, null);
			}
		}

		/// <summary>
		/// n element lengths plus n − 1 gaps, in meters: 16 × 0.5 + 15 × 0.1 = 9.5 mm.
		/// </summary>
		private static double GetTotalLength(IPhasedArrayAxisLayoutBuilder builder)
		{
			return UnitUtils.Convert(builder.ElementLength.Value, builder.ElementLength.Unit, UnitType.Meter) * builder.ElementQuantity.Value
				+ UnitUtils.Convert(builder.ElementGap.Value, builder.ElementGap.Unit, UnitType.Meter) * (builder.ElementQuantity.Value - 1);
		}

		/// <summary>
		/// Frequency changes leave the geometry untouched, so listeners are told the shape did not
		/// change.
		/// </summary>
		private void FrequencyChanged(double value, double previousValue)
		{
			RaiseChanged(shapeChanged: false);
		}

		private void ElevationChanged(double value, double previousValue)
		{
			RaiseChanged(shapeChanged: true);
		}

		/// <summary>
		/// Mirrors element wiring into the receiver before passing the change on.
		/// </summary>
		private void OnElementCollectionBuilderChanged(bool shapeChanged)
		{
			UpdateReceiverBuilder();
			RaiseChanged(shapeChanged);
		}

		/// <summary>
		/// With no subscribers, raising the event does nothing.
		/// </summary>
		private void RaiseChanged(bool shapeChanged)
		{
			Changed?.Invoke(shapeChanged);
		}
	}
}
