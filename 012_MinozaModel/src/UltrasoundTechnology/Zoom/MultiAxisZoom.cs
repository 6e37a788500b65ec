using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Tool;
using System;
using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    /// <summary>
    /// Drives one horizontal and one vertical axis through a shared zoom. Each side holds at most
    /// one mapped axis, and mapping again replaces it.
    /// </summary>
    internal sealed class MultiAxisZoom : IMultiAxisZoom
    {
        #region Private Fields

        private readonly SimpleValueProperty<bool> _isZoomingModeEnabledProperty;
        private readonly MappableAxis _horizontalAxis;
        private readonly MappableAxis _verticalAxis;
        private readonly IZoomCommand _zoomCommand;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// The horizontal slot starts pointing right and the vertical slot up; these directions
        /// stand until an axis is mapped.
        /// </summary>
        public MultiAxisZoom(IZoomCommand zoomCommand) {
            zoomCommand.ThrowIfNull("zoomCommand");

            _zoomCommand = zoomCommand;

            _isZoomingModeEnabledProperty = CreateIsZoomingModeEnabledProperty();
            _horizontalAxis = new MappableAxis(Direction.LeftToRight);
            _verticalAxis = new MappableAxis(Direction.BottomToTop);
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets a property indicating whether zooming mode is enabled or not.
        /// </summary>
        public IValueProperty<bool> IsZoomingModeEnabled {
            get {
                return _isZoomingModeEnabledProperty;
            }
        }

        /// <summary>
        /// Gets the X axis zoom factor. 
        /// </summary>
        public INumericProperty<double> HorizontalZoomFactor {
            get {
                return _horizontalAxis.ZoomFactor;
            }
        }

        /// <summary>
        /// Gets the X axis pane factor. 
        /// </summary>
        public INumericProperty<double> HorizontalPanFactor {
            get {
                return _horizontalAxis.PanFactor;
            }
        }

        /// <summary>
        /// Gets X axis zoomable state.
        /// </summary>
        public IValueProperty<bool> IsHorizontalAxisZoomable {
            get {
                return _horizontalAxis.IsAxisZoomable;
            }
        }

        /// <summary>
        /// Gets the X axis direction.
        /// </summary>
        public IValueProperty<Direction> HorizontalAxisDirection {
            get {
                return _horizontalAxis.Direction;
            }
        }

        /// <summary>
        /// Gets the Y axis zoom factor.
        /// </summary>
        public INumericProperty<double> VerticalZoomFactor {
            get {
                return _verticalAxis.ZoomFactor;
            }
        }

        /// <summary>
        /// Gets the Y axis pane factor.
        /// </summary>
        public INumericProperty<double> VerticalPanFactor {
            get {
                return _verticalAxis.PanFactor;
            }
        }

        /// <summary>
        /// Gets Y axis zoomable state.
        /// </summary>
        public IValueProperty<bool> IsVerticalAxisZoomable {
            get {
                return _verticalAxis.IsAxisZoomable; 
            }
        }

        /// <summary>
        /// Gets the Y axis direction.
        /// </summary>
        public IValueProperty<Direction> VerticalAxisDirection {
            get {
                return _verticalAxis.Direction; 
            }
        }

        /// <summary>
        /// Gets a value indicating if this zoom is not mapped to any axes.
        /// </summary>
        public bool IsEmpty {
            get {
                return !_horizontalAxis.IsMapped && !_verticalAxis.IsMapped;
            }
        }

        /// <summary>
        /// Gets a value indicating if this zoom is mapped to an X axis.
        /// </summary>
        public bool IsHorizontalMapped {
            get {
                return _horizontalAxis.IsMapped;
            }
        }

        /// <summary>
        /// Gets a value indicating if this zoom is mapped to a Y axis.
        /// </summary>
        public bool IsVerticalMapped {
            get {
                return _verticalAxis.IsMapped;
            }
        }

        #endregion Public Properties

        #region IMultiAxisZoom Implementation

        /// <summary>
        /// Links an axis to this multi axis zoom.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="displayAxis">The <see cref="IDisplayAxis"/> to link to.</param>
        public void LinkAxis(uint groupId, IDisplayAxis displayAxis) {
            Orientation axisOrientation = displayAxis.Orientation;
            // The zoom-pan identifier pairs the group with the reference axis type; ResetAll later
            // uses it for the reset command.
            var id = ZoomPanIdentifier.Create(groupId, displayAxis.ReferenceAxis.Type);

            // Any orientation other than Horizontal goes to the vertical slot.
            if (axisOrientation == Orientation.Horizontal) { 
                _horizontalAxis.MapAxis(id, displayAxis.Zoom, displayAxis.Direction); 
            } else { 
                _verticalAxis.MapAxis(id, displayAxis.Zoom, displayAxis.Direction); 
            }
        }

        /// <summary>
        /// Unlinks an axis from this multi axis zoom.
        /// </summary>
        /// <param name="displayAxis">The <see cref="IDisplayAxis"/> to unlink.</param>
        public void UnlinkAxis(IDisplayAxis displayAxis) {
            // Unmaps whichever axis holds the matching orientation slot, even if that axis is not
            // the one passed in.
            if (displayAxis.Orientation == Orientation.Horizontal) {
                _horizontalAxis.UnMap(); 
            } else {
                _verticalAxis.UnMap(); 
            }
        }

        /// <summary>
        /// Unlinks all axes from this multi axis zoom
        /// </summary>
        public void UnlinkAll() {
            _horizontalAxis.UnMap();
            _verticalAxis.UnMap();
        }

        /// <summary>
        /// Sets both axes zoom and pan factors.
        /// </summary>
        /// <param name="horizontalZoomFactor">The X axis zoom factor.</param>
        /// <param name="horizontalPanFactor">The X axis pan factor.</param>
        /// <param name="verticalZoomFactor">The Y axis zoom factor.</param>
        /// <param name="verticalPanFactor">The Y axis pan factor.</param>
        public void SetAll(double horizontalZoomFactor, double horizontalPanFactor, double verticalZoomFactor, double verticalPanFactor) {
            // Axes that are not zoomable are skipped and keep their current zoom and pan; the
            // values given for them are ignored.
            if (_horizontalAxis.IsAxisZoomable.Value) {
                _horizontalAxis.RefereceAxisZoom.SetZoomPan(horizontalZoomFactor, horizontalPanFactor);
            }
            if (_verticalAxis.IsAxisZoomable.Value) {
                _verticalAxis.RefereceAxisZoom.SetZoomPan(verticalZoomFactor, verticalPanFactor);
            }
        }

        /// <summary>
        /// Resets the zoom and pan to default for all axes. 
        /// </summary>
        public void ResetAll() {
            // Holds at most two identifiers, one for each zoomable axis; an empty list is still
            // passed to the command when neither axis is zoomable.
            var identifiers = new List<ZoomPanIdentifier>(2);
            if (_horizontalAxis.IsAxisZoomable.Value) {
                ZoomPanIdentifier xIdentifier = _horizontalAxis.GetIdentifier();
                identifiers.Add(xIdentifier);
            }
            if (_verticalAxis.IsAxisZoomable.Value) {
                ZoomPanIdentifier yIdentifier = _verticalAxis.GetIdentifier();
                identifiers.Add(yIdentifier);
            }

            // Both axes are reset through one command call rather than one call for each axis.
            _zoomCommand.ResetMultipleZoomAndPan(identifiers);
        }

        /// <summary>
        /// Dispose links and associated methods on zoom on both axis
        /// </summary>
        public void Dispose() {
            // Both axes are unmapped before they are disposed, so the links are released first.
            UnlinkAll();
            _horizontalAxis.Dispose();
            _verticalAxis.Dispose();
        }
        #endregion IMultiAxisZoom Implementation

        #region Private Static Methods

        private static SimpleValueProperty<bool> CreateIsZoomingModeEnabledProperty() {
            // The value lives in a captured local, so each instance has its own state.
            bool isZoomingModeEnabled = false;
            // The scans set it from their configuration's zooming mode status.
            return new SimpleValueProperty<bool>(
                getValue: () => isZoomingModeEnabled,
                setValue: value => { isZoomingModeEnabled = value; },
                isReadonly: () => false);
        }

        #endregion Private Static Methods
    }
}
