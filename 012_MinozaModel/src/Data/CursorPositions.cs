/*
 * Hands out position accessors (cursors) for data axes, either for whichever group is current or
 * for a group given by ID. Current-group accessors and Measure/Reference pairs are cached under a
 * key of axis, ultrasound correction type and formation type, are owned by this class and are
 * disposed in Dispose; accessors for an explicit group ID are built fresh on every call and belong
 * to the caller. Every accessor comes from one shared builder that is Reset before each use, so
 * two builds must never interleave. The two seekable properties follow the data area's CanPlayback
 * while attached and are unbound on detach.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.Model.Extensions;
using Minoza.Model.File;
using Minoza.Model.Position;
using Minoza.Model.Position.Boundary;
using Minoza.Model.Setup;
using Minoza.Model.UltrasoundTechnology;
using UltrasoundCorrectionType = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType;

namespace Minoza.Model.Data {
  internal sealed class CursorPositions : ICursorPositions {
    /// <summary>
    /// Cache key with value equality over its three fields, so the dictionaries find an entry again
    /// whenever the same combination comes back, even after other groups have been current in
    /// between. There is no group ID in it: two groups with equal axis, correction type and
    /// formation type share one cached accessor.
    /// </summary>
    private readonly struct CurrentGroupPositionKey {
      private readonly AxisType _axisType;
      /// <summary>
      /// Null when the current group has no internal ultrasound formation; see
      /// GetUltrasoundCorrectionType.
      /// </summary>
      private readonly UltrasoundCorrectionType? _ultrasoundCorrectionType;
      private readonly FormationType? _formationType;

      public CurrentGroupPositionKey(AxisType axisType, UltrasoundCorrectionType? ultrasoundCorrectionType, FormationType? formationType) {
        _axisType = axisType;
        _ultrasoundCorrectionType = ultrasoundCorrectionType;
        _formationType = formationType;
      }

      public override bool Equals(object obj) {
        if (!(obj is CurrentGroupPositionKey pk)) {
          return false;
        }

        return _axisType == pk._axisType 
               && _ultrasoundCorrectionType == pk._ultrasoundCorrectionType
               && _formationType == pk._formationType;
      }

      public override int GetHashCode() {
        // Hashes a value tuple of the same three fields that Equals compares, so equal keys always
        // give equal hashes, null correction types included.
        return (_axisType, _ultrasoundCorrectionType, _formationType).GetHashCode();
      }
    }

    private const CursorPositionDeltaStrategy DefaultDeltaStrategy = CursorPositionDeltaStrategy.Simple;
    /// <summary>
    /// Subtracted from the computation zone's IndexMaximum, before conversion to millimeters, in
    /// the current-group VolumetricScan data boundary; a maximum of 50 mm gives an upper bound of
    /// 49.99 mm.
    /// </summary>
    private const double EpsilonEndTfmZone = 0.01;

    public IValueProperty<bool> IsScanDataSeekable { get { return _isScanDataSeekable; } }
    public IValueProperty<bool> IsIndexDataSeekable { get { return _isIndexDataSeekable; } }
    public IChoiceProperty<CursorMovingMode> MovingMode { get; }

    private readonly IDataAreaWithPlayback _dataArea;
    private readonly IPositionAccessorBuilder _positionAccessorBuilder;
    private readonly IInternalGroups _groups;

    private readonly DisposableComposite _disposables = new DisposableComposite();
    private readonly Dictionary<CurrentGroupPositionKey, IPositionAccessor> _currentGroupDataPositionAccessorCache = new Dictionary<CurrentGroupPositionKey, IPositionAccessor>();
    private readonly Dictionary<CurrentGroupPositionKey, IPositionPairWithDelta> _currentGroupPositionPairCache = new Dictionary<CurrentGroupPositionKey, IPositionPairWithDelta>();
    /// <summary>
    /// Created once and shared by every current-group Scan data accessor through
    /// AddCurrentGroupBoundaries; disposed in Dispose only if the instance implements IDisposable.
    /// </summary>
    private readonly IAxisBoundaryAndResolution _currentGroupScanDataCursorBoundary;

    private readonly ValueProperty<bool> _isScanDataSeekable;
    private readonly ValueProperty<bool> _isIndexDataSeekable;
    private readonly CursorPositionPairFactory _positionPairFactory;

    internal CursorPositions(IDataAreaWithPlayback dataArea,
                             IPositionAccessorBuilder positionAccessorBuilder,
                             IInternalGroups groups,
                             IAxisBoundaryAndResolutionFactory axisBoundaryAndResolutionFactory) {
      if (dataArea == null) {
        throw new ArgumentNullException(nameof(dataArea));
      }
      if (positionAccessorBuilder == null) {
        throw new ArgumentNullException(nameof(positionAccessorBuilder));
      }
      if (groups == null) {
        throw new ArgumentNullException(nameof(groups));
      }
      if (axisBoundaryAndResolutionFactory == null ) {
        throw new ArgumentNullException(nameof(axisBoundaryAndResolutionFactory));
      }

      _dataArea = dataArea;
      _positionAccessorBuilder = positionAccessorBuilder;
      _groups = groups;
      _currentGroupScanDataCursorBoundary = axisBoundaryAndResolutionFactory.CreateForScanAxis();

      MovingMode = CreateMovingModeProperty();
      // Both properties start bound to the data area's CanPlayback; AttachToBusiness binds them
      // again after DetachFromBusiness has set their source to null.
      _isScanDataSeekable = CreateIsScanDataSeekableProperty(_dataArea.CanPlayback);
      _isIndexDataSeekable = CreateIsScanDataSeekableProperty(_dataArea.CanPlayback);

      // The factory receives the MovingMode property itself rather than its current value, so the
      // pairs it builds can react to later mode changes.
      _positionPairFactory = new CursorPositionPairFactory(MovingMode);
    }

    #region Public Methods
    /// <summary>
    /// The current group is read again on every call to build the key. On a miss, a writable
    /// Measure accessor and a read-only Reference accessor are built and paired, and the pair is
    /// cached for as long as this object lives. A later call with the same axis and the same group
    /// settings gets that same pair back, so callers must not dispose it.
    /// </summary>
    public IPositionPairWithDelta GetAccessorPairForCurrentGroup(AxisType axisType) {
      IInternalGroup group = _groups.GetCurrentGroup();

      UltrasoundCorrectionType? correctionType = GetUltrasoundCorrectionType(group);
      FormationType formationType = GetFormationType(group);


      CurrentGroupPositionKey positionKey = new CurrentGroupPositionKey(axisType, correctionType, formationType); 
      
      IPositionPairWithDelta pair;
      if (!_currentGroupPositionPairCache.TryGetValue(positionKey, out pair)) {
        IPositionAccessor writableCursor = CreateAccessorForCurrentGroup(axisType, CursorUsage.Measure);
        IPositionAccessor readOnlyCursor = CreateAccessorForCurrentGroup(axisType, CursorUsage.Reference);
        pair = _positionPairFactory.Create(writableCursor, readOnlyCursor, CursorPositionDeltaStrategy.Simple);
        _currentGroupPositionPairCache.Add(positionKey, pair);
      }
      return pair;
    }

    /// <summary>
    /// Works like GetAccessorPairForCurrentGroup but yields a single Data-usage accessor. Only Data
    /// usage gets the current-group boundaries, and for Scan also the data area's scan resolution.
    /// The accessor goes into its own cache and is disposed here.
    /// </summary>
    public IPositionAccessor GetDataAccessorForCurrentGroup(AxisType axisType) {
      IInternalGroup group = _groups.GetCurrentGroup();

      UltrasoundCorrectionType? correctionType = GetUltrasoundCorrectionType(group);
      FormationType formationType = GetFormationType(group);

      CurrentGroupPositionKey positionKey = new CurrentGroupPositionKey(axisType, correctionType, formationType);
      IPositionAccessor accessor;
      if (!_currentGroupDataPositionAccessorCache.TryGetValue(positionKey, out accessor)) {
        accessor = CreateAccessorForCurrentGroup(axisType, CursorUsage.Data);
        _currentGroupDataPositionAccessorCache.Add(positionKey, accessor);
      }
      return accessor;
    }

    /// <summary>
    /// Not cached, so each call builds a new pair that the caller owns and must dispose. Throws
    /// InvalidOperationException through CreateAccessor when no group has groupId.
    /// </summary>
    public IPositionPairWithDelta CreateAccessorPair(AxisType axisType, uint groupId) {      
      IPositionAccessor writableCursor = CreateAccessor(axisType, CursorUsage.Measure, groupId);
      IPositionAccessor readOnlyCursor = CreateAccessor(axisType, CursorUsage.Reference, groupId);
      return _positionPairFactory.Create(writableCursor, readOnlyCursor, DefaultDeltaStrategy);
    }

    public IPositionAccessor CreateDataAccessor(AxisType axisType, uint groupId) {
      return CreateAccessor(axisType, CursorUsage.Data, groupId);
    }

    /// <summary>
    /// Binds both seekable properties again to CanPlayback; DetachFromBusiness clears their sources
    /// to null, and the two calls are meant to alternate.
    /// </summary>
    public void AttachToBusiness() {
      _isScanDataSeekable.ObservableValue = _dataArea.CanPlayback;
      _isIndexDataSeekable.ObservableValue = _dataArea.CanPlayback;
    }

    public void DetachFromBusiness() {
      _isScanDataSeekable.ObservableValue = null;
      _isIndexDataSeekable.ObservableValue = null;
    }

    public void ApplySetup(Setup.Enums.CursorMovingMode cursorMovingMode) {
      MovingMode.Value = cursorMovingMode.Convert();
    }

    public CursorsSetup ExtractSetup() { 
      return new CursorsSetup { 
        MovingMode = MovingMode.Value.Convert()
      };
    }

    /// <summary>
    /// Disposes the properties held in _disposables first, then every cached accessor and pair. The
    /// caches are cleared afterwards, so a second call finds nothing left in them to dispose.
    /// </summary>
    public void Dispose() {
      _disposables.Dispose();

      foreach (IPositionAccessor accessor in _currentGroupDataPositionAccessorCache.Values){
        accessor.Dispose();
      }
      _currentGroupDataPositionAccessorCache.Clear();

      foreach (IPositionPairWithDelta pair in _currentGroupPositionPairCache.Values) {
        pair.Dispose();
      }
      _currentGroupPositionPairCache.Clear();

      (_currentGroupScanDataCursorBoundary as IDisposable)?.Dispose();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// The builder is shared, so Reset must come first or settings from the previous build would
    /// carry over. FromCurrentGroup is used instead of a group ID, so the accessor is not tied to
    /// one group.
    /// </summary>
    private IPositionAccessor CreateAccessorForCurrentGroup(AxisType axisType, CursorUsage cursorUsage) {
      var positionType = cursorUsage.GetPositionType();
      _positionAccessorBuilder
        .Reset()
        .FromAxisType(axisType)
        .FromPositionType(positionType)
        .FromCurrentGroup();

      if (axisType == AxisType.Ultrasound) {
        // A method group is passed rather than a converter, so the converter is looked up on the
        // current group each time it is needed. It may be null when that group has no ultrasound
        // formation.
        _positionAccessorBuilder.WithUnitConverterAccessor(GetCurrentGroupUltrasoundUnitConverter);
      }

      if (cursorUsage == CursorUsage.Data) {
        // Only Data-usage accessors get boundaries; Measure and Reference accessors are built
        // without them.
        AddCurrentGroupBoundaries(axisType);
      }

      //Positions setting the display area of Channel and Index views need to have the same resolution than Scan axis
      if (axisType == AxisType.Scan && positionType == PositionType.Data) {
        _positionAccessorBuilder.WithObservableResolution(_dataArea.ScanResolution);
      }

      return _positionAccessorBuilder.Build(nameof(CreateAccessorForCurrentGroup));
    }

    /// <summary>
    /// The group is checked before the builder is touched, so an unknown ID throws without leaving
    /// the builder half configured.
    /// </summary>
    private IPositionAccessor CreateAccessor(AxisType axisType, CursorUsage cursorUsage, uint groupId) {
      if (!_groups.TryGetById(groupId, out IInternalGroup _)) {
        throw new InvalidOperationException($"Unable to find group with ID {groupId}.");
      }

      PositionType positionType = cursorUsage.GetPositionType();
      _positionAccessorBuilder
        .Reset()
        .FromAxisType(axisType)
        .FromPositionType(positionType)
        .FromGroup(groupId);

      if (axisType == AxisType.Ultrasound) {
        // The lambda captures groupId, so the converter is looked up at use time. It throws if the
        // group no longer exists and yields null if the group has no ultrasound formation.
        _positionAccessorBuilder.WithUnitConverterAccessor(()=>GetUltrasoundUnitConverter(groupId));
      }

      if (cursorUsage == CursorUsage.Data && axisType == AxisType.VolumetricScan) {
        IGroup group = _groups.First(g => g.ID == groupId);
        // The formation type is checked only once, when the accessor is created. The delegates
        // below read the computation zone on each evaluation and convert it from its own unit to
        // millimeters, so later zone edits are seen.
        if (group.FormationSettings.Type.Value == FormationType.TotalFocusingMethod) {
          var boundary = new FullBoundaryDelegated<double>(
            () => group.FormationSettings.TotalFocusingMethod.Value.ComputationZone.IndexMinimum.Value.Convert(
              group.FormationSettings.TotalFocusingMethod.Value.ComputationZone.IndexMinimum.Unit,
              UnitType.Millimeter),
            () => group.FormationSettings.TotalFocusingMethod.Value.ComputationZone.IndexMaximum.Value.Convert(
              group.FormationSettings.TotalFocusingMethod.Value.ComputationZone.IndexMaximum.Unit,
              UnitType.Millimeter));
          _positionAccessorBuilder.WithBoundaries(boundary);
        }
      }

      return _positionAccessorBuilder.Build(nameof(CreateAccessor));
    }

    /// <summary>
    /// Scan gets the shared boundary and resolution. VolumetricScan gets a boundary only while the
    /// current group uses TotalFocusingMethod. Any other axis gets no boundary at all.
    /// </summary>
    private void AddCurrentGroupBoundaries(AxisType axisType) 
    {
      if (axisType == AxisType.Scan) {
        _positionAccessorBuilder
          .WithBoundaries(_currentGroupScanDataCursorBoundary.Boundary)
          .WithResolution(_currentGroupScanDataCursorBoundary.Resolution);
      } else if (axisType == AxisType.VolumetricScan) {
        if (_groups.GetCurrentGroup().FormationSettings.Type.Value != FormationType.TotalFocusingMethod) {
          return;
        }
        // Each delegate calls GetCurrentGroup again, so the bounds follow a change of current
        // group. The maximum is reduced by EpsilonEndTfmZone, unlike the explicit-group version in
        // CreateAccessor.
        var boundary = new FullBoundaryDelegated<double>(
          () => _groups.GetCurrentGroup().FormationSettings.TotalFocusingMethod.Value.ComputationZone.IndexMinimum.Value.Convert(
            _groups.GetCurrentGroup().FormationSettings.TotalFocusingMethod.Value.ComputationZone.IndexMinimum.Unit,
            UnitType.Millimeter),
          () => (_groups.GetCurrentGroup().FormationSettings.TotalFocusingMethod.Value.ComputationZone.IndexMaximum.Value - EpsilonEndTfmZone).Convert(
            _groups.GetCurrentGroup().FormationSettings.TotalFocusingMethod.Value.ComputationZone.IndexMaximum.Unit,
            UnitType.Millimeter));
        _positionAccessorBuilder.WithBoundaries(boundary);
      }
    }

    #region Properties Creation
    /// <summary>
    /// Defaults to Individual, with Individual and Paired as the only choices. Both the value and
    /// the property are registered in _disposables so Dispose releases them.
    /// </summary>
    private ChoiceProperty<CursorMovingMode> CreateMovingModeProperty() {
      ChoiceValue<CursorMovingMode> value = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<CursorMovingMode>(null, nameof(CreateMovingModeProperty))
        .SetValue(CursorMovingMode.Individual)
        .SetAvailableItemsLocal(
          new List<CursorMovingMode> {
            CursorMovingMode.Individual,
            CursorMovingMode.Paired
          })
        .BuildResult("MovingMode_Value");
      ChoiceProperty<CursorMovingMode> property = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<CursorMovingMode>(null, nameof(CreateMovingModeProperty))
        .SetSourceValue(value)
        .BuildResult("MovingMode_Property");
      property.UpdateDebugInformation(GetType().FullName, nameof(CreateMovingModeProperty));
      _disposables.Add(value);
      _disposables.Add(property);
      return property;
    }

    /// <summary>
    /// Builds a property backed by sourceValue and registers it for disposal. It is used for both
    /// the scan and the index seekable properties.
    /// </summary>
    private ValueProperty<bool> CreateIsScanDataSeekableProperty(IObservableValue<bool> sourceValue) {
      ValueProperty<bool> property = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(null, nameof(CreateIsScanDataSeekableProperty))
        .SetSourceValue(sourceValue)
        .BuildResult("IsScanDataSeekable_Value");
      _disposables.Add(property);
      return property;
    }
    #endregion

    #region UnitConverterAccessor Methods
    /// <summary>
    /// Throws InvalidOperationException for an unknown ID. Returns null when the group has no
    /// internal ultrasound formation, because of the null-conditional access.
    /// </summary>
    private IUnitConverter<double> GetUltrasoundUnitConverter(uint groupId) {
      if (!_groups.TryGetById(groupId, out IInternalGroup group)){
        throw new InvalidOperationException($"Cannot find group with ID {groupId}.");
      }
      IInternalUltrasoundFormation ultrasoundFormation = group.InternalFormationSettings.GetInternalUltrasoundFormation();
      return ultrasoundFormation?.InternalAScanWindow.UltrasoundUnitTypeSettings.DepthCursorUnitConverter;
    }

    private IUnitConverter<double> GetCurrentGroupUltrasoundUnitConverter() {
      IInternalUltrasoundFormation ultrasoundFormation = _groups.GetCurrentGroup().InternalFormationSettings.GetInternalUltrasoundFormation();
      return ultrasoundFormation?.InternalAScanWindow.UltrasoundUnitTypeSettings.DepthCursorUnitConverter;
    }
    #endregion

    #region Utilities
    private static FormationType GetFormationType(IGroup group) {
      return group.FormationSettings.Type.Value;
    }

    /// <summary>
    /// Returns null rather than throwing when the group has no internal ultrasound formation; that
    /// null then becomes part of the cache key.
    /// </summary>
    private static UltrasoundCorrectionType? GetUltrasoundCorrectionType(IInternalGroup internalGroup) {
      IInternalUltrasoundFormation internalUltrasoundFormation = internalGroup.InternalFormationSettings.GetInternalUltrasoundFormation();
      return internalUltrasoundFormation?.InternalAScanWindow.UltrasoundCorrectionType.Value;
    }

    #endregion
    #endregion
  }
}
