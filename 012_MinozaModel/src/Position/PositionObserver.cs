/*
 * Builds position accessors for one group, one for each of eight axis and position pairs, in the
 * chosen unit (millimeters by default). It keeps their Position properties in a nested dictionary
 * for lookup and subscribes one caller action to value changes on each. InitializeWithGroup must
 * run before FindPosition returns anything. Calling it again, or calling Dispose, disposes the
 * previous accessors and triggers and empties the lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Position;

namespace Minoza.Model.Position
{
    internal class PositionObserver : IDisposable
    {
        private readonly IPositionAccessorBuilder _positionAccessorBuilder;
        private readonly UnitType _unitType;
        private readonly DisposableComposite _disposables;

        private IGroup _selectedGroup;

        /// <summary>
        /// Outer keys are every AxisType value, added once in the constructor. The inner
        /// dictionaries map Reference or Measure to the current group's Position property and stay
        /// empty until InitializeWithGroup runs.
        /// </summary>
        private Dictionary<AxisType, Dictionary<PositionType, INumericProperty<double>>> _positions;

        public PositionObserver(IPositionAccessorBuilder positionAccessorBuilder, UnitType unitType = UnitType.Millimeter)
        {
            _positionAccessorBuilder = positionAccessorBuilder;
            _unitType = unitType;

            InitializePositionsDictionary();

            _disposables = new DisposableComposite();
        }

        private void InitializePositionsDictionary()
        {
            _positions = new Dictionary<AxisType, Dictionary<PositionType, INumericProperty<double>>>();
            foreach (AxisType axisType in Enum.GetValues(typeof(AxisType)))
            {
                _positions.Add(axisType, new Dictionary<PositionType, INumericProperty<double>>());
            }
        }

        /// <summary>
        /// Calling this again with another group tears down the previous accessors and triggers and
        /// rebuilds all eight positions. The same action is subscribed to every position and
        /// receives only the new value, not which position changed.
        /// </summary>
        public void InitializeWithGroup(IGroup group, Action<double> onPositionChangedAction)
        {
            _selectedGroup = group;
            InitializeCursorPositions(onPositionChangedAction);
        }

        private void InitializeCursorPositions(Action<double> onPositionChangedAction)
        {
            ClearDisposables();
            ResetPositionsDictionary();

            InitializeCursorPosition(AxisType.Scan, PositionType.Reference, onPositionChangedAction);
            InitializeCursorPosition(AxisType.Scan, PositionType.Measure, onPositionChangedAction);
            InitializeCursorPosition(AxisType.Index, PositionType.Reference, onPositionChangedAction);
            InitializeCursorPosition(AxisType.Index, PositionType.Measure, onPositionChangedAction);
            InitializeCursorPosition(AxisType.VolumetricIndex, PositionType.Measure, onPositionChangedAction);
            InitializeCursorPosition(AxisType.VolumetricIndex, PositionType.Reference, onPositionChangedAction);
            InitializeCursorPosition(AxisType.Ultrasound, PositionType.Measure, onPositionChangedAction);
            InitializeCursorPosition(AxisType.Ultrasound, PositionType.Reference, onPositionChangedAction);
        }

        private void ClearDisposables()
        {
            // Disposing and then clearing lets the next initialization fill the composite again.
            // When it is empty, nothing is done.
            if (_disposables.Any() == true)
            {
                _disposables.Dispose();
                _disposables.Clear();
            }
        }

        private void ResetPositionsDictionary()
        {
            foreach (var axisTypeDictionary in _positions)
            {
                axisTypeDictionary.Value.Clear();
            }
        }

        private void InitializeCursorPosition(AxisType axisType, PositionType positionType, Action<double> action)
        {
            var accessor = GetDistancePositionAccessor(axisType, positionType);

            // Dictionary.Add throws on a duplicate position type, which is why the inner
            // dictionaries are reset before these calls.
            _positions[axisType].Add(positionType, accessor.Position);
            _disposables.Add(accessor);
            _disposables.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(accessor.Position, action));
        }

        private IPositionAccessor GetDistancePositionAccessor(AxisType axisType, PositionType positionType)
        {
            // Reset clears whatever the shared builder kept from the previous call. A null group
            // passed to InitializeWithGroup fails here when ID is read. The debug name reads, for
            // example, "Scan Reference reading accessor".
            return _positionAccessorBuilder
                .Reset()
                .FromGroup(_selectedGroup.ID)
                .FromAxisType(axisType)
                .FromPositionType(positionType)
                .WithUnit(_unitType)
                .Build(string.Format("{0} {1} reading accessor", axisType, positionType));
        }

        public INumericProperty<double> FindPosition(AxisType axisType, PositionType positionType)
        {
            INumericProperty<double> foundedPosition = null;
            // Returns null for any pair that has not been initialized, which is every pair before
            // InitializeWithGroup.
            if (_positions.ContainsKey(axisType) && _positions[axisType].ContainsKey(positionType))
            {
                foundedPosition = _positions[axisType][positionType];
            }

            return foundedPosition;
        }

        public void Dispose()
        {
            ResetPositionsDictionary();
            ClearDisposables();
        }
    }
}
