/*
 * Creates cursor overlays for display axes from cursor settings grouped by axis type.
 * AddConfiguration files each setting under an axis type. TryCreate looks up the list for the
 * display axis's reference axis type and keeps the settings whose usage matches. It builds a
 * cursor only when exactly one matches; the cursor is colored by usage, drawn across the axis and
 * made visible according to the showCursors delegate at that moment. The two overload sets differ
 * only in the cursor's source: a numeric property, or a position accessor that the factory
 * disposes when it was handed ownership but builds no cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.Data;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.Position;
using BaseUtil.Net.Extensions;

namespace Minoza.Model.Layout.Factories
{
    internal class CursorFactory : ICursorFactory
    {
        /// <summary>
        /// Lists are created on first add by GetCursorConfigurationList; an axis type with no list
        /// means no cursors for that axis.
        /// </summary>
        private readonly Dictionary<AxisType, List<LayoutCursor>> _availableConfigurations;
        /// <summary>
        /// Called once per cursor built, so a change in its result affects only cursors built
        /// afterwards.
        /// </summary>
        private readonly Func<bool> _showCursors;
        public CursorFactory(Func<bool> showCursors)
        {
            if (showCursors == null)
                throw new ArgumentNullException("showCursors");

            this._showCursors = showCursors;
            this._availableConfigurations = new Dictionary<AxisType, List<LayoutCursor>>();
        }

        /// <summary>
        /// Duplicate usages for one axis type are accepted here, but they make any later TryCreate
        /// for that usage throw InvalidOperationException.
        /// </summary>
        public void AddConfiguration(AxisType axisType, LayoutCursor configuration)
        {
            configuration.ThrowIfNull("configuration");
            GetCursorConfigurationList(axisType).Add(configuration);
        }

        /// <summary>
        /// Returns false with a null cursor when the axis type has no settings or none matches the
        /// usage, and throws when several match.
        /// </summary>
        public bool TryCreate(IDisplayAxis sourceAxis, CursorUsage usage,
            BaseUtil.Net.Value.Presentation.INumericProperty<double> source, out IInternalCursor cursor)
        {
            sourceAxis.ThrowIfNull("sourceAxis");

            // Lookup uses the reference axis type, so display axes that share a reference axis
            // type share cursor settings.
            var axisType = sourceAxis.ReferenceAxis.Type;
            List<LayoutCursor> configurations;

            if (!_availableConfigurations.TryGetValue(axisType, out configurations))
            {
                cursor = null;
                return false;
            }

            Cursor result;
            var ok = TryCreate(configurations, sourceAxis, usage, source, out result);

            cursor = result;
            return ok;
        }

        /// <summary>
        /// With takeAccessorOwnership true, source is disposed here on the no-settings, no-match
        /// and ambiguous-match paths. On success the flag goes to the Cursor constructor along with
        /// the accessor.
        /// </summary>
        public bool TryCreate(IDisplayAxis sourceAxis, CursorUsage usage, IPositionAccessor source,
            bool takeAccessorOwnership, out IInternalCursor cursor)
        {
            sourceAxis.ThrowIfNull("sourceAxis");

            var axisType = sourceAxis.ReferenceAxis.Type;
            List<LayoutCursor> configurations;

            if (!_availableConfigurations.TryGetValue(axisType, out configurations))
            {
                DisposeSourceIfRequired(source, takeAccessorOwnership);

                cursor = null;
                return false;
            }

            Cursor result;
            var cursorCreated = TryCreate(configurations, sourceAxis, usage, source, takeAccessorOwnership, out result);

            cursor = result;
            return cursorCreated;
        }

        private bool TryCreate(IEnumerable<LayoutCursor> configurations, IDisplayAxis sourceDisplayAxis,
            CursorUsage usage, BaseUtil.Net.Value.Presentation.INumericProperty<double> source, out Cursor cursor)
        {
            // ToList materializes the filter once, so Count and First don't rerun it.
            var cursorConfigurations = configurations.Where(configuration => configuration.Type == usage).ToList();

            if (cursorConfigurations.Count == 0)
            {
                cursor = null;
                return false;
            }

            // Two settings with the same usage for one axis type are ambiguous, and they are
            // rejected rather than one being picked.
            if (cursorConfigurations.Count > 1)
                throw new InvalidOperationException("Unable to find a single matching configuration");

            cursor = Create(cursorConfigurations.First(), sourceDisplayAxis, source);

            return true;
        }

        private bool TryCreate(IEnumerable<LayoutCursor> configurations, IDisplayAxis sourceDisplayAxis,
            CursorUsage usage, IPositionAccessor source, bool takeAccessorOwnership, out Cursor cursor)
        {
            var cursorConfigurations = configurations.Where(configuration => configuration.Type == usage).ToList();

            if (cursorConfigurations.Count == 0)
            {
                DisposeSourceIfRequired(source, takeAccessorOwnership);

                cursor = null;
                return false;
            }

            if (cursorConfigurations.Count > 1)
            {
                // Disposed before throwing, since no cursor will take the accessor the caller
                // handed over.
                DisposeSourceIfRequired(source, takeAccessorOwnership);

                throw new InvalidOperationException("Unable to find a single matching configuration");
            }

            cursor = Create(cursorConfigurations.First(), sourceDisplayAxis, source, takeAccessorOwnership);

            return true;
        }

        /// <summary>
        /// Get-or-add: returns the existing list for the axis type or registers an empty one, so
        /// AddConfiguration never needs a prior setup call.
        /// </summary>
        private List<LayoutCursor> GetCursorConfigurationList(AxisType axisType)
        {
            List<LayoutCursor> list;

            if (this._availableConfigurations.TryGetValue(axisType, out list))
                return list;

            list = new List<LayoutCursor>();
            this._availableConfigurations.Add(axisType, list);

            return list;
        }

        private Cursor Create(LayoutCursor configuration, IDisplayAxis sourceDisplayAxis,
            BaseUtil.Net.Value.Presentation.INumericProperty<double> source)
        {
            return CreateCursor(configuration.Type, sourceDisplayAxis.Orientation, sourceDisplayAxis.ReferenceAxis,
                _showCursors(), source);
        }

        private Cursor Create(LayoutCursor configuration, IDisplayAxis sourceDisplayAxis, IPositionAccessor source,
            bool takeAccessorOwnership)
        {
            return CreateCursor(configuration.Type, sourceDisplayAxis.Orientation, sourceDisplayAxis.ReferenceAxis,
                _showCursors(), source, takeAccessorOwnership);
        }

        private static Cursor CreateCursor(CursorUsage usage, Orientation orientation, IAxis referenceAxis,
            bool isVisible, BaseUtil.Net.Value.Presentation.INumericProperty<double> source)
        {
            var color = GetColorFromCursorUsage(usage);
            var cursorOrientation = AxisToCursorOrientation(orientation);

            var cursor = new Cursor(referenceAxis, LabelPosition.SameSideAsReferenceAxisRuler, color, source);
            SetProperties(cursor, usage, cursorOrientation, isVisible);

            return cursor;
        }

        private static Cursor CreateCursor(CursorUsage usage, Orientation orientation, IAxis referenceAxis,
            bool isVisible, IPositionAccessor source, bool takeAccessorOwnership)
        {
            var color = GetColorFromCursorUsage(usage);
            var cursorOrientation = AxisToCursorOrientation(orientation);

            var cursor = new Cursor(referenceAxis, LabelPosition.SameSideAsReferenceAxisRuler, color, source, takeAccessorOwnership);
            SetProperties(cursor, usage, cursorOrientation, isVisible);

            return cursor;
        }

        /// <summary>
        /// Shared by both CreateCursor overloads, so both cursor kinds get usage, line orientation
        /// and initial visibility the same way.
        /// </summary>
        private static void SetProperties(Cursor cursor, CursorUsage usage, Orientation orientation, bool isVisible)
        {
            cursor.Usage = usage;
            cursor.LineOrientation = orientation;
            cursor.IsVisible.Value = isVisible;
        }

        /// <summary>
        /// Data, Measure and Reference each map to a fixed color; any other usage throws
        /// NotSupportedException, after a configuration has already matched.
        /// </summary>
        private static BaseUtil.Net.Value.Presentation.Color GetColorFromCursorUsage(CursorUsage cursorUsage)
        {
            switch (cursorUsage)
            {
                case CursorUsage.Data:
                    return Display.Colors.UltrasoundColors.DataCursorColor;
                case CursorUsage.Measure:
                    return Display.Colors.UltrasoundColors.MeasureCursorColor;
                case CursorUsage.Reference:
                    return Display.Colors.UltrasoundColors.ReferenceCursorColor;
                default:
                    throw new NotSupportedException(String.Format("Invalid or unsupported cursor usage '{0}'.",
                            cursorUsage));
            }
        }

        /// <summary>
        /// A cursor line runs across its axis: a horizontal axis gets a vertical line and a
        /// vertical axis a horizontal one; any other orientation throws.
        /// </summary>
        private static Orientation AxisToCursorOrientation(Orientation axisOrientation)
        {
            switch (axisOrientation)
            {
                case Orientation.Horizontal:
                    return Orientation.Vertical;
                case Orientation.Vertical:
                    return Orientation.Horizontal;
                default:
                    throw new NotSupportedException(String.Format("Invalid or unsupported axis orientation '{0}'.",
                            axisOrientation));
            }
        }

        /// <summary>
        /// Does nothing when the caller keeps ownership or the source is null.
        /// </summary>
        private static void DisposeSourceIfRequired(IDisposable source, bool mustDispose)
        {
            if (!mustDispose)
                return;

            if (source == null)
                return;

            source.Dispose();
        }
    }
}
