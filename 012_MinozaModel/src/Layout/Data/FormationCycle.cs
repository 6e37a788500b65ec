using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Data;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Data;
using Minoza.Model.Layout.Axes;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    ///     Presents a <see cref="IAScanFormation"/> as a <see cref="IFormationCycle"/>.
    /// </summary>
    internal class FormationCycle : IFormationCycle
    {
        /// <summary>
        ///     A set of composite objects, to be disposed when disposing this instance.
        /// </summary>
        private DisposableComposite _disposableComposite;

        /// <summary>
        ///     A enumerator for all stored instances in <see cref="_lineSegmentCollections"/>.
        /// </summary>
        /// <remarks>
        ///     This is used to optimize performance when updating the <see cref="_lineSegmentCollections"/>.
        ///     The enumerator is initialized once and is kept in memory while this instance is alive.
        /// </remarks>
        private IEnumerator<IUpdatableTwoDimensionalLineWithPaletteCollection> _updatableLineEnumerator;

        /// <summary>
        ///     A collection of line collections with
        ///     the percentage mode applied.
        /// </summary>
        /// <remarks>
        ///     It's keys are the Context ID's associated with each instance.
        /// </remarks>
        private readonly CovariantDictionary<int, ITwoDimensionalLineWithPaletteCollection, IUpdatableTwoDimensionalLineWithPaletteCollection> _lineSegmentCollections;

        /// <summary>
        ///     The horizontal axis of this <see cref="FormationCycle"/>, when adapting business axis.
        /// </summary>
        private readonly BusinessAxisAdapter _xAxisAdapter;

        /// <summary>
        /// Always set for the three known correction levels; for any other level it stays null and
        /// UpdateSource fails on it.
        /// </summary>
        private readonly BusinessAxisAdapter _yAxisAdapter;

        /// <summary>
        ///     Gets the business axis used to update the <see cref="_yAxisAdapter"/> from the specified <see cref="IAScanFormation"/>.
        /// </summary>
        private readonly Func<IAScanFormation, IReadOnlyAxis> _businessAxisAccessor;

        /// <summary>
        ///     The <see cref="IAScanFormation"/>'s correction level.
        /// </summary>
        private readonly UltrasoundPositionCorrectionLevel _correctionLevel;

        /// <summary>
        ///     A boolean indicating whether formations should use either
        ///     a <see cref="TwoDimensionalLineWithPaletteCollection"/> (when <see langword="true"/>),
        ///     or a <see cref="TwoDimensionalLineWithPaletteCollectionSingleLine"/> (when <see langword="false"/>).
        /// </summary>
        private readonly bool _useLegs;

        private readonly float _amplitudePaletteStart;

        private readonly float _amplitudePaletteEnd;

        /// <summary>
        ///     Gets the percentage mode for this <see cref="FormationCycle"/>.
        /// </summary>
        /// <remarks>
        ///     This value is used when a line has no data.
        /// </remarks>
        public float PercentageMode { get; }

        /// <summary>
        ///     Gets the collections associated to their context ID.
        /// </summary>
        public IReadOnlyDictionary<int, ITwoDimensionalLineWithPaletteCollection> LineCollections => _lineSegmentCollections;

        /// <summary>
        ///     Gets the axis to be shared among all formations.
        /// </summary>
        public IAxis XAxis { get; }

        /// <summary>
        ///     Gets the axis to be shared among all formations.
        /// </summary>
        public IAxis YAxis { get; }

        public FormationCycle(IAScanFormation aScanFormation, IAxis horizontalAxis, float percentageMode, bool useLegs, float amplitudePaletteStart, float amplitudePaletteEnd)
        {
            _useLegs = useLegs;
            _amplitudePaletteStart = amplitudePaletteStart;
            _amplitudePaletteEnd = amplitudePaletteEnd;
            PercentageMode = percentageMode;

            _disposableComposite = new DisposableComposite();

            // Without an explicit axis the X axis follows the formation's surface axis on each
            // update; with one, the given axis is wrapped in metric units and is not updated here.
            if (horizontalAxis == null)
            {
                _xAxisAdapter = new BusinessAxisAdapter(aScanFormation.AngleCorrectedSurfaceAxis);
                XAxis = _xAxisAdapter;
            }
            else
            {
                var unitConvertedAxis = new UnitConvertibleAxis(horizontalAxis, UnitType.Millimeter);
                // The wrapper is owned by this cycle and disposed with it; the wrapped axis itself
                // is not.
                _disposableComposite.Add(unitConvertedAxis);
                XAxis = unitConvertedAxis;
            }

            // The Y axis kind is taken from the first channel only; the other channels are assumed
            // to share that correction level.
            _correctionLevel = aScanFormation.ElementAt(0).CorrectionLevel;

            switch(_correctionLevel)
            {
                case UltrasoundPositionCorrectionLevel.VolumeCorrected:
                    _yAxisAdapter = new BusinessAxisAdapter(aScanFormation.VolumeDepthAxis);
                    _businessAxisAccessor = formation => formation.VolumeDepthAxis;
                    break;

                case UltrasoundPositionCorrectionLevel.AngleCorrected:
                    _yAxisAdapter = new BusinessAxisAdapter(aScanFormation.AngleCorrectedDepthAxis);
                    _businessAxisAccessor = formation => formation.AngleCorrectedDepthAxis;
                    break;

                case UltrasoundPositionCorrectionLevel.SoundPath:
                    _yAxisAdapter = new BusinessAxisAdapter(aScanFormation.HalfPathDistanceAxis);
                    _businessAxisAccessor = formation => formation.HalfPathDistanceAxis;
                    break;
            }

            YAxis = _yAxisAdapter;

            // The dictionary is presized to the channel count; keys are context IDs cast from uint
            // to int.
            _lineSegmentCollections = new CovariantDictionary<int, ITwoDimensionalLineWithPaletteCollection, IUpdatableTwoDimensionalLineWithPaletteCollection>(aScanFormation.Count);
            CreateLineSegmentCollections(aScanFormation, _lineSegmentCollections);
        }

        /// <summary>
        ///     Updates the collections of each AScan idx with a new AScan.
        /// </summary>
        public void UpdateSource(IAScanFormation aScanFormation)
        {
            // A change in channel count or context IDs rebuilds all line collections with this
            // cycle's fixed settings; otherwise they are updated in place.
            if (aScanFormation.Count != _lineSegmentCollections.Count
                || aScanFormation.Keys.Any(contextID => !_lineSegmentCollections.ContainsKey((int) contextID)))
            {
                // The stale enumerator is removed from disposal because
                // CreateLineSegmentCollections registers a fresh one for the rebuilt dictionary.
                _disposableComposite.Remove(_updatableLineEnumerator);
                _lineSegmentCollections.Clear();
                CreateLineSegmentCollections(aScanFormation, _lineSegmentCollections);
            }
            else
            {
                // Uses a single instance of an enumerator to avoid creating another dictionary enumeration
                // each time that this method is called.
                _updatableLineEnumerator.Reset();
                while(_updatableLineEnumerator.MoveNext())
                {
                    _updatableLineEnumerator.Current?.UpdateSource(aScanFormation);
                }
            }

            // Null when an explicit horizontal axis was supplied, so that axis is left unchanged.
            _xAxisAdapter?.Update(aScanFormation.AngleCorrectedSurfaceAxis);
            _yAxisAdapter.Update(_businessAxisAccessor(aScanFormation));
        }

        public void Dispose()
        {
            _disposableComposite?.Dispose();
            _disposableComposite = null;
        }

        /// <summary>
        ///     Creates the line collections of the specified <paramref name="aScanFormation"/>.
        /// </summary>
        private void CreateLineSegmentCollections(IAScanFormation aScanFormation, CovariantDictionary<int, ITwoDimensionalLineWithPaletteCollection, IUpdatableTwoDimensionalLineWithPaletteCollection> destinationDictionary)
        {
            if (_useLegs)
            {
                // For each AScan (channel) create a line collection
                foreach (uint contextID in aScanFormation.Keys)
                {
                    var lineCollection = new TwoDimensionalLineWithPaletteCollection(contextID, PercentageMode, aScanFormation, _amplitudePaletteStart, _amplitudePaletteEnd);
                    destinationDictionary.Add((int) contextID, lineCollection);
                }
            }
            else
            {
                foreach (uint contextID in aScanFormation.Keys)
                {
                    var lineCollection = new TwoDimensionalLineWithPaletteCollectionSingleLine(contextID, PercentageMode, aScanFormation, _amplitudePaletteStart, _amplitudePaletteEnd);
                    destinationDictionary.Add((int) contextID, lineCollection);
                }
            }
            // One cached values enumerator is reused by UpdateSource and disposed together with
            // this cycle.
            _updatableLineEnumerator = _lineSegmentCollections.Values.GetEnumerator();
            _disposableComposite.Add(_updatableLineEnumerator);
        }

        /// <summary>
        ///     Checks whether the specified <paramref name="aScanFormation"/> can be constructed into a valid formation data.
        /// </summary>
        /// <remarks>
        ///     A <see cref="IAScanFormation"/> is valid to be constructed into a <see cref="IFormationCycle"/>
        ///     if its <see cref="UltrasoundPositionCorrectionLevel"/> is the same for all channels.
        /// </remarks>
        private static bool IsFormationValid(IAScanFormation aScanFormation)
        {
            if (aScanFormation == null)
            {
                return false;
            }

            // Zero or one channel cannot have mismatched correction levels, so it is valid.
            if (aScanFormation.Count <= 1)
            {
                return true;
            }

            UltrasoundPositionCorrectionLevel? firstCorrectionLevel = null;

            foreach (var businessAScan in aScanFormation.Values)
            {
                if (!firstCorrectionLevel.HasValue)
                {
                    firstCorrectionLevel = businessAScan.CorrectionLevel;
                    continue;
                }

                if (firstCorrectionLevel != businessAScan.CorrectionLevel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     Checks whether the specified <paramref name="aScanFormation"/> is compatible with this instance.
        /// </summary>
        private bool IsFormationCompatible(IAScanFormation aScanFormation)
        {
            if (!IsFormationValid(aScanFormation))
            {
                return false;
            }

            // Compares against channel 0, the same channel the constructor used to choose the Y
            // axis.
            return _correctionLevel == aScanFormation.ElementAt(0).CorrectionLevel;
        }
    }
}
