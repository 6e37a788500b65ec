/*
 * Keeps a total focusing method view's index and depth axes aligned with a computation zone. Each
 * axis Start becomes the zone minimum converted to the axis unit, and its Range becomes maximum
 * minus minimum, each bound converted separately. For raster inspections with
 * usePatchAxisInRaster, the index axis instead takes the group data area's index start and the
 * patch's index range, and re-syncs on each Changed event of the patch index axis. Index writes
 * happen only when the update-index flag is set, while depth is written whenever a depth axis
 * exists. BindToConfiguration must run before Update, which reads the stored references.
 */
using BaseUtil.Net.Data;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Axes;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class TotalFocusingMethodAxisSynchronizer : IDisposable
    {
        private readonly DisposableComposite _disposablesIndexAxis = new DisposableComposite();
        private IComputationZone _computationZone;
        private IInternalInspection _inspection;
        private IAxis _indexAxis;
        private IAxis _depthAxis;
        private bool _usePatchAxisInRaster;
        private IReadOnlyAxis _rasterIndexAxisSource;
        private IDataArea _groupDataArea;
        /// <summary>
        /// Gates every index-axis write; depth updates ignore it.
        /// </summary>
        private bool _updateIndex;

        public TotalFocusingMethodAxisSynchronizer(bool updateIndex = false)
        {
            _updateIndex = updateIndex;
        }

        public void ChangeUpdateIndex(bool updateIndex)
        {
            _updateIndex = updateIndex;
        }

        /// <summary>
        /// computationZone must be non-null. Index and depth axes may be null, in which case that
        /// axis is left untouched during binding.
        /// </summary>
        public void BindToConfiguration(IInternalInspection inspection, IComputationZone computationZone, IAxis indexAxis, IAxis depthAxis, IDataArea groupDataArea, bool usePatchAxisInRaster = false)
        {
            computationZone.ThrowIfNull();
            _usePatchAxisInRaster = usePatchAxisInRaster;

            _inspection = inspection;
            _computationZone = computationZone;
            _indexAxis = indexAxis;
            _depthAxis = depthAxis;
            _groupDataArea = groupDataArea;
            UpdateIndexSource();
            if (_depthAxis is not null)
            {
                UpdateDepthMinimum();
            }
        }

        private void UpdateIndexSource()
        {
            if (_indexAxis is not null)
            {
                // On a rebind, the old patch handler is detached before the new one is attached,
                // so repeated binds do not stack handlers.
                if (_usePatchAxisInRaster && _inspection.Type.Value == InspectionType.Raster)
                {
                    UpdateIndexMinimumRaster();
                    if (_rasterIndexAxisSource is not null)
                    {
                        _rasterIndexAxisSource.Changed -= PatchIndexAxis_Changed;
                    }
                    _rasterIndexAxisSource = _inspection.InternalPatch.IndexAxis;
                    _rasterIndexAxisSource.Changed += PatchIndexAxis_Changed;
                }
                else
                {
                    UpdateIndexMinimum();
                }
            }
        }

        private void PatchIndexAxis_Changed(object obj)
        {
            UpdateIndexMinimumRaster();
        }

        public void Dispose()
        {
            DisposeIndex();
        }

        /// <summary>
        /// Recomputes both axes from the current zone or patch values without changing
        /// subscriptions.
        /// </summary>
        public void Update()
        {
            if (_usePatchAxisInRaster && _inspection.Type.Value == InspectionType.Raster)
            {
                UpdateIndexMinimumRaster();
            }
            else
            {
                UpdateIndexMinimum();
            }

            if (_depthAxis is not null)
            {
                UpdateDepthMinimum();
            }
        }

        /// <summary>
        /// Detaches the patch handler and forgets its source, so later patch changes stop writing
        /// the index axis.
        /// </summary>
        private void DisposeIndex()
        {
            _disposablesIndexAxis?.Dispose();
            if (_rasterIndexAxisSource is not null)
            {
                _rasterIndexAxisSource.Changed -= PatchIndexAxis_Changed;
                _rasterIndexAxisSource = null;
            }
        }

        private void UpdateIndexMinimum()
        {
            if (!_updateIndex)
            {
                return;
            }
            _indexAxis.Start.Value = GetConvertedValue(_computationZone.VolumetricIndexMinimum, _indexAxis.Start);
            UpdateIndexRange();
        }

        private void UpdateIndexMinimumRaster()
        {
            if (!_updateIndex)
            {
                return;
            }
            _indexAxis.Start.Value = _groupDataArea.IndexStart.Value;
            UpdateIndexRangeRaster();
        }

        private void UpdateIndexRangeRaster()
        {
            _indexAxis.Range.Value = _inspection.InternalPatch.IndexRange.Value;
        }

        /// <summary>
        /// Example: a zone index minimum of 10 and maximum of 50, both in the axis Range unit,
        /// gives a range of 40.
        /// </summary>
        private void UpdateIndexRange()
        {
            _indexAxis.Range.Value =
                GetConvertedValue(_computationZone.VolumetricIndexMaximum, _indexAxis.Range) -
                GetConvertedValue(_computationZone.VolumetricIndexMinimum, _indexAxis.Range);
        }

        private void UpdateDepthMinimum()
        {
            _depthAxis.Start.Value = GetConvertedValue(_computationZone.VolumetricDepthMinimum, _depthAxis.Start);
            UpdateDepthRange();
        }

        private void UpdateDepthRange()
        {
            _depthAxis.Range.Value =
                GetConvertedValue(_computationZone.VolumetricDepthMaximum, _depthAxis.Range) -
                GetConvertedValue(_computationZone.VolumetricDepthMinimum, _depthAxis.Range);
        }

        /// <summary>
        /// Converts the source value from its own unit to the destination's unit; the destination's
        /// current value is not read.
        /// </summary>
        private static double GetConvertedValue(INumericProperty<double> source, INumericProperty<double> destination)
        {
            return UnitUtils.Convert(source.Value, source.Unit, destination.Unit);
        }
    }
}
