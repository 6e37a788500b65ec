/*
 * Presents a single-element transducer builder as editable presentation properties. Each
 * property's getter, setter and bounds are lambdas that read or write the matching builder value
 * when called, so the builder holds all of the data and the properties hold none. Diameter and the
 * two side lengths use unit parameters chosen from the unit system, while the frequencies use
 * fixed megahertz parameters. An editable instance rebuilds ProbeSolids from the builder result
 * and raises Changed each time the builder reports a change. UpdateUnitSystem later swaps the unit
 * parameters of the three length properties only.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Conventional;
using Minoza.Model.Display;
using Minoza.Model.Tool;
using System;

namespace Minoza.Model.Probe.Conventional.Transducer
{
  /// <summary>
  /// Represents a single element contact transducer.
  /// </summary>
  /// <seealso cref="ISingleElementTransducer"/>
  public class SingleElementTransducer : ISingleElementTransducer
  {
    #region Construction, Initialization, and Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="SingleElementTransducer"/> class.
    /// </summary>
    /// <param name="conventionalTransducerBuilder">The conventional probe builder.</param>
    /// <param name="isReadOnly">Whether this transducer is read only.</param>
    /// <param name="unitSystem">The unit system.</param>
    public SingleElementTransducer(IConventionalTransducerBuilder conventionalTransducerBuilder, bool isReadOnly, UnitSystem unitSystem)
    {
      // This must be assigned before OnBuilderChanged runs below, because that call builds from
      // the builder; the property lambdas only read the field later, when they are invoked.
      _conventionalTransducerBuilder = conventionalTransducerBuilder;
      // The property initializers receive the IsReadOnly method as a delegate, so this flag is
      // read each time a property asks, not copied when the property is created.
      _isReadOnly = isReadOnly;

      // One UnitParameters object is passed to diameter and to both side lengths, so all three
      // start in the same unit.
      var unitParameters = GetUnitParameters(unitSystem);
      _diameter = InitializeDiameter(unitParameters);
      _elementGeometry = InitializeElementGeometry();
      _inspectionFrequency = InitializeFrequency();
      _probeFrequency = InitializeProbeFrequency();
      _serialNumber = InitializeSerialNumber();
      // SideOneLength is backed by the builder's ElementWidth value and bounds.
      _sideOneLength = InitializeSizeOneLength(unitParameters);
      // SideTwoLength is backed by the builder's ElementLength value and bounds.
      _sideTwoLength = InitializeSizeTwoLength(unitParameters);

      // A read-only instance skips both the initial build and the subscription, so its ProbeSolids
      // stays null and its Changed event is never raised.
      if (!isReadOnly)
      {
        // Force an initial update
        OnBuilderChanged(true);
        // Subscribing after the forced update means the first build happens here, synchronously.
        // No handler can be attached yet, so that first Changed invocation has no listeners.
        _conventionalTransducerBuilder.Changed += OnBuilderChanged;
      }
    }
    #endregion

    #region Public behavior
    #region ISingleElementTransducer

    /// <summary>
    /// Gets the diameter.
    /// </summary>
    public INumericProperty<double> Diameter => _diameter;

    /// <summary>
    /// Gets the geometric shape.
    /// </summary>
    public IChoiceProperty<GeometryType> ElementGeometry => _elementGeometry;

    /// <summary>
    /// Gets the inspection frequency.
    /// </summary>
    public INumericProperty<double> InspectionFrequency => _inspectionFrequency;

    /// <summary>
    /// Gets the probe frequency.
    /// </summary>
    public INumericProperty<double> ProbeFrequency => _probeFrequency;

    /// <summary>
    /// Gets the serial number.
    /// </summary>
    public IValueProperty<string> SerialNumber => _serialNumber;

    /// <summary>
    /// Gets the size one.
    /// </summary>
    public INumericProperty<double> SideOneLength => _sideOneLength;

    /// <summary>
    /// Gets the size two.
    /// </summary>
    public INumericProperty<double> SideTwoLength => _sideTwoLength;

    /// <summary>
    /// Gets the one element of the transducer: enabled, number 0, at index 0 on both axes.
    /// </summary>
    public ITransducerElement Element { get; } =
      new PhasedArray.Transducer.TransducerElement(new Minoza.BusinessCore.PhasedArray.PhasedArrayElement(true, 0, 0, 0));

    #endregion

    #region IProbe

    /// <summary>
    /// Gets the probe solids.
    /// </summary>
    public IProbeSolids ProbeSolids { get; private set; }

    /// <summary>
    /// Occurs when changed.
    /// </summary>
    public event ProbeChanged Changed;

    #endregion
    #endregion

    #region Private behavior

    /// <summary>
    /// Only UnitSystem.Imperial selects inches with InchToMeter. Any other value, for example
    /// UnitSystem.Metric, falls through to millimeters with MillimeterToMeter.
    /// </summary>
    private static UnitParameters<double> GetUnitParameters(UnitSystem unitSystem)
    {
      return (unitSystem == UnitSystem.Imperial
        ? new UnitParameters<double>(UnitType.Inch,
          new[] { 0.001, 0.05, 0.5, 1.0 },
          0.50, 3, Converters.InchToMeter)
        : new UnitParameters<double>(UnitType.Millimeter,
          new[] { 0.01, 0.1, 1.0, 10.0 },
          1.0, 2, Converters.MillimeterToMeter));
    }

    private SimpleChoiceProperty<GeometryType> InitializeElementGeometry()
    {
      Func<GeometryType> getValue = () => _conventionalTransducerBuilder.ElementShape.Value;
      Action<GeometryType> setValue = value => _conventionalTransducerBuilder.ElementShape.Value = value;
      // Only these two shapes are offered as choices, even though the setter writes straight to
      // the builder's ElementShape.
      var geometryTypes = new[] { GeometryType.Rectangular, GeometryType.Round };

      return new SimpleChoiceProperty<GeometryType>(getValue,
        setValue,
        geometryTypes,
        IsReadOnly);
    }

    private SimpleValueProperty<string> InitializeSerialNumber()
    {
      // The serial number is the same as the user defined identifier of the probe. So just map.
      Func<string> getValue = () => _conventionalTransducerBuilder.UserDefinedIdentifier.Value;
      // The serial number is always read-only: it has no setter and the delegate returns true
      // whatever _isReadOnly is.
      Func<bool> propertyReadOnly = () => true;

      return new SimpleValueProperty<string>(getValue, null, propertyReadOnly);
    }

    private SimpleNumericProperty<double> InitializeFrequency()
    {
      Func<double> getValue = () => _conventionalTransducerBuilder.InspectionFrequency.Value;
      Action<double> setValue = value => _conventionalTransducerBuilder.InspectionFrequency.Value = value;

      // Minimum and Maximum are lambdas, so range changes in the builder are picked up on each
      // read. Inspection frequency passes 2 to GetStandardMegahertzParameters; probe frequency
      // below passes 3.
      var p = new SimpleNumericProperty<double>(getValue, setValue,
        () => _conventionalTransducerBuilder.InspectionFrequency.Minimum,
        () => _conventionalTransducerBuilder.InspectionFrequency.Maximum,
        IsReadOnly, DefaultUnitParameters.GetStandardMegahertzParameters(2));
      return p;
    }

    private SimpleNumericProperty<double> InitializeProbeFrequency()
    {
      Func<double> getValue = () => _conventionalTransducerBuilder.ProbeFrequency.Value;
      Action<double> setValue = value => _conventionalTransducerBuilder.ProbeFrequency.Value = value;

      var p = new SimpleNumericProperty<double>(getValue, setValue,
        () => _conventionalTransducerBuilder.ProbeFrequency.Minimum,
        () => _conventionalTransducerBuilder.ProbeFrequency.Maximum,
        IsReadOnly, DefaultUnitParameters.GetStandardMegahertzParameters(3));
      return p;
    }

    /// <summary>
    /// The diameter maps to ElementDiameter and is displayed with the unit-system-dependent
    /// parameters passed in.
    /// </summary>
    private SimpleNumericProperty<double> InitializeDiameter(UnitParameters<double> unitParameters)
    {
      Func<double> getValue = () => _conventionalTransducerBuilder.ElementDiameter.Value;
      Action<double> setValue = value => _conventionalTransducerBuilder.ElementDiameter.Value = value;

      var p = new SimpleNumericProperty<double>(getValue, setValue,
        () => _conventionalTransducerBuilder.ElementDiameter.Minimum,
        () => _conventionalTransducerBuilder.ElementDiameter.Maximum,
        IsReadOnly, unitParameters);
      return p;
    }

    private SimpleNumericProperty<double> InitializeSizeOneLength(UnitParameters<double> unitParameters)
    {
      Func<double> getValue = () => _conventionalTransducerBuilder.ElementWidth.Value;
      Action<double> setValue = value => _conventionalTransducerBuilder.ElementWidth.Value = value;

      var p = new SimpleNumericProperty<double>(getValue, setValue,
        () => _conventionalTransducerBuilder.ElementWidth.Minimum,
        () => _conventionalTransducerBuilder.ElementWidth.Maximum,
        IsReadOnly, unitParameters);
      return p;
    }

    private SimpleNumericProperty<double> InitializeSizeTwoLength(UnitParameters<double> unitParameters)
    {
      Func<double> getValue = () => _conventionalTransducerBuilder.ElementLength.Value;
      Action<double> setValue = value => _conventionalTransducerBuilder.ElementLength.Value = value;

      var p = new SimpleNumericProperty<double>(getValue, setValue,
        () => _conventionalTransducerBuilder.ElementLength.Minimum,
        () => _conventionalTransducerBuilder.ElementLength.Maximum,
        IsReadOnly, unitParameters);
      return p;
    }

    /// <summary>
    /// Updates the unit system.
    /// </summary>
    /// <param name="unitSystem">The unit system.</param>
    public void UpdateUnitSystem(UnitSystem unitSystem)
    {
      // Fresh parameters are built here and the same object is handed to all three length
      // properties. The frequency properties are not touched, because their megahertz parameters
      // do not depend on the unit system.
      var unitParameters = GetUnitParameters(unitSystem);
      _diameter.UpdateUnitParameters(unitParameters);
      _sideOneLength.UpdateUnitParameters(unitParameters);
      _sideTwoLength.UpdateUnitParameters(unitParameters);
    }

    /// <summary>
    /// The flag passes straight through to Changed. Only a true value rebuilds the solids; a false
    /// value still raises the event but keeps the previous ProbeSolids.
    /// </summary>
    private void OnBuilderChanged(bool shapeChanged)
    {
      if (shapeChanged)
      {
        // BuildResult produces a new transducer from the current builder state on every shape
        // change.
        var transducer = _conventionalTransducerBuilder.BuildResult();
        // The transformation is applied to the freshly built shape before ProbeGeometry wraps it,
        // so the solids are made from the transformed shape.
        transducer.Shape.SetTransformation(90, 0, 0, 0);
        var geometry = new ProbeGeometry(transducer);
        ProbeSolids = new ProbeSolids(geometry);
      }
      // The null-conditional invoke makes this a no-op while there are no subscribers, as during
      // the constructor call.
      Changed?.Invoke(shapeChanged);
    }

    /// <summary>
    /// Passed as a Func&lt;bool&gt; to every editable property, so they all share this one flag.
    /// </summary>
    private bool IsReadOnly()
    {
      return _isReadOnly;
    }
    #endregion

    #region Fields

    /// <summary>
    /// These property wrappers are created once in the constructor and are only reconfigured later,
    /// through UpdateUnitParameters.
    /// </summary>
    private readonly SimpleNumericProperty<double> _diameter;
    private readonly SimpleChoiceProperty<GeometryType> _elementGeometry;
    private readonly SimpleNumericProperty<double> _inspectionFrequency;
    private readonly SimpleNumericProperty<double> _probeFrequency;
    private readonly SimpleValueProperty<string> _serialNumber;
    private readonly SimpleNumericProperty<double> _sideOneLength;
    private readonly SimpleNumericProperty<double> _sideTwoLength;
    /// <summary>
    /// This builder is shared by every property lambda and by OnBuilderChanged; it is the single
    /// store of transducer values.
    /// </summary>
    private readonly IConventionalTransducerBuilder _conventionalTransducerBuilder;
    private readonly bool _isReadOnly;
    #endregion
  }
}
