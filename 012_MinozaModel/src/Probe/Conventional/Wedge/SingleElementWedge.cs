/*
 * Presents a single-element wedge builder as presentation properties whose lambdas read and write
 * builder values when called. Travel is derived rather than stored: its value and bounds convert
 * the builder's delay into a distance using the builder's velocity, and writing travel converts
 * back into delay. Because of this, setting travel or velocity raises change notifications on the
 * other properties that read the same builder state. An editable instance rebuilds ProbeSolids on
 * builder changes and raises Changed. UpdateUnitSystem swaps unit parameters for reference point,
 * travel and velocity only.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Conventional;
using Minoza.Model.Display;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using System;
using ConversionUtils = UltrasoundFoundation.ConversionUtils;

namespace Minoza.Model.Probe.Conventional.Wedge
{
  /// <summary>
  /// A single element wedge.
  /// </summary>
  /// <seealso cref="ISingleElementWedge" />
  public class SingleElementWedge : ISingleElementWedge
  {
    #region Construction, Initialization, and Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="SingleElementWedge"/> class.
    /// </summary>
    /// <param name="conventionalWedgeBuilder">The conventional builder.</param>
    /// <param name="isReadOnly">Whether this probe is read only.</param>
    /// <param name="unitSystem">The unit system.</param>
    public SingleElementWedge(IConventionalWedgeBuilder conventionalWedgeBuilder, bool isReadOnly, UnitSystem unitSystem)
    {
      // This is assigned first because the forced OnWedgeChanged call at the end of the
      // constructor builds from the builder.
      _conventionalWedgeBuilder = conventionalWedgeBuilder;
      _isReadOnly = isReadOnly;
      // None of these initializers read the other property fields while running. Fields such as
      // _wedgeAngle and _travel are only touched inside setter and getter lambdas, so this order
      // matters only in that all of them must be set before the property lambdas are first
      // invoked.
      _angle = InitializeAngle();
      _wedgeAngle = InitializeWedgeAngle();
      _probeDelay = InitializeProbeDelay();
      _referencePoint = InitializeReferencePoint(unitSystem);
      _serialNumber = InitializeSerialNumber();
      _velocity = InitializeVelocity(unitSystem);
      _waveType = InitializeWaveType();
      // Travel's lambdas read _travel.Unit from within its own property, which works because the
      // lambdas run only after this assignment has completed.
      _travel = InitializeTravel(unitSystem);

      // A read-only wedge never subscribes and never builds, so its ProbeSolids stays null.
      if (!isReadOnly)
      {
        // Force an initial update
        OnWedgeChanged(true);
        _conventionalWedgeBuilder.Changed += OnWedgeChanged;
      }
    }
    #endregion

    #region Public behavior

    private SimpleValueProperty<string> InitializeSerialNumber()
    {
      Func<string> getValue = () => _conventionalWedgeBuilder.UserDefinedIdentifier.Value;
      Action<string> setValue = value => _conventionalWedgeBuilder.UserDefinedIdentifier.Value = value;
      // A setter is supplied, but this delegate always returns true, so the serial number is
      // reported as read-only whatever _isReadOnly is.
      Func<bool> propertyReadOnly = () => true;

      return new SimpleValueProperty<string>(getValue, setValue, propertyReadOnly);
    }

    private SimpleChoiceProperty<WaveType> InitializeWaveType()
    {
      Func<WaveType> getValue = () => _conventionalWedgeBuilder.WaveType.Value;
      Action<WaveType> setValue = value => _conventionalWedgeBuilder.WaveType.Value = value;
      // Only shear and longitudinal waves are offered as choices.
      var choices = new[] { UltrasoundTechnology.WaveType.Shear, UltrasoundTechnology.WaveType.Longitudinal };

      return new SimpleChoiceProperty<WaveType>(getValue,
        setValue,
        choices,
        IsReadOnly);
    }

    /// <summary>
    /// Angle and WedgeAngle use the same degree parameters but map to different builder values,
    /// Angle and WedgeAngle respectively.
    /// </summary>
    private SimpleNumericProperty<double> InitializeAngle()
    {
      Func<double> getValue = () => _conventionalWedgeBuilder.Angle.Value;
      Action<double> setValue = value => _conventionalWedgeBuilder.Angle.Value = value;

      var v = new SimpleNumericProperty<double>(getValue, setValue,
        () => _conventionalWedgeBuilder.Angle.Minimum,
        () => _conventionalWedgeBuilder.Angle.Maximum,
        IsReadOnly,
        DefaultUnitParameters.GetStandardDegreeParameters(1));
      return v;
    }

    private SimpleNumericProperty<double> InitializeWedgeAngle()
    {
      Func<double> getValue = () => _conventionalWedgeBuilder.WedgeAngle.Value;
      Action<double> setValue = value => _conventionalWedgeBuilder.WedgeAngle.Value = value;

      var v = new SimpleNumericProperty<double>(getValue, setValue,
        () => _conventionalWedgeBuilder.WedgeAngle.Minimum,
        () => _conventionalWedgeBuilder.WedgeAngle.Maximum,
        IsReadOnly,
        DefaultUnitParameters.GetStandardDegreeParameters(1));
      return v;
    }

    private SimpleNumericProperty<double> InitializeProbeDelay()
    {
      // Probe delay always uses microseconds with MicrosecondToSecond, whatever the unit system,
      // and UpdateUnitSystem leaves it unchanged.
      var unitParameters = new UnitParameters<double>(UnitType.Microsecond, new[] { 0.1, 1.0, 10.0, 20.0 }, 1.0, 1,
        Converters.MicrosecondToSecond);

      Func<double> getValue = () => _conventionalWedgeBuilder.Delay.Value;
      Action<double> setValue = value => _conventionalWedgeBuilder.Delay.Value = value;

      var v = new SimpleNumericProperty<double>(getValue, setValue,
        () => _conventionalWedgeBuilder.Delay.Minimum,
        () => _conventionalWedgeBuilder.Delay.Maximum,
        IsReadOnly, unitParameters);
      return v;
    }

    private SimpleNumericProperty<double> InitializeReferencePoint(UnitSystem unitSystem)
    {
      var unitParameters = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);

      // The reference point is backed by the primary value of the builder's offset builder,
      // including its bounds.
      Func<double> getValue = () => _conventionalWedgeBuilder.OffsetBuilder.Primary.Value;
      Action<double> setValue = value => _conventionalWedgeBuilder.OffsetBuilder.Primary.Value = value;

      var v = new SimpleNumericProperty<double>(getValue, setValue,
        () => _conventionalWedgeBuilder.OffsetBuilder.Primary.Minimum,
        () => _conventionalWedgeBuilder.OffsetBuilder.Primary.Maximum,
        IsReadOnly,
        unitParameters);
      return v;
    }

    private SimpleNumericProperty<double> InitializeTravel(UnitSystem unitSystem)
    {
      // The travel parameters come without a converter; see GetTravelUnitParameters.
      var unitParameters = GetTravelUnitParameters(unitSystem);

      // The builder delay is converted from its own unit into travel's current unit using the
      // builder's velocity and velocity unit, so the result changes whenever either delay or
      // velocity changes.
      Func<double> getValue = () => ConversionUtils.Convert(_conventionalWedgeBuilder.Delay.Value, _conventionalWedgeBuilder.Delay.Unit, _travel.Unit,
        _conventionalWedgeBuilder.Velocity.Value, _conventionalWedgeBuilder.Velocity.Unit);

      Action<double> setValue = value =>
      {
        // This is the inverse conversion: a distance in travel's unit becomes a delay in the
        // builder's delay unit at the current velocity, and only that delay is stored.
        var delay = ConversionUtils.Convert(value, _travel.Unit, _conventionalWedgeBuilder.Delay.Unit,
          _conventionalWedgeBuilder.Velocity.Value, _conventionalWedgeBuilder.Velocity.Unit);
        _conventionalWedgeBuilder.Delay.Value = delay;

        // After the delay is written, these properties are told that their values may have
        // changed, so bound views re-read them from the builder.
        _wedgeAngle.NotifyMaximumPropertyChanged();
        _wedgeAngle.NotifyValuePropertyChanged();
        _probeDelay.NotifyValuePropertyChanged();

        // The reference point's minimum and value are re-announced as well, alongside the wedge
        // angle's maximum and value.
        _referencePoint.NotifyMinimumPropertyChanged();
        _referencePoint.NotifyValuePropertyChanged();
      };

      // The bounds use the same conversion as the value, so a travel range is the builder's delay
      // range expressed as distances at the current velocity.
      var v = new SimpleNumericProperty<double>(getValue, setValue,
        () => ConversionUtils.Convert(_conventionalWedgeBuilder.Delay.Minimum, _conventionalWedgeBuilder.Delay.Unit, _travel.Unit,
          _conventionalWedgeBuilder.Velocity.Value, _conventionalWedgeBuilder.Velocity.Unit),
        () => ConversionUtils.Convert(_conventionalWedgeBuilder.Delay.Maximum, _conventionalWedgeBuilder.Delay.Unit, _travel.Unit,
          _conventionalWedgeBuilder.Velocity.Value, _conventionalWedgeBuilder.Velocity.Unit),
        IsReadOnly,
        unitParameters);
      return v;
    }

    private SimpleNumericProperty<double> InitializeVelocity(UnitSystem unitSystem)
    {
      var unitParameters = DefaultUnitParameters.GetStandardVelocityParameters(unitSystem);

      Func<double> getValue = () => _conventionalWedgeBuilder.Velocity.Value;
      // Velocity feeds the travel conversion, so this setter raises more notifications than the
      // travel setter does.
      Action<double> setValue = value =>
      {
        // The builder is written before any notification, so listeners that re-read values see the
        // new velocity.
        _conventionalWedgeBuilder.Velocity.Value = value;

        _wedgeAngle.NotifyMaximumPropertyChanged();
        _wedgeAngle.NotifyValuePropertyChanged();
        _probeDelay.NotifyValuePropertyChanged();

        // Travel's value, minimum and maximum are all computed from velocity, so all three become
        // stale when velocity changes.
        _travel.NotifyValuePropertyChanged();
        _travel.NotifyMinimumPropertyChanged();
        _travel.NotifyMaximumPropertyChanged();

        _referencePoint.NotifyMinimumPropertyChanged();
        _referencePoint.NotifyValuePropertyChanged();
      };

      var v = new SimpleNumericProperty<double>(getValue, setValue,
        () => _conventionalWedgeBuilder.Velocity.Minimum,
        () => _conventionalWedgeBuilder.Velocity.Maximum,
        IsReadOnly,
        unitParameters);
      return v;
    }

    /// <summary>
    /// The standard distance parameters are used with their converter set to null, because travel's
    /// lambdas already convert into _travel.Unit through ConversionUtils.
    /// </summary>
    private static UnitParameters<double> GetTravelUnitParameters(UnitSystem unitSystem)
    {
      var travelUnitParameters = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
      travelUnitParameters.Converter = null;
      return travelUnitParameters;
    }

    /// <summary>
    /// Updates the unit system.
    /// </summary>
    /// <param name="unitSystem">The unit system.</param>
    public void UpdateUnitSystem(UnitSystem unitSystem)
    {
      // New parameter objects are built for each of the three properties. Angle, wedge angle and
      // probe delay keep their fixed units.
      var referencePointUnitParam = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
      _referencePoint.UpdateUnitParameters(referencePointUnitParam);

      // This reuses GetTravelUnitParameters so travel keeps a null converter after a unit change,
      // just as it has at construction.
      var travelUnitParameters = GetTravelUnitParameters(unitSystem);
      _travel.UpdateUnitParameters(travelUnitParameters);

      var velocityUnitParameters = DefaultUnitParameters.GetStandardVelocityParameters(unitSystem);
      _velocity.UpdateUnitParameters(velocityUnitParameters);
    }

    /// <summary>
    /// Gets the wedge angle.
    /// </summary>
    public INumericProperty<double> WedgeAngle => _wedgeAngle;

    /// <summary>
    /// Gets the angle.
    /// </summary>
    public INumericProperty<double> Angle => _angle;

    /// <summary>
    /// Gets the probe delay.
    /// </summary>
    public INumericProperty<double> ProbeDelay => _probeDelay;

    /// <summary>
    /// Gets the reference point.
    /// </summary>
    public INumericProperty<double> ReferencePoint => _referencePoint;

    /// <summary>
    /// Gets the serial number.
    /// </summary>
    public IValueProperty<string> SerialNumber => _serialNumber;

    /// <summary>
    /// Gets the velocity.
    /// </summary>
    public INumericProperty<double> Velocity => _velocity;

    /// <summary>
    /// Gets the wave type.
    /// </summary>
    public IChoiceProperty<WaveType> WaveType => _waveType;

    /// <summary>
    /// Gets the travel.
    /// </summary>
    public INumericProperty<double> Travel => _travel;

    /// <summary>
    /// Gets the probe solids.
    /// </summary>
    public IProbeSolids ProbeSolids { get; private set; }

    /// <summary>
    /// Occurs when changed.
    /// </summary>
    public event ProbeChanged Changed;
    #endregion

    #region Private behavior

    /// <summary>
    /// Passed as a delegate to every editable property, so they all read this one flag.
    /// </summary>
    private bool IsReadOnly()
    {
      return _isReadOnly;
    }

    /// <summary>
    /// Only a true flag rebuilds ProbeSolids. A false flag still raises Changed, passing false, and
    /// keeps the previous solids.
    /// </summary>
    private void OnWedgeChanged(bool shapeChanged)
    {
      if (shapeChanged)
      {
        // A new wedge is built from the current builder state and transformed before being wrapped
        // in ProbeGeometry.
        var wedge = _conventionalWedgeBuilder.BuildResult();
        wedge.Shape.SetTransformation(90, 0, 0, 0);
        var geometry = new ProbeGeometry(wedge);
        ProbeSolids = new ProbeSolids(geometry);
      }

      // This has no effect without subscribers, as during the forced call in the constructor.
      Changed?.Invoke(shapeChanged);
    }
    #endregion

    #region Fields

    private readonly SimpleNumericProperty<double> _angle;
    private readonly SimpleNumericProperty<double> _wedgeAngle;
    private readonly SimpleNumericProperty<double> _probeDelay;
    private readonly SimpleNumericProperty<double> _referencePoint;
    private readonly SimpleValueProperty<string> _serialNumber;
    private readonly SimpleNumericProperty<double> _velocity;
    private readonly SimpleChoiceProperty<WaveType> _waveType;
    /// <summary>
    /// Travel has no builder value of its own; it is always derived from the builder's delay and
    /// velocity.
    /// </summary>
    private readonly SimpleNumericProperty<double> _travel;
    /// <summary>
    /// This builder is shared by all property lambdas and by OnWedgeChanged and holds every wedge
    /// value.
    /// </summary>
    private readonly IConventionalWedgeBuilder _conventionalWedgeBuilder;
    private readonly bool _isReadOnly;
    #endregion
  }
}
