/*
 * Disposable configuration for a scan plan view. It holds devices, groups and specimen, plus start
 * and range pairs for the depth, index, scan and TFM amplitude axes. It adds scan orientation,
 * probe visualisation mode, custom probe, display settings, global patch and inspection.
 */
using System;

using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Inspection;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    internal interface IScanPlanConfiguration : IScanConfiguration, IDisposable
    {
        IInternalDevices Devices { get; }

        /// <summary>
        /// A choice property here, whereas the other scan configurations expose CurrentContext as a
        /// value property.
        /// </summary>
        IChoiceProperty<IContext> CurrentContext { get; }

        IInternalGroups Groups { get; }
        IInternalSpecimen Specimen { get; }

        INumericProperty<double> DepthAxisStart { get; }
        INumericProperty<double> DepthAxisRange { get; }

        INumericProperty<double> IndexAxisStart { get; }
        INumericProperty<double> IndexAxisRange { get; }

        INumericProperty<double> ScanAxisStart { get; }
        INumericProperty<double> ScanAxisRange { get; }

        ScanOrientation ScanOrientation { get; }

        IValueProperty<bool> IsGroupProbeVisualizationModeCurrent { get; }

        INumericProperty<double> TfmAimAmplitudeAxisStart { get; }
        INumericProperty<double> TfmAimAmplitudeAxisRange { get; }

        IProbeData CustomProbe { get; }
        IInternalDisplaySettings DisplaySettings { get; }
        IInternalGlobalPatch GlobalPatch { get; }
        IInternalInspection Inspection { get; }
    }
}
