/*
 * Holds the scanned data area as two discrete axes, a scan axis and an index axis, along with the
 * names, reference offsets and orientation shown for them. Setups are loaded through ApplySetup,
 * which sizes both PatchAxis instances and then sets the references and names. A direct property
 * set compares the new value with the stored one, and only on a real change raises its own event
 * and the shared setup-changed event. The application state decides whether the axes keep their
 * cell counts aligned to a step, both at construction and later through OnStateChanged.
 * SetSpecimen, SetPipelineController and SetInspectionType supply collaborators that
 * AxisReferenceAngle, ResizePatch and ApplySetup read, so they should be set before those members
 * are used.
 */
using System;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Inspection;
using Minoza.Model.Specimen;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.BusinessCore.Utils;
using Minoza.Model;
using BaseUtil.Net.Data;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.DataArea
{
  internal class Patch : IPatch
  {
    private const int DefaultScanStartValue = 0;
    /// <summary>
    /// One full turn; AxisReferenceAngle wraps its result with a modulo by this value.
    /// </summary>
    private const double MaximumAxisReferenceAngle = 360;
    /// <summary>
    /// The scan axis starts with 401 cells at resolution 1, so its default range is 400 and it ends
    /// at 400.
    /// </summary>
    internal const int DefaultScanCellQuantity = 401;
    private const int DefaultIndexStartValue = 0;
    internal const int DefaultIndexCellQuantity = 1;
    internal const int DefaultResolutionValue = 1;
    internal const double DefaultResolutionMinimum = 0.1;
    internal const int DefaultContextsPerCycle = 1;
    /// <summary>
    /// Upper cell-count bound given to both axes; AdjustCellQuantity clips to it whenever adjusting
    /// is on.
    /// </summary>
    internal const int MaximumColumnOrRowCountInRenderer = 16384;
    internal const int MaximumEnd = int.MaxValue;
    /// <summary>
    /// Works out to 65535 * 2 + 1 = 131071, the upper resolution bound handed to both axes.
    /// </summary>
    internal const int DefaultResolutionMaximum = ushort.MaxValue * 2 + 1;
    internal const int MaximumNumberOfCharactersInAxisName = 50;

    internal const string DefaultAxisNameLength = "Length";
    internal const string DefaultAxisNameWidth = "Width";
    internal const string DefaultAxisNameCircumference = "Circumference";

    private readonly PatchAxis _scanAxis;
    private readonly PatchAxis _indexAxis;
    /// <summary>
    /// Null until SetSpecimen is called; while it is null, AxisReferenceAngle reports 0.
    /// </summary>
    private ISpecimen _specimen;

    public IReadOnlyDiscreteAxis ScanAxis { get { return _scanAxis; } }

    public IReadOnlyDiscreteAxis IndexAxis { get { return _indexAxis; } }

    /// <summary>
    /// Mirrors the maximum, so references are clipped to the symmetric range -1,000,000 to
    /// 1,000,000.
    /// </summary>
    public double MinimumAxisReference => MaximumAxisReference * (-1);

    public double MaximumAxisReference => 1000000.0;

    public event Action AxisReferenceChanged;

    private string _primaryAxisName = DefaultAxisNameLength;

    public string PrimaryAxisName
    {
      get { return _primaryAxisName; }
      // SetPrimaryAxisName ignores blank values and values equal to the stored name after
      // truncation, so both events fire only on a real change.
      set
      {
        if (SetPrimaryAxisName(value))
        {
          PrimaryAxisNameChanged?.Invoke();
          _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }
      }
    }

    public event Action PrimaryAxisNameChanged;

    private string _secondaryAxisName = DefaultAxisNameWidth;

    public string SecondaryAxisName
    {
      get { return _secondaryAxisName; }
      // Follows the same change-gated flow as PrimaryAxisName.
      set
      {
        if (SetSecondaryAxisName(value))
        {
          SecondaryAxisNameChanged?.Invoke();
          _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }
      }
    }

    public event Action SecondaryAxisNameChanged;

    private double _primaryAxisReference;

    public double PrimaryAxisReference
    {
      get { return _primaryAxisReference; }
      // The value is clipped first and then compared with a tolerance, so setting 2,000,000 twice
      // stores 1,000,000 once and raises the events only the first time.
      set
      {
        var axisReference = AdjustAxisReference(value);
        if (Comparison.AreApproximatelyEqual(_primaryAxisReference, axisReference))
        {
          return;
        }

        _primaryAxisReference = axisReference;
        AxisReferenceChanged?.Invoke();
        _setupChangedEventRaiser.RaiseSetupChangedEvent();
      }
    }

    private double _secondaryAxisReference;

    public double SecondaryAxisReference
    {
      get { return _secondaryAxisReference; }
      // Clipped and compared in the same way as PrimaryAxisReference; both references share the
      // single AxisReferenceChanged event.
      set
      {
        var axisReference = AdjustAxisReference(value);
        if (Comparison.AreApproximatelyEqual(_secondaryAxisReference, axisReference))
        {
          return;
        }

        _secondaryAxisReference = axisReference;
        AxisReferenceChanged?.Invoke();
        _setupChangedEventRaiser.RaiseSetupChangedEvent();
      }
    }

    public double AxisReferenceAngle
    {
      get
      {
        if (_specimen == null)
        {
          return 0;
        }

        // A flat specimen, curved on neither axis, has no angle to report.
        if (!_specimen.IsPipeCurvedOnPrimaryAxis() && !_specimen.IsPipeCurvedOnSecondaryAxis())
        {
          return 0;
        }

        // When the primary axis is curved its reference is used, even if the secondary axis is
        // curved too.
        var axisReference = _specimen.IsPipeCurvedOnPrimaryAxis() ? _primaryAxisReference : _secondaryAxisReference;

        // The reference is taken as a fraction of AngularOpeningCircumference, times 360, then
        // wrapped: 1250 on a circumference of 1000 gives 450 % 360 = 90. C# keeps the sign of the
        // dividend in %, so -250 gives -90, not 270.
        return (MaximumAxisReferenceAngle * (axisReference / _specimen.Pipe.AngularOpeningCircumference)) % MaximumAxisReferenceAngle;
      }
    }

    private bool _isScanAxisHorizontal = true;
    public bool IsScanAxisHorizontal
    {
      get
      {
        return _isScanAxisHorizontal;
      }
      set
      {
        // Unlike the name and reference setters, a change here raises only
        // IsScanAxisHorizontalChanged and not the setup-changed event.
        if (_isScanAxisHorizontal == value)
        {
          return;
        }

        _isScanAxisHorizontal = value;
        IsScanAxisHorizontalChanged?.Invoke();
      }
    }

    public event Action IsScanAxisHorizontalChanged;

    /// <summary>
    /// These internal views expose the concrete PatchAxis, so code in this assembly can reach
    /// setters such as SetLinearAtZero that IReadOnlyDiscreteAxis lacks.
    /// </summary>
    internal PatchAxis InternalScanAxis { get { return _scanAxis; } }

    internal PatchAxis InternalIndexAxis { get { return _indexAxis; } }

    private InspectionType _inspectionType;
    private IPipelineController _pipelineController;
    private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;

    public Patch(ISetupChangedEventRaiser setupChangedEventRaiser, State state)
    {
      _setupChangedEventRaiser = setupChangedEventRaiser;

      // Outside the Analysis state the axes keep their cell counts on their step and within their
      // bounds; in Analysis they take quantities as given.
      var adjustCellQuantity = MustKeepQuantityMultipleOfResolution(state);

      // Scan axis: 401 cells, at least 2 and at most 16384, step 1, resolution bounds 0.1 to
      // 131071.
      _scanAxis = new PatchAxis(DefaultScanStartValue, DefaultResolutionValue, DefaultScanCellQuantity, 2, MaximumColumnOrRowCountInRenderer,
        DefaultResolutionValue, DefaultResolutionMinimum, DefaultResolutionMaximum, setupChangedEventRaiser, adjustCellQuantity);

      // The index axis starts as a single line: 1 cell, with a minimum of 1.
      _indexAxis = new PatchAxis(DefaultIndexStartValue, DefaultResolutionValue, DefaultIndexCellQuantity, DefaultIndexCellQuantity, MaximumColumnOrRowCountInRenderer,
        DefaultResolutionValue, DefaultResolutionMinimum, DefaultResolutionMaximum, setupChangedEventRaiser, adjustCellQuantity);
    }

    public void SetSpecimen(ISpecimen specimen)
    {
      _specimen = specimen;
    }

    /// <summary>
    /// Both axes are resized inside a single stop/start scope.
    /// </summary>
    public void ResizePatch(int scanQuantity, int indexQuantity)
    {
      // With no pipeline controller the expression is null, and a using over null simply runs the
      // body without a scope.
      using (_pipelineController?.StopStartScopeFactory.GetScopeFromAccessor())
      {
        _scanAxis.SetCellQuantity(scanQuantity);
        _indexAxis.SetCellQuantity(indexQuantity);
      }
    }

    /// <summary>
    /// A null setup is ignored. The index axis becomes one line only for linear-scan inspection,
    /// unless it is linear at zero: then it takes the setup's own cells, one a law.
    /// References bypass their setters, so a single AxisReferenceChanged fires at the end. Blank
    /// stored names fall back to the defaults for the part type and orientation.
    /// </summary>
    public void ApplySetup(DataAreaSetup setup, bool resizePatch, PartType partType, ScanOrientation scanOrientation)
    {
      if (setup == null)
      {
        return;
      }

      // The quantity worked out next becomes the index axis step: IndexStart 0, IndexEnd 10 and
      // IndexResolution 1 give 11; in every other case it is 1.
      var oneLinearScan = _inspectionType == InspectionType.OneLineScan;
      // Linear at zero, a one-line index has one cell a law, as the setup's index holds them: the
      // laws were laid out before it, on whatever range the instrument was left on.
      var indexCellQuantity = oneLinearScan && _indexAxis.LinearAtZero ? (int)Math.Round((setup.IndexEnd - setup.IndexStart) / setup.IndexResolution) + 1 : DefaultResolutionValue;

      // The scan axis always uses step 1 and is never one-line, so its count follows from range
      // over resolution: 0 to 100 at 0.5 gives 201 cells.
      _scanAxis.ApplySetup(setup.ScanStart, setup.ScanEnd, setup.ScanResolution, DefaultResolutionValue, false, false);
      // For a one-line index, the step itself becomes the cell count; with LinearAtZero it is also
      // set as the minimum, so 11 laws give exactly 11 cells.
      _indexAxis.ApplySetup(setup.IndexStart, setup.IndexEnd, setup.IndexResolution, indexCellQuantity, oneLinearScan, setup.IsIndexStartReferencedToZero);
      // Resizing runs after both axes are set, so ResizePatch receives their final quantities;
      // re-adjusting an already adjusted count leaves it unchanged.
      if (resizePatch)
      {
        ResizePatch(_scanAxis.CellQuantity, _indexAxis.CellQuantity);
      }

      _primaryAxisReference = AdjustAxisReference(setup.PrimaryAxisReference);
      _secondaryAxisReference = AdjustAxisReference(setup.SecondaryAxisReference);

      // Names go through the public setters, so each name that actually changes raises its own
      // event and a setup-changed event during loading.
      PrimaryAxisName = AdjustPrimaryAxisNameWhenLoadingSetup(setup.PrimaryAxisName, partType, scanOrientation);
      SecondaryAxisName = AdjustSecondaryAxisNameWhenLoadingSetup(setup.SecondaryAxisName, partType, scanOrientation);

      AxisReferenceChanged?.Invoke();
    }

    public void OnStateChanged(State state)
    {
      // Evaluated again on each state change; leaving Analysis makes both axes snap their current
      // counts to step and bounds at once.
      var adjustCellQuantity = MustKeepQuantityMultipleOfResolution(state);
      _scanAxis.SetAdjustCellQuantity(adjustCellQuantity);
      _indexAxis.SetAdjustCellQuantity(adjustCellQuantity);
    }

    internal void SetPipelineController(IPipelineController pipelineController)
    {
      // The same controller goes to both axes, so their own count changes also run inside its
      // stop/start scope.
      _pipelineController = pipelineController;
      _scanAxis.SetPipelineController(pipelineController);
      _indexAxis.SetPipelineController(pipelineController);
    }

    internal void SetInspectionType(InspectionType inspectionType)
    {
      _inspectionType = inspectionType;
    }

    internal void UpdateAxisName(PartType previousSpecimenPartType, PartType newSpecimenPartType, ScanOrientation previousSpecimenScanOrientation, ScanOrientation newSpecimenScanOrientation)
    {
      // Names are reset only when the part type or orientation differs, so selecting the same kind
      // of specimen again keeps the names already set.
      var specimenChanged = GetSpecimenChanged(previousSpecimenPartType, newSpecimenPartType,
        previousSpecimenScanOrientation, newSpecimenScanOrientation);

      if (!specimenChanged)
      {
        return;
      }

      var primaryAxisName = GetDefaultPrimaryAxisName(newSpecimenPartType, newSpecimenScanOrientation);
      var secondaryAxisName = GetDefaultSecondaryAxisName(newSpecimenPartType, newSpecimenScanOrientation);

      // Both setters run before the check, so a change to either name leads to one setup-changed
      // event; the per-name changed events are not raised on this path.
      var primaryChanged = SetPrimaryAxisName(primaryAxisName);
      var secondaryChanged = SetSecondaryAxisName(secondaryAxisName);

      if (primaryChanged || secondaryChanged)
      {
        _setupChangedEventRaiser.RaiseSetupChangedEvent();
      }
    }

    private static bool GetSpecimenChanged(PartType previousSpecimenPartType, PartType newSpecimenPartType,
      ScanOrientation previousSpecimenScanOrientation, ScanOrientation newSpecimenScanOrientation)
    {
      if (previousSpecimenPartType != newSpecimenPartType)
      {
        return true;
      }

      if (previousSpecimenScanOrientation != newSpecimenScanOrientation)
      {
        return true;
      }

      return false;
    }

    private static string AdjustPrimaryAxisNameWhenLoadingSetup(string value,
      PartType partType,
      ScanOrientation scanOrientation)
    {
      // Only blank or whitespace names from a stored setup are replaced; any other text is kept,
      // and the setter truncates it later.
      if (string.IsNullOrWhiteSpace(value))
      {
        return GetDefaultPrimaryAxisName(partType, scanOrientation);
      }

      return value;
    }

    private static string AdjustSecondaryAxisNameWhenLoadingSetup(string value,
      PartType partType,
      ScanOrientation scanOrientation)
    {
      if (string.IsNullOrWhiteSpace(value))
      {
        return GetDefaultSecondaryAxisName(partType, scanOrientation);
      }

      return value;
    }

    private static string GetDefaultPrimaryAxisName(PartType partType,
      ScanOrientation scanOrientation)
    {
      // Circumferential scans on pipes and curved plates get Circumference; every other
      // combination, including bars, gets Length on the primary axis.
      if (partType == PartType.Pipe || partType == PartType.CurvedPlate)
      {
        if (scanOrientation == ScanOrientation.Circumferential)
        {
          return DefaultAxisNameCircumference;
        }
      }

      return DefaultAxisNameLength;
    }

    private static string GetDefaultSecondaryAxisName(PartType partType,
      ScanOrientation scanOrientation)
    {
      // Checked first: a circumferential pipe scan puts Length on the secondary axis before the
      // axial rule below can apply.
      if (partType == PartType.Pipe && scanOrientation == ScanOrientation.Circumferential)
      {
        return DefaultAxisNameLength;
      }

      // Axial scans on pipes, curved plates and bars get Circumference; a circumferential curved
      // plate or bar, and any other part, falls through to Width.
      if (partType == PartType.Pipe || partType == PartType.CurvedPlate || partType == PartType.Bar)
      {
        if (scanOrientation == ScanOrientation.Axial)
        {
          return DefaultAxisNameCircumference;
        }
      }

      return DefaultAxisNameWidth;
    }

    private double AdjustAxisReference(double value)
    {
      // Clips into MinimumAxisReference..MaximumAxisReference, so for example -3,000,000 becomes
      // -1,000,000.
      return Clipping.Clip(value, MinimumAxisReference, MaximumAxisReference);
    }

    private static string AdjustAxisName(string value)
    {
      // Cuts the name with Left at MaximumNumberOfCharactersInAxisName, which is 50.
      return value.Left(MaximumNumberOfCharactersInAxisName);
    }

    private static bool MustKeepQuantityMultipleOfResolution(State state)
    {
      // Analysis is the only state in which cell quantities are left unadjusted.
      return state != State.Analysis;
    }

    private bool SetPrimaryAxisName(string value)
    {
      // Blank input is refused rather than stored, so this path cannot make the name empty.
      if (string.IsNullOrWhiteSpace(value))
      {
        return false;
      }

      var axisName = AdjustAxisName(value);

      // The comparison uses the truncated name, so a longer value whose first 50 characters match
      // counts as no change.
      if (_primaryAxisName == axisName)
      {
        return false;
      }

      _primaryAxisName = axisName;
      return true;
    }

    private bool SetSecondaryAxisName(string value)
    {
      if (string.IsNullOrWhiteSpace(value))
      {
        return false;
      }

      var axisName = AdjustAxisName(value);

      if (_secondaryAxisName == axisName)
      {
        return false;
      }

      _secondaryAxisName = axisName;
      return true;
    }
  }
}
