/*
 * Creates and owns every position of one group, 21 in all, each sharing the same
 * model-setup-changed callback. Defaults are read from the A-scan window and the data area once,
 * at construction. Extraction turns the positions into a sorted GroupPositionSetup. Application
 * matches setup entries by axis and position type and adds any pair it cannot find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore;
using Minoza.Model.Data;
using Minoza.Model.File;
using Minoza.Model.Setup;
using Minoza.Model.UltrasoundTechnology;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;
using IAScanWindow = Minoza.Model.UltrasoundTechnology.IAScanWindow;

namespace Minoza.Model.Position {
  /// <summary>
  /// Holds one position per axis and position type for a group: measure and reference for nine
  /// axes, and data positions for Scan, VelocityScan and Index.
  /// </summary>
  internal class GroupPositionCollection : IGroupPositionCollection {
    private readonly uint _groupId;
    private readonly Action _notifyModelSetupChanged;
    private readonly List<Position> _positionList = new List<Position>();
    private readonly IDataArea _dataArea;
    /// <summary>
    /// Null when no A-scan window was given, in which case GetAscanStart and GetAscanRange read 0.
    /// </summary>
    private readonly BaseUtil.Net.Value.Presentation.INumericProperty<double> _aScanStart;
    private readonly BaseUtil.Net.Value.Presentation.INumericProperty<double> _aScanRange;

    public GroupPositionCollection(uint groupId, Action notifyModelSetupChanged, IDataArea dataArea, IAScanWindow aScanWindow) {
      notifyModelSetupChanged.ThrowIfNull(nameof(notifyModelSetupChanged));
      dataArea.ThrowIfNull(nameof(dataArea));
      _groupId = groupId;
      _notifyModelSetupChanged = notifyModelSetupChanged;
      _dataArea = dataArea;
      _aScanStart = aScanWindow?.Start;
      _aScanRange = aScanWindow?.Range;
      CreateAllMeasurePositions();

      CreateAllReferencePositions();

      CreateAllDataPositions();
    }

    /// <summary>
    /// Returns a new list on each call, empty when nothing matches. ApplySetup treats more than one
    /// match as an error.
    /// </summary>
    public List<Position> GetPositions(AxisType axisType, PositionType positionType) {
      return _positionList.Where(position => position.ReferenceAxisType == axisType).Where(position => position.Type == positionType).ToList();
    }

    public IReadOnlyList<IEditablePosition> GetEditablePositions(AxisType axisType, PositionType type) {
      return GetPositions(axisType, type);
    }

    /// <summary>
    /// Sorting by type and then axis gives the extracted setup a fixed order. The order does not
    /// depend on creation order or on positions appended by ApplySetup.
    /// </summary>
    public GroupPositionSetup ExtractSetup() {
      var setup = new GroupPositionSetup();
      foreach (var position in _positionList.OrderBy(position => position.Type).ThenBy(position => position.ReferenceAxisType)) {
        setup.Positions.Add(position.ExtractSetup());
      }

      return setup;
    }

    /// <summary>
    /// A null setup or null position list is ignored. An unknown axis and type pair becomes a new
    /// position with the entry's value. A single match takes the entry's value and raises its
    /// PositionChanged. Two or more matches throw, and entries handled before the throw stay
    /// applied.
    /// </summary>
    public void ApplySetup(GroupPositionSetup newSetup) {
      if (newSetup?.Positions == null) {
        return;
      }

      foreach (var position in newSetup.Positions) {
        var axisType = SetupEnumsConverter.Convert(position.ReferenceAxisType);
        var type = SetupEnumsConverter.Convert(position.Type);

        var positions = GetPositions(axisType, type);
        if (positions.Count <= 0) {
          // Created directly with the stored value, so no change event or callback fires for it.
          _positionList.Add(new Position(axisType, type, _groupId, position.Value, _notifyModelSetupChanged));
          continue;
        }

        if (positions.Count > 1) {
          throw new ArgumentException($"{nameof(GroupPositionCollection)} : There should be only one position with the following types : Group - {_groupId}, Axis - {axisType}, Position - {type}. Quantity of positions : {positions.Count}");
        }

        positions[0].ApplySetup(position);
      }
    }

    /// <summary>
    /// Compares against a fresh extraction. A null argument throws NullReferenceException.
    /// </summary>
    public bool CompareSetup(GroupPositionSetup setupToCompare) {
      return setupToCompare.Equals(ExtractSetup());
    }

    private void CreateAllMeasurePositions() {
      CreatePosition(AxisType.Amplitude, PositionType.Measure);
      CreatePosition(AxisType.Ultrasound, PositionType.Measure);
      CreatePosition(AxisType.Scan, PositionType.Measure);
      CreatePosition(AxisType.VolumetricScan, PositionType.Measure);
      CreatePosition(AxisType.Vpa, PositionType.Measure);
      CreatePosition(AxisType.Angle, PositionType.Measure);
      CreatePosition(AxisType.Index, PositionType.Measure);
      CreatePosition(AxisType.VolumetricIndex, PositionType.Measure);
      CreatePosition(AxisType.VolumetricDepth, PositionType.Measure);
    }

    private void CreateAllReferencePositions() {
      CreatePosition(AxisType.Amplitude, PositionType.Reference);
      CreatePosition(AxisType.Ultrasound, PositionType.Reference);
      CreatePosition(AxisType.Scan, PositionType.Reference);
      CreatePosition(AxisType.VolumetricScan, PositionType.Reference);
      CreatePosition(AxisType.Vpa, PositionType.Reference);
      CreatePosition(AxisType.Angle, PositionType.Reference);
      CreatePosition(AxisType.Index, PositionType.Reference);
      CreatePosition(AxisType.VolumetricIndex, PositionType.Reference);
      CreatePosition(AxisType.VolumetricDepth, PositionType.Reference);
    }

    private void CreateAllDataPositions() {
      CreatePosition(AxisType.Scan, PositionType.Data);
      CreatePosition(AxisType.VolumetricScan, PositionType.Data);
      CreatePosition(AxisType.Index, PositionType.Data);
    }

    private void CreatePosition(AxisType axisType, PositionType positionType) {
      var defaultValue = GetDefaultValue(axisType, positionType);
      var position = new Position(axisType, positionType, _groupId, defaultValue, _notifyModelSetupChanged);
      _positionList.Add(position);
    }

    /// <summary>
    /// Amplitude measure defaults to 100. Ultrasound reference and measure sit one third and two
    /// thirds into the A-scan window, so start 10 and range 30 give 20 and 30. Index measure and
    /// reference start at the data area's scan start, and everything else is 0.
    /// </summary>
    private double GetDefaultValue(AxisType axisType, PositionType positionType) {
      if (axisType == AxisType.Amplitude && positionType == PositionType.Measure) {
        return 100;
      }
      if (axisType == AxisType.Ultrasound && positionType == PositionType.Reference) {
        return GetAscanRange() * (1d / 3) + GetAscanStart();
      }
      if (axisType == AxisType.Ultrasound && positionType == PositionType.Measure) {
        return GetAscanRange() * (2d / 3) + GetAscanStart();
      }
      if (axisType == AxisType.Index && positionType != PositionType.Data) {
        return _dataArea.ScanStart.Value;
      }
      return 0;
    }

    /// <summary>
    /// A missing window counts as range 0 and start 0, so both ultrasound defaults become 0.
    /// </summary>
    private double GetAscanRange() {
      return _aScanRange != null ? _aScanRange.Value : 0;
    }

    private double GetAscanStart() {
      return _aScanStart != null ? _aScanStart.Value : 0;
    }
  }
}
