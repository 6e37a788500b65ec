/*
 * Holds one axis linker per axis type in a dictionary and passes zoom operations to all of them.
 * Once a linker is registered with AddLinker, removing it, clearing the collection or disposing
 * the collection disposes that linker. AddZooms, RemoveZooms and ClearZooms send a Zooms object,
 * or the request to drop all of them, to every registered linker. As a result, a Zooms added here
 * is tracked on each axis at once.
 */
using BaseUtil.Net.Extensions;
using Minoza.Model.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    /// <summary>
    /// <see cref="IAxisTypeZoomAndPanLinker"/> are grouped per <see cref="AxisType"/> :
    /// <list type="bullet">
    ///     <item>
    ///         <term><see cref="AxisType.HORIZONTAL"/></term>
    ///         <description>handles manipulations for horizontal ruler, and put the result as the input of the ruler</description>
    ///     </item>
    ///     <item>
    ///         <term><see cref="AxisType.VERTICAL"/></term>
    ///         <description>handles manipulations for vertical ruler, and put the result as the input of the ruler</description>
    ///     </item>
    /// </list>
    /// </summary>
    internal sealed class ZoomAndPanLinkerCollection : IZoomAndPanLinkerCollection
    {
        /// <summary>
        /// Keyed by axis type. A given linker instance may appear under only one key, which
        /// AddLinker enforces.
        /// </summary>
        private readonly Dictionary<AxisType, IAxisTypeZoomAndPanLinker> _linkers;

        public ZoomAndPanLinkerCollection()
        {
            _linkers = new Dictionary<AxisType, IAxisTypeZoomAndPanLinker>();
        }

        #region IEnumerable<KeyValuePair<AxisType,IAxisTypeZoomAndPanLinker>>

        public IEnumerator<KeyValuePair<AxisType, IAxisTypeZoomAndPanLinker>> GetEnumerator()
        {
            return _linkers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerable<KeyValuePair<AxisType,IAxisTypeZoomAndPanLinker>>

        #region IZoomAndPanLinkerCollection

        /// <inheritdoc />
        public bool TryGet(AxisType axisType, out IAxisTypeZoomAndPanLinker axisTypeLinker)
        {
            return _linkers.TryGetValue(axisType, out axisTypeLinker);
        }

        /// <inheritdoc />
        public void AddLinker(AxisType axisType, IAxisTypeZoomAndPanLinker axisTypeLinker)
        {
            // Rejects null and any instance already registered under an axis. Dictionary.Add then
            // throws ArgumentException if the axis already has a linker.
            EnsureCanAdd(axisTypeLinker);
            _linkers.Add(axisType, axisTypeLinker);
        }

        /// <inheritdoc />
        public void RemoveLinker(AxisType axisType)
        {
            if (!_linkers.TryGetValue(axisType, out IAxisTypeZoomAndPanLinker linker))
            {
                return;
            }

            // The linker is disposed before it leaves the dictionary. An axis with no linker is
            // ignored.
            linker.Dispose();
            _linkers.Remove(axisType);
        }

        /// <inheritdoc />
        public void RemoveLinker(IAxisTypeZoomAndPanLinker axisTypeLinker)
        {
            // Finds the keys by instance, because the dictionary is keyed by axis and not by
            // linker.
            List<AxisType> axisTypes = _linkers
                .Where(pair => pair.Value == axisTypeLinker)
                .Select(pair => pair.Key)
                .ToList();

            if (!axisTypes.Any())
            {
                return;
            }

            // AddLinker refuses an instance that is already present, so at most one key is
            // expected here, and more than one throws.
            if (axisTypes.Count > 1)
            {
                throw new InvalidOperationException("Should not get twice the same instance");
            }

            AxisType axisType = axisTypes.First();
            RemoveLinker(axisType);
        }

        /// <inheritdoc />
        public void ClearLinkers()
        {
            // Disposes every linker before emptying the dictionary, which leaves the collection
            // able to take new AddLinker calls.
            foreach (IAxisTypeZoomAndPanLinker linker in _linkers.Values)
            {
                linker.Dispose();
            }
            _linkers.Clear();
        }

        /// <inheritdoc />
        public void AddZooms(IZooms zooms)
        {
            // With no linkers registered, this method and the other Zooms methods do nothing.
            foreach (IAxisTypeZoomAndPanLinker linker in _linkers.Values)
            {
                linker.Add(zooms);
            }
        }

        /// <inheritdoc />
        public void RemoveZooms(IZooms zooms)
        {
            foreach (IAxisTypeZoomAndPanLinker linker in _linkers.Values)
            {
                linker.Remove(zooms);
            }
        }

        /// <inheritdoc />
        public void ClearZooms()
        {
            foreach (IAxisTypeZoomAndPanLinker linker in _linkers.Values)
            {
                linker.Clear();
            }
        }

        #endregion IZoomAndPanLinkerCollection

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposal does the same as ClearLinkers, so the collection itself still accepts
            // linkers afterwards.
            ClearLinkers();
        }

        private void EnsureCanAdd(IAxisTypeZoomAndPanLinker axisTypeLinker)
        {
            axisTypeLinker.ThrowIfNull(nameof(axisTypeLinker));

            if (Contains(axisTypeLinker))
            {
                throw new ArgumentException("This linker is already present.");
            }
        }

        private bool Contains(IAxisTypeZoomAndPanLinker axisTypeLinker)
        {
            // Compares by reference, so an equal but distinct linker is allowed.
            return _linkers.Any(pair => ReferenceEquals(pair.Value, axisTypeLinker));
        }

    }
}
