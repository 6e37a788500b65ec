/*
 * Turns a setup layout disposition into the model's LayoutRoot tree by recursive descent: setup
 * splits become LayoutSplit nodes holding converted children, and setup scans become LayoutArea
 * leaves carrying a scan descriptor. For each area, one setup descriptor is picked by a fixed
 * priority order and converted by a method for its kind. That method fills its own fields, then
 * calls an overloaded WriteScanDescriptor for id, name and data source and, for every kind but
 * custom, WriteScanGraphicConfiguration for axes, zoom and cursors. All methods are static and
 * keep no state; each call builds new model objects.
 */
using System;

using Minoza.Model.File;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Disposition.Descriptors;
using Minoza.Model.Setup.Layout;
using Minoza.Model.Setup.Layout.NodeDefinitions;

using BaseUtil.Net.Unit;

using SetupConfiguration = Minoza.Model.Setup.Layout.Scan.Configuration;
using SetupDescriptors = Minoza.Model.Setup.Layout.Scan.Descriptors;

namespace Minoza.Model.Layout.Disposition
{
    public static class SetupLayoutDispositionConverter
    {
        /// <summary>
        /// The layout id and debug name are copied first. The root is then a single area when the
        /// disposition holds a scan, and a split tree otherwise; a non-null Scan takes precedence,
        /// so Split is ignored whenever both are set.
        /// </summary>
        public static LayoutRoot Convert(LayoutDisposition setupDisposition)
        {
            var layoutRoot = new LayoutRoot
            {
                LayoutId = setupDisposition.LayoutID, DebugName = setupDisposition.DebugName
            };

            if (setupDisposition.Scan == null)
            {
                layoutRoot.Root = ConvertSplit(setupDisposition.Split);
            }
            else
            {
                layoutRoot.Root = ConvertArea(setupDisposition.Scan);
            }

            return layoutRoot;
        }

        #region Areas conversion

        /// <summary>
        /// The setup keeps child splits and child scans in separate lists, and all splits are added
        /// before all scans, so nested splits always come first in ChildNodes. For a setup split
        /// with scans A and B and a child split S, the result is S, A, B.
        /// </summary>
        private static LayoutSplit ConvertSplit(LayoutItemDispositionSplit setupSplit)
        {
            // A missing width or height becomes Dimension.Fill through ConvertDimension.
            var layoutSplit = new LayoutSplit
            {
                Orientation = setupSplit.Orientation.Convert(),
                Height = ConvertDimension(setupSplit.Height),
                Width = ConvertDimension(setupSplit.Width)
            };

            foreach (var childSplit in setupSplit.SplitterChildNodes)
            {
                layoutSplit.ChildNodes.Add(ConvertSplit(childSplit));
            }

            foreach (var childScan in setupSplit.ScanChildNodes)
            {
                layoutSplit.ChildNodes.Add(ConvertArea(childScan));
            }

            return layoutSplit;
        }

        /// <summary>
        /// Leaf conversion: selection state and both dimensions are copied, and
        /// ConvertScanDescriptor chooses and converts the scan descriptor.
        /// </summary>
        private static LayoutArea ConvertArea(LayoutItemDispositionScan setupScan)
        {
            var layoutArea = new LayoutArea
            {
                Selected = setupScan.Selected,
                Height = ConvertDimension(setupScan.Height),
                Width = ConvertDimension(setupScan.Width),
                ScanDescriptor = ConvertScanDescriptor(setupScan)
            };

            return layoutArea;
        }

        /// <summary>
        /// Checks the setup descriptors in a fixed order and converts only the first one that is
        /// set: A, C, S, B, scan plan, envelope, TFM end, TFM scrolling, then TFM A-scan. If both
        /// an A-scan and a B-scan descriptor are present, only the A-scan is kept. When none of
        /// these nine is set, the custom descriptor is converted.
        /// </summary>
        private static LayoutScanDescriptor ConvertScanDescriptor(LayoutItemDispositionScan setupScan)
        {
            if (setupScan.AScanDescriptor != null)
            {
                return ConvertAScanDescriptor(setupScan.AScanDescriptor);
            }

            if (setupScan.CScanDescriptor != null)
            {
                return ConvertCScanDescriptor(setupScan.CScanDescriptor);
            }

            if (setupScan.SScanDescriptor != null)
            {
                return ConvertSScanDescriptor(setupScan.SScanDescriptor);
            }

            if (setupScan.BScanDescriptor != null)
            {
                return ConvertBScanDescriptor(setupScan.BScanDescriptor);
            }

            if (setupScan.ScanPlanDescriptor != null)
            {
                return ConvertScanPlanDescriptor(setupScan.ScanPlanDescriptor);
            }

            if (setupScan.EnvelopeScanDescriptor != null)
            {
                return ConvertEnvelopeScanDescriptor(setupScan.EnvelopeScanDescriptor);
            }

            if (setupScan.TotalFocusingMethodEndScanDescriptor != null)
            {
                return ConvertTotalFocusingMethodEndScanDescriptor(setupScan.TotalFocusingMethodEndScanDescriptor);
            }

            if (setupScan.TotalFocusingMethodScrollingScanDescriptor != null)
            {
                return ConvertTotalFocusingMethodScrollingScanDescriptor(
                    setupScan.TotalFocusingMethodScrollingScanDescriptor);
            }

            if (setupScan.TFMAscanDescriptor != null)
            {
                return ConvertTotalFocusingMethodAScanDescriptor(setupScan.TFMAscanDescriptor);
            }

            return ConvertCustomScanDescriptor(setupScan.CustomScanDescriptor);
        }

        /// <summary>
        /// The envelope indicator flags are set in the initializer; the shared fields and the
        /// graphic configuration follow.
        /// </summary>
        private static LayoutScanDescriptor ConvertEnvelopeScanDescriptor(
            SetupDescriptors.LayoutEnvelopeScanDescriptor setupScanEnvelopeScanDescriptor)
        {
            var scanEnvelopeScanDescriptor = new LayoutEnvelopeScanDescriptor
            {
                ShowReferenceAmplitudeIndicators = setupScanEnvelopeScanDescriptor.ShowReferenceAmplitudeIndicators,
                ShowPositionIndicators = setupScanEnvelopeScanDescriptor.ShowPositionIndicators
            };

            WriteScanDescriptor(scanEnvelopeScanDescriptor, setupScanEnvelopeScanDescriptor);
            WriteScanGraphicConfiguration(scanEnvelopeScanDescriptor.GraphicConfiguration,
                setupScanEnvelopeScanDescriptor.GraphicConfig);

            return scanEnvelopeScanDescriptor;
        }

        /// <summary>
        /// Copies the A-scan display options one by one, including the amplitude axis range. The
        /// id, name and data source are then written by the A-scan overload of WriteScanDescriptor.
        /// </summary>
        private static LayoutAScanDescriptor ConvertAScanDescriptor(SetupDescriptors.LayoutAScanDescriptor setupAScanDescriptor)
        {
            var aScanDescriptor = new LayoutAScanDescriptor
            {
                AllowEnvelope = setupAScanDescriptor.AllowEnvelope,
                ShowReferenceAmplitudeIndicators = setupAScanDescriptor.ShowReferenceAmplitudeIndicators,
                ShowPositionIndicators = setupAScanDescriptor.ShowPositionIndicators,
                ShowTimeCorrectedGainCurve = setupAScanDescriptor.ShowTimeCorrectedGainCurve,
                ShowCurrentContext = setupAScanDescriptor.ShowCurrentContext,
                ShowPalette = setupAScanDescriptor.ShowPalette,
                Projected = setupAScanDescriptor.Projected,
                AmplitudeAxisRange = setupAScanDescriptor.AmplitudeAxisRange,
                ShowGainReferenceOverlay = setupAScanDescriptor.ShowGainReferenceOverlay
            };

            WriteScanDescriptor(aScanDescriptor, setupAScanDescriptor);
            WriteScanGraphicConfiguration(aScanDescriptor.GraphicConfiguration, setupAScanDescriptor.GraphicConfig);

            return aScanDescriptor;
        }

        private static LayoutBScanDescriptor ConvertBScanDescriptor(SetupDescriptors.LayoutBScanDescriptor setupBScanDescriptor)
        {
            // The palette type goes through a Convert extension from the setup enum to the model
            // enum; every other B-scan field comes from the shared writes.
            var modelBScanDescriptor = new LayoutBScanDescriptor
            {
                ShowPalette = setupBScanDescriptor.ShowPalette,
                PaletteType = setupBScanDescriptor.PaletteType.Convert(),
            };

            WriteScanDescriptor(modelBScanDescriptor, setupBScanDescriptor);
            WriteScanGraphicConfiguration(modelBScanDescriptor.GraphicConfiguration,
                setupBScanDescriptor.GraphicConfig);

            return modelBScanDescriptor;
        }

        private static LayoutCScanDescriptor ConvertCScanDescriptor(SetupDescriptors.LayoutCScanDescriptor setupCScanDescriptor)
        {
            // No fields are set here for a C-scan. Its palette, data source id and vertical flag
            // are written by the WriteScanDescriptor overload that takes the C-scan type directly.
            var modelCScanDescriptor = new LayoutCScanDescriptor();

            WriteScanDescriptor(modelCScanDescriptor, setupCScanDescriptor);
            WriteScanGraphicConfiguration(modelCScanDescriptor.GraphicConfiguration,
                setupCScanDescriptor.GraphicConfig);

            return modelCScanDescriptor;
        }

        private static LayoutSScanDescriptor ConvertSScanDescriptor(SetupDescriptors.LayoutSScanDescriptor setupSScanDescriptor)
        {
            var modelSScanDescriptor = new LayoutSScanDescriptor();

            WriteScanDescriptor(modelSScanDescriptor, setupSScanDescriptor);
            WriteScanGraphicConfiguration(modelSScanDescriptor.GraphicConfiguration,
                setupSScanDescriptor.GraphicConfig);

            // The palette and virtual probe aperture axis flags are set after the shared writes.
            // Those writes touch only id, name, data descriptor and graphic configuration, so
            // their order does not matter here.
            modelSScanDescriptor.ShowPalette = setupSScanDescriptor.ShowPalette;
            modelSScanDescriptor.PaletteType = setupSScanDescriptor.PaletteType.Convert();
            modelSScanDescriptor.ShowVpaAxis = setupSScanDescriptor.ShowVpaAxis;

            return modelSScanDescriptor;
        }

        private static LayoutScanPlanDescriptor ConvertScanPlanDescriptor(SetupDescriptors.LayoutScanPlanDescriptor setupScanPlanDescriptor)
        {
            var modelScanPlanDescriptor = new LayoutScanPlanDescriptor();

            // Scan plans use the overload that copies only id and name, so no data descriptor is
            // written. On the setup side the graphic configuration is read from
            // GraphicConfiguration rather than GraphicConfig.
            WriteScanDescriptor(modelScanPlanDescriptor, setupScanPlanDescriptor);
            WriteScanGraphicConfiguration(modelScanPlanDescriptor.GraphicConfiguration,
                setupScanPlanDescriptor.GraphicConfiguration);

            // The three display toggles for probes and wedges, time-of-flight diffraction and
            // formations are copied unchanged.
            modelScanPlanDescriptor.DisplayProbesAndWedges = setupScanPlanDescriptor.DisplayProbesAndWedges;
            modelScanPlanDescriptor.DisplayTimeOfFlightDiffractionVisualization =
                setupScanPlanDescriptor.DisplayTimeOfFlightDiffractionVisualization;
            modelScanPlanDescriptor.DisplayFormationsVisualizations =
                setupScanPlanDescriptor.DisplayFormationsVisualizations;

            return modelScanPlanDescriptor;
        }

        private static LayoutTotalFocusingMethodEndScanDescriptor ConvertTotalFocusingMethodEndScanDescriptor(
            SetupDescriptors.LayoutTotalFocusingMethodEndScanDescriptor setupTotalFocusingMethodEndScanDescriptor)
        {
            // Same pattern as the S-scan: shared fields and graphic configuration first, then
            // palette visibility and the converted palette type.
            var modelTotalFocusingMethodEndScanDescriptor = new LayoutTotalFocusingMethodEndScanDescriptor();

            WriteScanDescriptor(modelTotalFocusingMethodEndScanDescriptor, setupTotalFocusingMethodEndScanDescriptor);
            WriteScanGraphicConfiguration(modelTotalFocusingMethodEndScanDescriptor.GraphicConfiguration,
                setupTotalFocusingMethodEndScanDescriptor.GraphicConfig);

            modelTotalFocusingMethodEndScanDescriptor.ShowPalette =
                setupTotalFocusingMethodEndScanDescriptor.ShowPalette;
            modelTotalFocusingMethodEndScanDescriptor.PaletteType =
                setupTotalFocusingMethodEndScanDescriptor.PaletteType.Convert();

            return modelTotalFocusingMethodEndScanDescriptor;
        }

        private static LayoutTotalFocusingMethodScrollingScanDescriptor ConvertTotalFocusingMethodScrollingScanDescriptor(
            SetupDescriptors.LayoutTotalFocusingMethodScrollingScanDescriptor setupTotalFocusingMethodScrollingScanDescriptor)
        {
            // The constructor gets true only when the setup projection type is Top, and false for
            // any other value. The converted projection type itself is stored later by the
            // scrolling-scan overload of WriteScanDescriptor.
            var modelTotalFocusingMethodScrollingScanDescriptor = new LayoutTotalFocusingMethodScrollingScanDescriptor
                (setupTotalFocusingMethodScrollingScanDescriptor.ProjectionType ==
                 SetupDescriptors.TotalFocusingMethodProjectionType.Top);

            WriteScanDescriptor(modelTotalFocusingMethodScrollingScanDescriptor,
                setupTotalFocusingMethodScrollingScanDescriptor);
            WriteScanGraphicConfiguration(modelTotalFocusingMethodScrollingScanDescriptor.GraphicConfiguration,
                setupTotalFocusingMethodScrollingScanDescriptor.GraphicConfig);

            modelTotalFocusingMethodScrollingScanDescriptor.ShowPalette =
                setupTotalFocusingMethodScrollingScanDescriptor.ShowPalette;
            modelTotalFocusingMethodScrollingScanDescriptor.PaletteType =
                setupTotalFocusingMethodScrollingScanDescriptor.PaletteType.Convert();

            return modelTotalFocusingMethodScrollingScanDescriptor;
        }

        private static LayoutTotalFocusingMethodAScanDescriptor ConvertTotalFocusingMethodAScanDescriptor(
            SetupDescriptors.LayoutTFMAscanDescriptor setupDescriptor)
        {
            // Only the reference amplitude indicator flag is specific to this kind; the rest comes
            // from the shared writes.
            var tfmAScanDescriptor = new LayoutTotalFocusingMethodAScanDescriptor
            {
                ShowReferenceAmplitudeIndicators = setupDescriptor.ShowReferenceAmplitudeIndicators
            };

            WriteScanDescriptor(tfmAScanDescriptor, setupDescriptor);
            WriteScanGraphicConfiguration(tfmAScanDescriptor.GraphicConfiguration,
                setupDescriptor.GraphicConfig);

            return tfmAScanDescriptor;
        }

        private static LayoutCustomScanDescriptor ConvertCustomScanDescriptor(
            SetupDescriptors.LayoutCustomScanDescriptor setupCustomScanDescriptor)
        {
            // Custom descriptors get no graphic configuration. Their overload of
            // WriteScanDescriptor also sets the scan type.
            var customScanDescriptor = new LayoutCustomScanDescriptor();

            WriteScanDescriptor(customScanDescriptor, setupCustomScanDescriptor);

            return customScanDescriptor;
        }

        #endregion

        #region Scan descriptor conversions

        /// <summary>
        /// Each WriteScanDescriptor overload matches one setup descriptor type, so the compiler
        /// picks the overload from the argument's static type. Most copy id, name and data
        /// descriptor; a few add fields specific to their kind.
        /// </summary>
        private static void WriteScanDescriptor(
            LayoutScanDescriptorWithSource scanDescriptor, SetupDescriptors.LayoutAScanDescriptor setupScanDescriptor)
        {
            scanDescriptor.ScanId = setupScanDescriptor.ScanID;
            scanDescriptor.Name = setupScanDescriptor.Name;
            WriteDataDescriptor(scanDescriptor.DataDescriptor, setupScanDescriptor.DataDescriptor);
        }

        /// <summary>
        /// Unlike the other overloads, this one also copies the palette, data source id and
        /// vertical flag, which is why ConvertCScanDescriptor sets none of them itself.
        /// </summary>
        private static void WriteScanDescriptor(
            LayoutCScanDescriptor scanDescriptor, SetupDescriptors.LayoutCScanDescriptor setupScanDescriptor)
        {
            scanDescriptor.ScanId = setupScanDescriptor.ScanID;
            scanDescriptor.Name = setupScanDescriptor.Name;
            scanDescriptor.ShowPalette = setupScanDescriptor.ShowPalette;
            scanDescriptor.DataSourceId = setupScanDescriptor.DataSourceId;
            scanDescriptor.PaletteType = setupScanDescriptor.PaletteType.Convert();
            scanDescriptor.IsVertical = setupScanDescriptor.IsVertical;
            WriteDataDescriptor(scanDescriptor.DataDescriptor, setupScanDescriptor.DataDescriptor);
        }

        private static void WriteScanDescriptor(
            LayoutScanDescriptorWithSource scanDescriptor, SetupDescriptors.LayoutBScanDescriptor setupScanDescriptor)
        {
            scanDescriptor.ScanId = setupScanDescriptor.ScanID;
            scanDescriptor.Name = setupScanDescriptor.Name;
            WriteDataDescriptor(scanDescriptor.DataDescriptor, setupScanDescriptor.DataDescriptor);
        }

        private static void WriteScanDescriptor(
            LayoutScanDescriptorWithSource scanDescriptor, SetupDescriptors.LayoutSScanDescriptor setupScanDescriptor)
        {
            scanDescriptor.ScanId = setupScanDescriptor.ScanID;
            scanDescriptor.Name = setupScanDescriptor.Name;
            WriteDataDescriptor(scanDescriptor.DataDescriptor, setupScanDescriptor.DataDescriptor);
        }

        private static void WriteScanDescriptor(
            LayoutScanDescriptorWithSource scanDescriptor, SetupDescriptors.LayoutTotalFocusingMethodEndScanDescriptor setupScanDescriptor)
        {
            scanDescriptor.ScanId = setupScanDescriptor.ScanID;
            scanDescriptor.Name = setupScanDescriptor.Name;
            WriteDataDescriptor(scanDescriptor.DataDescriptor, setupScanDescriptor.DataDescriptor);
        }

        private static void WriteScanDescriptor(
            LayoutTotalFocusingMethodScrollingScanDescriptor scanDescriptor,
            SetupDescriptors.LayoutTotalFocusingMethodScrollingScanDescriptor setupScanDescriptor)
        {
            scanDescriptor.ScanId = setupScanDescriptor.ScanID;
            scanDescriptor.Name = setupScanDescriptor.Name;
            // Stores the converted projection type in addition to the boolean already given to the
            // constructor.
            scanDescriptor.ProjectionType = setupScanDescriptor.ProjectionType.Convert();
            WriteDataDescriptor(scanDescriptor.DataDescriptor, setupScanDescriptor.DataDescriptor);
        }

        private static void WriteScanDescriptor(
            LayoutScanDescriptorWithSource modelDescriptor, SetupDescriptors.LayoutTFMAscanDescriptor setupDescriptor)
        {
            modelDescriptor.ScanId = setupDescriptor.ScanID;
            modelDescriptor.Name = setupDescriptor.Name;
            WriteDataDescriptor(modelDescriptor.DataDescriptor, setupDescriptor.DataDescriptor);
        }


        /// <summary>
        /// The target is the base LayoutScanDescriptor, and only id and name are copied.
        /// </summary>
        private static void WriteScanDescriptor(
            LayoutScanDescriptor scanDescriptor, SetupDescriptors.LayoutScanPlanDescriptor setupScanDescriptor)
        {
            scanDescriptor.ScanId = setupScanDescriptor.ScanID;
            scanDescriptor.Name = setupScanDescriptor.Name;
        }

        private static void WriteScanDescriptor(
            LayoutScanDescriptorWithSource scanDescriptor, SetupDescriptors.LayoutEnvelopeScanDescriptor setupScanDescriptor)
        {
            // The envelope setup descriptor exposes its id as ScanId, while the other setup
            // descriptors use ScanID.
            scanDescriptor.ScanId = setupScanDescriptor.ScanId;
            scanDescriptor.Name = setupScanDescriptor.Name;
            WriteDataDescriptor(scanDescriptor.DataDescriptor, setupScanDescriptor.DataDescriptor);
        }

        private static void WriteScanDescriptor(
            LayoutScanDescriptor scanDescriptor, SetupDescriptors.LayoutCustomScanDescriptor setupScanDescriptor)
        {
            scanDescriptor.ScanId = setupScanDescriptor.ScanID;
            scanDescriptor.Name = setupScanDescriptor.Name;
            // ShowReadings picks the scan type: true gives Readings, false gives Custom.
            scanDescriptor.Type = (setupScanDescriptor.ShowReadings ? ScanType.Readings : ScanType.Custom);
        }

        /// <summary>
        /// Writes into the destination's existing data descriptor instead of replacing it. A null
        /// source returns at once and leaves the destination's values as they were. The data type
        /// goes through a Convert extension; the ids and both flags are copied directly.
        /// </summary>
        private static void WriteDataDescriptor(
            LayoutScanDataDescriptor destinationDataDescriptor, SetupDescriptors.LayoutScanDataDescriptor sourceDataDescriptor)
        {
            if (sourceDataDescriptor == null)
            {
                return;
            }

            destinationDataDescriptor.PatchId = sourceDataDescriptor.PatchId;
            destinationDataDescriptor.GroupId = sourceDataDescriptor.GroupId;
            destinationDataDescriptor.ContextId = sourceDataDescriptor.ContextId;
            destinationDataDescriptor.GateId = sourceDataDescriptor.GateId;
            destinationDataDescriptor.DataType = sourceDataDescriptor.DataType.Convert();
            destinationDataDescriptor.UseCurrentGroup = sourceDataDescriptor.UseCurrentGroup;
            destinationDataDescriptor.IsMultiGroup = sourceDataDescriptor.IsMultiGroup;
        }


        #endregion

        #region Scan Graphic configuration conversions

        /// <summary>
        /// The rotation angle is copied, and each setup axis is converted and appended in setup
        /// order. Axes already in the destination are not cleared first.
        /// </summary>
        private static void WriteScanGraphicConfiguration(
            LayoutScanGraphicConfiguration graphicConfiguration, SetupConfiguration.LayoutScanGraphicConfiguration setupGraphicConfiguration)
        {
            graphicConfiguration.RotationAngle = setupGraphicConfiguration.RotationAngle;

            foreach (var setupAxis in setupGraphicConfiguration.AxesConfiguration)
            {
                graphicConfiguration.AxesConfiguration.Add(ConvertAxisConfiguration(setupAxis));
            }
        }


        private static LayoutAxisConfiguration ConvertAxisConfiguration(SetupConfiguration.LayoutAxisConfiguration setupAxisConfiguration)
        {
            // The orientation is converted first because the direction is derived from it together
            // with the Invert flag.
            var axisOrientation = setupAxisConfiguration.AxisOrientation.Convert();
            var axisDirection = GetDirectionFromOrientationAndInversion(axisOrientation, setupAxisConfiguration.Invert);

            // Zoom = { ... } is a nested object initializer, so it sets the four properties on the
            // Zoom object the new axis configuration already holds instead of assigning a new one.
            // The unit is chosen from the setup axis type.
            var constructedAxisConfiguration = new LayoutAxisConfiguration
            {
                Type = setupAxisConfiguration.Type.Convert(),
                AxisOrientation = axisOrientation,
                Direction = axisDirection,
                Unit = ChooseRightAxisUnitFromConfiguration(setupAxisConfiguration),
                ShowRuler = setupAxisConfiguration.ShowRuler,
                ShowGateIndicators = setupAxisConfiguration.ShowGateIndicators,
                Zoom =
                {
                    Enable = setupAxisConfiguration.Zoom.Enable,
                    Show = setupAxisConfiguration.Zoom.Show,
                    Start = setupAxisConfiguration.Zoom.Start,
                    Ratio = setupAxisConfiguration.Zoom.Ratio
                }
            };

            // Cursors are converted one by one and appended in setup order.
            foreach (var cursor in setupAxisConfiguration.Cursors)
            {
                constructedAxisConfiguration.Cursors.Add(ConvertCursor(cursor));
            }

            return constructedAxisConfiguration;
        }

        /// <summary>
        /// Any orientation other than Horizontal is treated as vertical. Example: Horizontal and
        /// inverted gives RightToLeft; Vertical and not inverted gives TopToBottom.
        /// </summary>
        private static Direction GetDirectionFromOrientationAndInversion(Orientation orientation, bool isInverted)
        {
            if (orientation == Orientation.Horizontal)
            {
                return isInverted ? Direction.RightToLeft : Direction.LeftToRight;
            }

            return isInverted ? Direction.BottomToTop : Direction.TopToBottom;
        }

        /// <summary>
        /// Amplitude, virtual probe aperture and refracted angle axes get their own units. Every
        /// other axis type is a length in millimetres.
        /// </summary>
        private static UnitType ChooseRightAxisUnitFromConfiguration
            (SetupConfiguration.LayoutAxisConfiguration setupAxisConfiguration)
        {
            // The switch tests the setup enum value directly, not the converted axis type.
            switch (setupAxisConfiguration.Type)
            {
                case Setup.Enums.AxisType.Amplitude:
                    return UnitType.Percent;
                case Setup.Enums.AxisType.VirtualProbeApperture:
                    return UnitType.Vpa;
                case Setup.Enums.AxisType.ContextRefractedAnglesAngle:
                    return UnitType.Degree;

                default:
                    return UnitType.Millimeter;
            }
        }

        private static LayoutCursor ConvertCursor(LayoutItemCursor setupCursor)
        {
            // The setup cursor's Value becomes the model cursor's Position, and its type goes
            // through a Convert extension.
            return new LayoutCursor
            {
                Type = setupCursor.Type.Convert(),
                Show = setupCursor.Show,
                Position = setupCursor.Value,
            };
        }

        private static Dimension ConvertDimension(LayoutItemDimension setupDimension)
        {
            // A null setup dimension yields Dimension.Fill instead of a built dimension.
            if (setupDimension == null)
            {
                return Dimension.Fill;
            }

            // LayoutProportion is cast to float, so precision beyond float is lost.
            // IsMultiLastNode is carried over as HasSharedRuler, and the pixel bounds are copied
            // unchanged.
            return new Dimension
            {
                LayoutProportion = (float)setupDimension.LayoutProportion,
                MaximumPixels = setupDimension.MaximumPixels,
                MinimumPixels = setupDimension.MinimumPixels,
                HasSharedRuler = setupDimension.IsMultiLastNode
            };
        }

        #endregion
    }
}
