using Minoza.Model.Layout;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Unit;
using Minoza.Model.Probe;
using System;

namespace Minoza.Model.Display
{
    /// <summary>
    /// Display options; most are observable properties that views bind to.
    /// </summary>
    public interface IDisplaySettings
    {
        /// <summary>
        /// Fires when ShowAnnotations changes, since that property is a plain one and not
        /// observable.
        /// </summary>
        event Action ShowAnnotationsChanged;

        IApplicationDisplaySettings ApplicationDisplaySettings { get; }

        ILayoutSelector Layout { get; }
        /// <summary>
        /// Single or Multiple layout group mode.
        /// </summary>
        IChoiceProperty<LayoutGroupMode> LayoutGroupMode { get; }
        IValueProperty<bool> ZoomingMode { get; }
        /// <summary>
        /// The percentage mode value, also exposed through IModelGpu.
        /// </summary>
        INumericProperty<double> PercentageMode { get; }
        IValueProperty<bool> ShowGates { get; }
        IValueProperty<bool> ShowCursor { get; }
        IValueProperty<bool> ShowCursorValues { get; }
        IValueProperty<bool> ShowSpecimen { get; }
        /// <summary>
        /// Chooses a LayoutType, while Layout is the selector object.
        /// </summary>
        IChoiceProperty<LayoutType> LayoutId { get; }
        IChoiceProperty<LayoutScreenMode> LayoutScreenMode { get; }
        IValueProperty<bool> IsDebugMode { get; }
        IValueProperty<bool> ShowIndicationTable { get; }
        IValueProperty<bool> ShowWeld { get; }
        IValueProperty<bool> ShowLegs { get; }
        IValueProperty<bool> ShowMultipleLegs { get; }
        IValueProperty<bool> ShowCenterLine { get; }
        IChoiceProperty<SignalAppearanceType> AscanAppearance { get; }
        IValueProperty<bool> ShowAscanReadings { get; }
        IValueProperty<bool> ShowEnvelope { get; }
        IValueProperty<bool> ShowReferenceAmplitude { get; }
        IValueProperty<bool> ShowAscanGrid { get; }
        /// <summary>
        /// Number of grid cells along the ultrasound axis.
        /// </summary>
        INumericProperty<int> AscanGridUltrasoundCellQuantity { get; }
        /// <summary>
        /// Number of grid cells along the amplitude axis.
        /// </summary>
        INumericProperty<int> AscanGridAmplitudeCellQuantity { get; }
        IChoiceProperty<Colors.AscanGridColorType> AscanGridColor { get; }
        IValueProperty<bool> IsCScanReversed { get; }
        /// <summary>
        /// Name of the current file; UnnamedFileName is used when none is set.
        /// </summary>
        IValueProperty<string> FileName { get; }
        /// <summary>
        /// True while the setup differs from its saved state.
        /// </summary>
        IValueProperty<bool> IsSetupChanged { get; }
        IChoiceProperty<UnitSystem> UnitSystem { get; }
        /// <summary>
        /// Distance unit that follows the chosen unit system.
        /// </summary>
        UnitType DistanceUnit { get; }
        INumericProperty<int> EchoQuantity { get; }
        /// <summary>
        /// Time stamp of the last save.
        /// </summary>
        DateTime SaveDateTime { get; set; }
        string UnnamedFileName { get; }

        /// <summary>
        /// The zoom value corresponding to "Fit to Screen"
        /// </summary>
        double ScanDefaultZoomMinimum { get; }

        /// <summary>
        /// The maximum value that the zoom can be calculated to.
        /// </summary>
        double ScanDefaultZoomMaximum { get; }

        /// <summary>
        /// The minimum permitted zoom coefficient that the user can enter
        /// </summary>
        double ScanDefaultZoom { get; set; }

        /// <summary>
        /// The current probe that would be loaded when a setup is loaded.
        /// If a custom probe is also selected (backup), the custom probe takes precedence, otherwise known probe.
        /// If nothing is selected for preview, it is set to null.
        /// If a such probe can be previewed by model, it is set by the service calling setProbePreview.
        /// </summary>
        IValueProperty<IProbeData> ProbePreview { get; }

        /// <summary>
        /// Whether Probe detection is enabled or not.
        /// </summary>
        bool IsProbeDetectionAvailable { get; }

        /// <summary>
        /// Set to true when data acquired is from Full Matrix configuration
        /// </summary>
        bool IsFmc { get; }

        /// <summary>
        /// Shows or hides the near field.
        /// </summary>
        IValueProperty<bool> ShowNearField { get; }
        bool ShowAnnotations { get; set; }
    }
}
