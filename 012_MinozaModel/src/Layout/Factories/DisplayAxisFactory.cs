/*
 * Builds display axes for scan views from settings registered in advance, one entry per axis type
 * and one per palette type. Each public create method first checks that the type was registered.
 * It then builds an Axis and a zoom object keyed by a ZoomPanIdentifier made from the group id and
 * the type. These are wrapped in a DisplayAxis with a single element, docked according to
 * orientation and scan rotation. Ruler, zoom bar, palette bar and gate indicators are then added
 * to that element. Configurations must be added before any create call, and registering a type
 * twice or requesting an unregistered type throws ArgumentException.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Utils;
using Units = Minoza.Model.Tool.Units;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Zoom;
using System;
using System.Collections.Generic;
using Comparison = BaseUtil.Net.Math.Comparison;

namespace Minoza.Model.Layout.Factories
{
    internal class DisplayAxisFactory : IDisplayAxisFactory
    {
        /// <summary>
        /// Pairs one axis type's layout configuration with the scan rotation angle given when it
        /// was registered. The angle later decides where the axis docks.
        /// </summary>
        private class AxisSettings
        {
            public LayoutAxisConfiguration AxisConfiguration { get; }

            public double ScanRotationAngle { get; }

            public AxisSettings(LayoutAxisConfiguration axisConfiguration, double scanRotationAngle)
            {
                AxisConfiguration = axisConfiguration;
                ScanRotationAngle = scanRotationAngle;
            }
        }

        /// <summary>
        /// Per palette type: the orientation of the palette axis, whether it shows a zoom bar, and
        /// the rotation angle used for its dock position.
        /// </summary>
        private class PaletteSettings
        {
            public Orientation Orientation { get; }

            public bool IsZoomable { get; }

            public double ScanRotationAngle { get; }

            public PaletteSettings(Orientation orientation, bool isZoomable, double scanRotationAngle)
            {
                Orientation = orientation;
                IsZoomable = isZoomable;
                ScanRotationAngle = scanRotationAngle;
            }
        }

        /// <summary>
        /// Group id used in identifiers for disconnected axes. Its zoom state is keyed apart from
        /// any real group, unless a caller passes this same value as a group id.
        /// </summary>
        private const uint DisconnectedGroupId = uint.MaxValue;
        private readonly Dictionary<AxisType, AxisSettings> _availableAxisTypeConfigurations;
        private readonly Dictionary<PaletteType, PaletteSettings> _availablePaletteTypeConfigurations;
        private readonly IZoomCommand _zoomCommand;
        /// <summary>
        /// Disconnected axes get this NullZoomCommand instead of the caller's command.
        /// </summary>
        private readonly IZoomCommand _disconnectedZoomCommand;

        public DisplayAxisFactory(IZoomCommand zoomCommand)
        {
            // Rejected here because every connected axis built later shares this command.
            zoomCommand.ThrowIfNull("zoomCommand");

            _zoomCommand = zoomCommand;
            _disconnectedZoomCommand = new NullZoomCommand();
            _availableAxisTypeConfigurations = new Dictionary<AxisType, AxisSettings>();
            _availablePaletteTypeConfigurations = new Dictionary<PaletteType, PaletteSettings>();
        }

        /// <summary>
        /// A null sequence is ignored. A duplicate type throws partway through the loop, and
        /// configurations added before it stay registered.
        /// </summary>
        public void AddAxisConfigurations(IEnumerable<LayoutAxisConfiguration> axisConfigurations, double scanRotationAngle)
        {
            if (axisConfigurations == null)
            {
                return;
            }

            foreach (var axisConfiguration in axisConfigurations)
            {
                AddAxisConfiguration(axisConfiguration, scanRotationAngle);
            }
        }

        public void AddPaletteConfiguration(PaletteType paletteType, Orientation orientation, bool isZoomable, double scanRotationAngle)
        {
            // Checked before adding, so a repeated palette type throws ArgumentException with the
            // type in its message instead of the dictionary's own exception.
            EnsureTypeIsNotAlreadyPresent(paletteType);
            var paletteSetting = new PaletteSettings(orientation, isZoomable, scanRotationAngle);
            _availablePaletteTypeConfigurations.Add(paletteType, paletteSetting);
        }

        public IInternalDisplayAxis Create(AxisType type, uint referenceGroupId, IReadOnlyZoomPan referenceZoomPan)
        {
            EnsureTypeIsAvailable(type);           

            var identifier = ZoomPanIdentifier.Create(referenceGroupId, type);
            return Create(type, referenceZoomPan, identifier, _zoomCommand);
        }

        /// <summary>
        /// Unlike the other axis overload, orientation comes from the caller and the configured
        /// AxisOrientation and Direction are ignored. Vertical gets TopToBottom, and any other
        /// orientation gets RightToLeft. Ruler, zoom bar and gate indicators still follow the
        /// stored configuration.
        /// </summary>
        public IInternalDisplayAxis Create(AxisType type, uint referenceGroupId, IReadOnlyZoomPan referenceZoomPan, Orientation orientation)
        {
            EnsureTypeIsAvailable(type);

            var identifier = ZoomPanIdentifier.Create(referenceGroupId, type);

            var typeConfiguration = _availableAxisTypeConfigurations[type];
            var axisConfiguration = typeConfiguration.AxisConfiguration;

            var internalRefAxis = new Axis(type, axisConfiguration.Unit);
            var axisZoom = new AxisZoom(internalRefAxis, referenceZoomPan, identifier, _zoomCommand);
            var displayAxis = CreateDataDisplayAxis(internalRefAxis, axisZoom, orientation, orientation==Orientation.Vertical ? Direction.TopToBottom : Direction.RightToLeft, typeConfiguration.ScanRotationAngle);
            var showZoomBar = axisConfiguration.Zoom.Show;

            AddElements(displayAxis, axisConfiguration.ShowRuler, showZoomBar, false, axisConfiguration.ShowGateIndicators);

            return displayAxis;
        }

        /// <summary>
        /// Builds an axis cut off from any group. It uses its own fixed zoom pan, the reserved
        /// group id and the null zoom command.
        /// </summary>
        public IInternalDisplayAxis CreateDisconnected(AxisType type)
        {
            EnsureTypeIsAvailable(type);

            var zoomPan = new ZoomPan(1, 0.5, false);
            var identifier = ZoomPanIdentifier.Create(DisconnectedGroupId, type);
            return Create(type, zoomPan, identifier,_disconnectedZoomCommand);
        }

        /// <summary>
        /// Same as the axis Create, except the zoom is a ScalableAxisZoom that also takes
        /// scalingAxisSource.
        /// </summary>
        public IInternalDisplayAxis CreateScalable(AxisType axisType, uint referenceGroupId, IReadOnlyZoomPan referenceZoomPan, IAxis scalingAxisSource)
        {
            EnsureTypeIsAvailable(axisType);

            var identifier = ZoomPanIdentifier.Create(referenceGroupId, axisType);
            return CreateScalable(axisType, referenceZoomPan, identifier, _zoomCommand, scalingAxisSource);
        }

        public IInternalDisplayAxis Create(PaletteType type, uint referenceGroupId, IPalettesState referencePaletteState, IReadOnlyZoomPan referenceZoomPan)
        {
            EnsureTypeIsAvailable(type);

            var identifier = ZoomPanIdentifier.Create(referenceGroupId, type);
            return Create(type, referencePaletteState, referenceZoomPan, identifier, _zoomCommand);
        }

        /// <summary>
        /// A null palette state is passed on purpose. BindAxis returns early for it, so the
        /// disconnected palette axis is not bound to any palette start or range.
        /// </summary>
        public IInternalDisplayAxis CreateDisconnected(PaletteType type)
        {
            EnsureTypeIsAvailable(type);

            var zoomPan = new ZoomPan(1, 0.5, false);
            var identifier = ZoomPanIdentifier.Create(DisconnectedGroupId, type);
            return Create(type, null, zoomPan, identifier, _disconnectedZoomCommand);
        }

        private void AddAxisConfiguration(LayoutAxisConfiguration axisConfiguration, double scanRotationAngle)
        {
            // A null element in the sequence throws here, after earlier elements were already
            // added.
            axisConfiguration.ThrowIfNull("axisConfiguration");

            var type = axisConfiguration.Type;
            EnsureTypeIsNotAlreadyPresent(type);

            var setting = new AxisSettings(axisConfiguration, scanRotationAngle);
            _availableAxisTypeConfigurations.Add(type, setting);
        }

        private void EnsureTypeIsNotAlreadyPresent(AxisType type)
        {
            EnsureKeyNotPresent(_availableAxisTypeConfigurations, type);
        }

        private void EnsureTypeIsNotAlreadyPresent(PaletteType type)
        {
            EnsureKeyNotPresent(_availablePaletteTypeConfigurations, type);
        }

        /// <summary>
        /// Shared by both key types. The message embeds the key, for example "Type (Amplitude) is
        /// already used.".
        /// </summary>
        private static void EnsureKeyNotPresent<TKey, TValue>(IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary.ContainsKey(key))
            {
                throw new ArgumentException(string.Format("Type ({0}) is already used.", key));
            }
        }

        private void EnsureTypeIsAvailable(AxisType type)
        {
            EnsureKeyPresent(_availableAxisTypeConfigurations, type);
        }

        private void EnsureTypeIsAvailable(PaletteType type)
        {
            EnsureKeyPresent(_availablePaletteTypeConfigurations, type);
        }

        /// <summary>
        /// Guards the dictionary indexers in the private create methods. Those are reached only
        /// through public methods that call this check first.
        /// </summary>
        private static void EnsureKeyPresent<TKey, TValue>(IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (!dictionary.ContainsKey(key))
            {
                throw new ArgumentException(string.Format("Requested type ({0}) is unavailable.", key));
            }
        }

        /// <summary>
        /// Data axes never count as palette bars, which changes only their base dock position.
        /// </summary>
        private static DisplayAxis CreateDataDisplayAxis(IInternalAxis referenceAxis, IInternalAxisZoom referenceZoom, Orientation orientation, Direction direction, double scanRotationAngle)
        {
            return CreateDisplayAxis(referenceAxis, referenceZoom, orientation, direction, false, scanRotationAngle);
        }

        private static DisplayAxis CreatePaletteDisplayAxis(IInternalAxis referenceAxis, IInternalAxisZoom referenceZoom, Orientation orientation, double scanRotationAngle)
        {
            var direction = GetDefaultPaletteDirectionFromOrientation(orientation);

            return CreateDisplayAxis(referenceAxis, referenceZoom, orientation, direction, true, scanRotationAngle);
        }

        /// <summary>
        /// Horizontal palettes run LeftToRight. Vertical, and any other value, runs TopToBottom.
        /// </summary>
        private static Direction GetDefaultPaletteDirectionFromOrientation(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    return Direction.LeftToRight;
                default:
                    return Direction.TopToBottom;
            }
        }

        /// <summary>
        /// Every DisplayAxis is built with exactly one DisplayAxisElement. AddElements relies on
        /// this and reads Elements[0] without checking.
        /// </summary>
        private static DisplayAxis CreateDisplayAxis(IInternalAxis referenceAxis, IInternalAxisZoom referenceZoom, Orientation orientation, Direction direction, bool isForAPalette, double scanRotationAngle)
        {            
            var displayAxis = new DisplayAxis(referenceAxis, referenceZoom)
                              {
                                  Direction = direction,
                                  Orientation = orientation
                              };
            var dockPosition = GetDockPositionFromAxisOrientation(orientation, isForAPalette, scanRotationAngle);
            displayAxis.DockPosition = dockPosition;

            var element = new DisplayAxisElement(0);
            displayAxis.Elements.Add(element);

            return displayAxis;
        }

        /// <summary>
        /// The ruler, zoom bar and palette bar are set only when their flag is true, so a false
        /// flag leaves that element member untouched. Gate indicators are always assigned. The zoom
        /// object itself serves as the zoom bar.
        /// </summary>
        private static void AddElements(DisplayAxis displayAxis, bool showRuler, bool showZoomBar, bool showPaletteBar, bool showGateIndicators)
        {
            var element = displayAxis.Elements[0];
            var internalRefAxis = displayAxis.InternalReferenceAxis;
            var internalZoom = displayAxis.InternalZoom;

            if (showRuler)
            {
                element.Ruler = CreateRuler(internalRefAxis, internalZoom);
            }

            if (showZoomBar)
            {
                element.ZoomBar = internalZoom;
            }

            if (showPaletteBar)
            {
                element.PaletteBar = CreatePaletteBar();
            }

            element.ShowGateIndicators = showGateIndicators;
        }
        /// <summary>
        /// Base dock positions: a vertical data axis docks Bottom and a vertical palette Left; a
        /// horizontal data axis docks Right and a horizontal palette Top. The result is then
        /// adjusted for rotation, and any other orientation throws NotSupportedException.
        /// </summary>
        private static DockPosition GetDockPositionFromAxisOrientation(Orientation orientation, bool isPaletteBar, double scanRotationAngle)
        {
            switch (orientation)
            {
                case Orientation.Vertical:
                    return RotateDockPosition(isPaletteBar ? DockPosition.Left : DockPosition.Bottom, scanRotationAngle);
                case Orientation.Horizontal:
                    return RotateDockPosition(isPaletteBar ? DockPosition.Top : DockPosition.Right, scanRotationAngle);
                default:
                    throw new NotSupportedException(string.Format("Invalid or unsupported orientation '{0}'.", orientation));
            }
        }

        /// <summary>
        /// Only angles approximately equal to 90, 180 or 270 change the position, and any other
        /// angle, such as 0, 45 or -90, keeps it. At 90, Left and Bottom swap while Right and Top
        /// stay. At 180 both pairs swap. At 270, Right and Top swap while Left and Bottom stay.
        /// Example: a vertical palette at 180 starts at Left and ends at Bottom.
        /// </summary>
        private static DockPosition RotateDockPosition(DockPosition dockPosition, double scanRotationAngle)
        {
            if (Comparison.AreApproximatelyEqual(scanRotationAngle, 90.0d))      // 90 degree rotation
            {
                switch (dockPosition)
                {
                    case DockPosition.Left:
                        return DockPosition.Bottom;
                    case DockPosition.Bottom:
                        return DockPosition.Left;
                    case DockPosition.Right:
                    case DockPosition.Top:
                        return dockPosition;
                    default:
                        throw new NotSupportedException(string.Format("Invalid or unsupported dock position '{0}'.", dockPosition));
                }
            }
            else if (Comparison.AreApproximatelyEqual(scanRotationAngle, 180.0d))  // 180 degree rotation
            {
                switch (dockPosition)
                {
                    case DockPosition.Left:
                        return DockPosition.Bottom;
                    case DockPosition.Bottom:
                        return DockPosition.Left;
                    case DockPosition.Right:
                        return DockPosition.Top;
                    case DockPosition.Top:
                        return DockPosition.Right;
                    default:
                        throw new NotSupportedException(string.Format("Invalid or unsupported dock position '{0}'.", dockPosition));
                }
            }
            else if (Comparison.AreApproximatelyEqual(scanRotationAngle, 270.0d))  // 270 degree rotation
            {
                switch (dockPosition)
                {
                    case DockPosition.Left:
                    case DockPosition.Bottom:
                        return dockPosition;
                    case DockPosition.Right:
                        return DockPosition.Top;
                    case DockPosition.Top:
                        return DockPosition.Right;
                    default:
                        throw new NotSupportedException(string.Format("Invalid or unsupported dock position '{0}'.", dockPosition));
                }
            }
            // Keep existing dock position
            else
            {
                return dockPosition;
            }
        }

        /// <summary>
        /// Palette axes take their type from the palette, not from the layout configuration. All
        /// listed palettes except TFMAim map to Amplitude, TFMAim maps to Ultrasound, and an
        /// unlisted palette type throws NotSupportedException.
        /// </summary>
        public static AxisType GetPaletteAxisType(PaletteType paletteType)
        {
            switch (paletteType)
            {
                case PaletteType.Amplitude:
                case PaletteType.RF:
                case PaletteType.Position:
                case PaletteType.CouplingCheck:
                case PaletteType.TFMAmplitude:
                case PaletteType.TfmPhaseCoherence:
                case PaletteType.TfmPciWhiteNoiseFiltering:
                    return AxisType.Amplitude;
                case PaletteType.TFMAim:
                    return AxisType.Ultrasound;
            }

            throw new NotSupportedException(string.Format("Invalid or unsupported palette type '{0}'.", paletteType));
        }


        /// <summary>
        /// TFMAim reads the current distance unit from the shared Units instance when the axis is
        /// built, so it follows whatever unit is set at that moment. Position is in percent, and
        /// the other listed palettes have no unit.
        /// </summary>
        public static UnitType GetPaletteAxisUnit(PaletteType paletteType)
        {
            switch (paletteType)
            {
                case PaletteType.Amplitude:
                case PaletteType.RF:
                case PaletteType.TFMAmplitude:
                case PaletteType.TfmPhaseCoherence:
                case PaletteType.CouplingCheck:
                case PaletteType.TfmPciWhiteNoiseFiltering:
                    return UnitType.None;
                case PaletteType.Position:
                    return UnitType.Percent;
                case PaletteType.TFMAim:
                    return Units.Instance.DistanceUnitType.Value;
            }

            throw new NotSupportedException(string.Format("Invalid or unsupported palette type '{0}'.", paletteType));
        }

        /// <summary>
        /// The ruler colours are looked up from the axis type, always with the FullPath correction
        /// type.
        /// </summary>
        private static Ruler CreateRuler(IAxis referenceAxis, IAxisZoom referenceZoom)
        {
            var ruler = new Ruler(referenceAxis, referenceZoom);

            var rulerColorSet = ColorUtils.GetRulerColorSet(referenceAxis.Type, UltrasoundCorrectionType.FullPath);

            ruler.Color.Value = rulerColorSet.Color;
            ruler.TextColor.Value = rulerColorSet.TextColor;

            return ruler;
        }

        private static PaletteBar CreatePaletteBar()
        {
            return new PaletteBar();
        }

        /// <summary>
        /// Shared by Create and CreateDisconnected for data axes. Orientation and direction come
        /// from the stored configuration, and the caller supplies the zoom pan, identifier and zoom
        /// command.
        /// </summary>
        private IInternalDisplayAxis Create(AxisType type, IReadOnlyZoomPan referenceZoomPan, ZoomPanIdentifier zoomPanIdentifier, IZoomCommand zoomCommand)
        {
            var typeConfiguration = _availableAxisTypeConfigurations[type];
            var axisConfiguration = typeConfiguration.AxisConfiguration;

            var internalRefAxis = new Axis(type, axisConfiguration.Unit);

            var axisZoom = new AxisZoom(internalRefAxis, referenceZoomPan, zoomPanIdentifier, zoomCommand);
            var displayAxis = CreateDataDisplayAxis(internalRefAxis, axisZoom, axisConfiguration.AxisOrientation, axisConfiguration.Direction, typeConfiguration.ScanRotationAngle);
            var showZoomBar = axisConfiguration.Zoom.Show;

            AddElements(displayAxis, axisConfiguration.ShowRuler, showZoomBar, false, axisConfiguration.ShowGateIndicators);

            return displayAxis;            
        }

        private IInternalDisplayAxis CreateScalable(AxisType type, IReadOnlyZoomPan referenceZoomPan, ZoomPanIdentifier zoomPanIdentifier, IZoomCommand zoomCommand, IAxis scalingAxis)
        {
            var typeConfiguration = _availableAxisTypeConfigurations[type];
            var axisConfiguration = typeConfiguration.AxisConfiguration;

            var internalRefAxis = new Axis(type, axisConfiguration.Unit);

            var axisZoom = new ScalableAxisZoom(internalRefAxis, scalingAxis, referenceZoomPan, zoomPanIdentifier, zoomCommand);
            var displayAxis = CreateDataDisplayAxis(internalRefAxis, axisZoom, axisConfiguration.AxisOrientation, axisConfiguration.Direction, typeConfiguration.ScanRotationAngle);
            var showZoomBar = axisConfiguration.Zoom.Show;

            AddElements(displayAxis, axisConfiguration.ShowRuler, showZoomBar, false, axisConfiguration.ShowGateIndicators);

            return displayAxis;
        }

        /// <summary>
        /// The palette axis is bound to the palette state before its zoom is built. It is docked
        /// from the palette settings and always gets a ruler, a palette bar and gate indicators.
        /// Only the zoom bar depends on IsZoomable.
        /// </summary>
        private IInternalDisplayAxis Create(PaletteType type, IPalettesState referencePaletteState, IReadOnlyZoomPan referenceZoomPan, ZoomPanIdentifier zoomPanIdentifier, IZoomCommand zoomCommand)
        {
            var axisType = GetPaletteAxisType(type);
            var axisUnit = GetPaletteAxisUnit(type);

            var internalRefAxis = new Axis(axisType, axisUnit);
            
            BindAxis(internalRefAxis, type, referencePaletteState);

            var axisZoom = new AxisZoom(internalRefAxis, referenceZoomPan, zoomPanIdentifier, zoomCommand);

            var paletteConfiguration = _availablePaletteTypeConfigurations[type];
            var displayAxis = CreatePaletteDisplayAxis(internalRefAxis, axisZoom, paletteConfiguration.Orientation, paletteConfiguration.ScanRotationAngle);
            var showZoomBar = paletteConfiguration.IsZoomable;

            AddElements(displayAxis, true, showZoomBar, true, true);

            return displayAxis;
        }

        /// <summary>
        /// Only Amplitude and TFMAmplitude are bound, to the amplitude start and range, and TFMAim
        /// is bound to the distance start and range. Other palette types, such as RF or
        /// CouplingCheck, stay unbound, and so does every axis when the state is null.
        /// </summary>
        private static void BindAxis(IInternalAxis axis, PaletteType type, IPalettesState referencePaletteState)
        {
            if (referencePaletteState == null)
            {
                return;
            }

            switch (type)
            {
                case PaletteType.Amplitude:
                case PaletteType.TFMAmplitude:
                    axis.BindAll(referencePaletteState.AmplitudePaletteStart, referencePaletteState.AmplitudePaletteRange);
                    break;

                case PaletteType.TFMAim:
                    axis.BindAll(referencePaletteState.DistancePaletteStart, referencePaletteState.DistancePaletteRange);
                    break;
            }
        }
    }
}
