/*
 * Wraps a reference axis and a read-only zoom/pan source to supply the zoom and pan values the
 * base class works with. Zoom factor reads and writes go straight to ReferenceZoomPan, and the
 * zoomed-in percent is converted to and from that factor on each access. Pan factor and pan
 * percent are two numeric properties seeded from the reference pan factor at construction and
 * reseeded whenever UpdateReferenceZoomPan swaps the reference. Axis limits are read live from the
 * reference axis.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Axes
{
    sealed class AxisZoom : AxisZoomBase
    {
        private readonly IAxis _referenceAxis;

        /// <summary>
        /// Both pan properties are seeded from the same reference pan factor, here and in
        /// UpdateReferenceZoomPan.
        /// </summary>
        private readonly NumericProperty<double> _panFactor;
        private readonly NumericProperty<double> _panPercent;
        
        public override double ZoomFactor
        {
            get { return ReferenceZoomPan.ZoomFactor; }
            set { ReferenceZoomPan.ZoomFactor = value; }
        }

        public override double ZoomedInPercent
        {
            // Converted on every read, so the percent always follows the current reference zoom
            // factor rather than a cached value.
            get { return ConvertToZoomedInPercent(ReferenceZoomPan.ZoomFactor); }
            set { ReferenceZoomPan.ZoomFactor = ConvertBackFromZoomPercent(value); }
        }


        public override INumericProperty<double> PanFactor
        {
            get { return _panFactor; }
        }


        public override INumericProperty<double> PanPercent
        {
            get { return _panPercent; }
        }


        public AxisZoom(IAxis referenceAxis, IReadOnlyZoomPan referenceZoomPan, ZoomPanIdentifier zoomPanIdentifier, IZoomCommand zoomCommand)
            : base(referenceAxis, referenceZoomPan, zoomPanIdentifier, zoomCommand)
        {
            _referenceAxis = referenceAxis;

            _panFactor = CreatePanFactorProperty(referenceZoomPan.PanFactor);
            _panPercent = CreatePanPercentProperty(referenceZoomPan.PanFactor);
        }


        public override void UpdateReferenceZoomPan(ZoomPanIdentifier zoomPanIdentifier, IReadOnlyZoomPan referenceZoomPan)
        {
            // The base update runs first, then both pan properties take the new reference's pan
            // factor through BoundedValue, so the previous reference's pan is not kept.
            base.UpdateReferenceZoomPan(zoomPanIdentifier, referenceZoomPan);
            _panFactor.BoundedValue = referenceZoomPan.PanFactor;
            _panPercent.BoundedValue = referenceZoomPan.PanFactor;
        }


        protected override double GetZoomFactor()
        {
            return ReferenceZoomPan.ZoomFactor;
        }


        protected override double GetPanFactor()
        {
            return ReferenceZoomPan.PanFactor.Value;
        }


        /// <summary>
        /// Start and End are read on each call, so the limits follow any later change to the
        /// reference axis.
        /// </summary>
        protected override void GetAxisLimits(out double axisStart, out double axisEnd)
        {
            axisStart = _referenceAxis.Start.Value;
            axisEnd = _referenceAxis.End.Value;
        }
    }
}
