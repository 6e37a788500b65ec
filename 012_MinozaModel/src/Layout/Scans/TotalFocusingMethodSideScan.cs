/*
 * Specializes the TFM scrolling scan for the side projection, giving it a volumetric-depth
 * vertical axis. It also owns a disposable composite, which it releases during managed disposal
 * before the base class disposes.
 */
using Minoza.Model.Display;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology.Zoom;
using BaseUtil.Net.Disposable;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class TotalFocusingMethodSideScan : TotalFocusingMethodScrollingScan
    {
        public TotalFocusingMethodSideScan(IDisplayAxisFactory displayAxisFactory, ICursorFactory cursorFactory, IZoomCommand zoomCommand) :
            base(displayAxisFactory, cursorFactory, TotalFocusingMethodProjectionType.Side, zoomCommand)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The composite is released only on explicit disposal, never from a finalizer pass.
            if (disposing)
                _configurationBoundDisposables.Dispose();
            // The base class still disposes in both cases, after this class's own resources.
            base.Dispose(disposing);
        }

        protected override AxisType GetVerticalAxisType()
        {
            return AxisType.VolumetricDepth;
        }

        private readonly DisposableComposite _configurationBoundDisposables = new DisposableComposite();
    }
}
