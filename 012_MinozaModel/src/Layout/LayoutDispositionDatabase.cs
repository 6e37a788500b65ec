/*
 * Builds the fixed screen layouts for scan views. Every public method or property returns a new
 * LayoutDisposition whose root is either one scan node or a tree of split nodes holding scan nodes
 * and further splits. Public builders choose which views to show and wire them into splits.
 * Private factories such as CreateAScanNode, CreateSScanNode and CreateCScanNode fill each node's
 * descriptor, axes, cursors and data descriptor. The multi-group builders pass one scanId counter
 * by ref through the AddMultiple helpers, so scan and spacer IDs follow the order in which nodes
 * are created, while Width and Height proportions and pixel limits set the sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Minoza.Model.Setup.Enums;
using Minoza.Model.Setup.Layout;
using Minoza.Model.Setup.Layout.NodeDefinitions;
using Minoza.Model.Setup.Layout.Scan.Configuration;
using Minoza.Model.Setup.Layout.Scan.Descriptors;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// Provides default layout dispositions that can be assigned to a instance of <see cref="IProcedureTemplate"/>.
    /// </summary>
    public static class LayoutDispositionDatabase
    {
        /// <summary>Typical ID value to assign to readings node.</summary>
        public const int DefaultReadingsNodeId = 1000;

        /// <summary>Typical ID value to assign to indication table node.</summary>
        public const int DefaultIndicationTableNodeId = 1001;

        /// <summary>First ID value to assign to spacer node.</summary>
        public const int DefaultSpacerNodeStartId = 1100;

        /// <summary>CScan truncated to 30 pixels.</summary>
        private const int CouplingCheckCScanMaximumPixels = 30;

        /// <summary>
        /// Creates the empty layout.
        /// </summary>
        public static LayoutDisposition CreateEmptyLayout()
        {
            // Returns a Scan-rooted disposition whose only node is a custom scan node with ID 0,
            // named "Empty", with proportions of 1 and no pixel limits. The builders below that
            // check their input fall back to it on null, empty or unsupported counts, so those
            // callers get a layout object rather than null.
            return new LayoutDisposition
            {
                DebugName = "Empty",
                Scan = CreateCustomScanNode(0, "Empty")
            };
        }

        /// <summary>
        /// Creates the A Scan layout by calling method <see cref="CreateDispositionWithVerticalSplit"/>.
        /// </summary>
        public static LayoutDisposition CreateA(bool showIndicationTable = false)
        {
            // The Func delegates defer node creation, so the indication table node is only built
            // when showIndicationTable is true. With false, the A-scan becomes the Scan root and
            // Split stays null. The A-scan is unrotated, keeps cursors, and shows the
            // time-corrected gain curve and gate indicators.
            return CreateDispositionWithVerticalSplit(
                debugName: "A",
                showBottomPart: showIndicationTable,
                topPart: () => CreateAScanNode(0, showTimeCorrectedGainCurve: true, showGateIndicators: true),
                bottomPart: () => CreateIndicationTableNode());
        }

        /// <summary>
        /// Creates the B Scan layout with splitter indication table when set.
        /// </summary>
        public static LayoutDisposition CreateB(bool showIndicationTable = false)
        {
            // Same pattern as CreateA, using a B-scan with all CreateBScanNode defaults: scan ID
            // 0, ultrasound ruler shown and inverted, ultrasound zoom on, palette on, group taken
            // from the current group. When requested, the table is stacked under it in a
            // Horizontal split.
            return CreateDispositionWithVerticalSplit(
                debugName: "B",
                showBottomPart: showIndicationTable,
                topPart: () => CreateBScanNode(0),
                bottomPart: () => CreateIndicationTableNode());
        }

        /// <summary>
        /// Creates the C Scan layout by calling method <see cref="CreateDispositionWithVerticalSplit"/>.
        /// </summary>
        public static LayoutDisposition CreateC(bool showIndicationTable = false)
        {
            // Same pattern again, with a C-scan that shows its amplitude palette, reads data
            // source 0 and follows the current group. All five of its axes are configured by
            // CreateCScanNode with the horizontal-axis rulers shown.
            return CreateDispositionWithVerticalSplit(
                debugName: "C",
                showBottomPart: showIndicationTable,
                topPart: () => CreateCScanNode(0),
                bottomPart: () => CreateIndicationTableNode());
        }

        /// <summary>
        /// Creates the S Scan layout.
        /// </summary>
        public static LayoutDisposition CreateS()
        {
            // A single S-scan with its amplitude palette shown and no indication table option.
            // Because there is no split, the disposition is rooted directly at the scan node
            // through Scan.
            LayoutItemDispositionScan sScanNode = CreateSScanNode(0, showPalette: true);
            return new LayoutDisposition
            {
                DebugName = "S",
                Scan = sScanNode
            };
        }

        /// <summary>
        /// Creates the AB Scan layout.
        /// </summary>
        public static LayoutDisposition CreateAB()
        {
            // The A-scan is rotated by 90 and keeps envelope, gain curve, current context and axis
            // zoom. In the Vertical split below, the B-scan gets a width proportion of 2 against
            // the A-scan's 1. The B-scan also hides its ultrasound ruler, gate indicators and
            // ultrasound zoom.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(0, 90, showTimeCorrectedGainCurve: true, showCurrentContext: true, showAxisZoom: true, allowEnvelope: true);
            // A 3-pixel spacer with the fixed ID DefaultSpacerNodeStartId sits between the two
            // views. Because it is Vertical, CreateSpacerNode pins its width to exactly 3 pixels,
            // while its height keeps proportion 1.
            LayoutItemDispositionScan spacerNode = CreateSpacerNode(DefaultSpacerNodeStartId, OrientationType.Vertical, 3);
            LayoutItemDispositionScan bScanNode = CreateBScanNode(1, showUltrasoundAxisRuler: false, showZoomOnUltrasoundAxis: false, widthProportion: 2);

            // Children are added in display order: A-scan, spacer, then B-scan. All three are scan
            // children of this one split, which is the layout's root.
            var splitNode = CreateSplitNode(OrientationType.Vertical);
            splitNode.ScanChildNodes.Add(aScanNode);
            splitNode.ScanChildNodes.Add(spacerNode);
            splitNode.ScanChildNodes.Add(bScanNode);

            return new LayoutDisposition
            {
                DebugName = "AB",
                Split = splitNode
            };
        }

        /// <summary>
        /// Creates the AC Scan layout.
        /// </summary>
        public static LayoutDisposition CreateAC(bool showIndicationTable = false)
        {
            // Unlike CreateAB, the A-scan keeps rotation 0. The views are stacked in a Horizontal
            // split: A-scan first, C-scan (ID 1) second, and the optional indication table last.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(0, 0, showTimeCorrectedGainCurve: true, showCurrentContext: true, showAxisZoom: true, allowEnvelope: true);
            LayoutItemDispositionScan cScanNode = CreateCScanNode(1);

            var splitNode = CreateSplitNode(OrientationType.Horizontal);
            splitNode.ScanChildNodes.Add(aScanNode);
            splitNode.ScanChildNodes.Add(cScanNode);
            // The table is appended as one more scan child of the same split rather than wrapped
            // in a new split. Its height proportion is 1 like the scans, but
            // CreateIndicationTableNode pins it to 120 pixels.
            if (showIndicationTable)
            {
                LayoutItemDispositionScan indicationTableNode = CreateIndicationTableNode();
                splitNode.ScanChildNodes.Add(indicationTableNode);
            }

            return new LayoutDisposition
            {
                DebugName = "AC",
                Split = splitNode
            };
        }

        /// <summary>
        /// Creates the AS Scan layout.
        /// </summary>
        public static LayoutDisposition CreateAS(bool showIndicationTable = false)
        {
            // Left unassigned at first because which split becomes the root depends on
            // showIndicationTable; each branch below assigns it before the return.
            LayoutItemDispositionSplit splitNode;
            // A-scan rotated by 90 beside an S-scan that has width proportion 2 and its palette
            // shown. Both are placed side by side in splitLeft.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(0, 90.0, showTimeCorrectedGainCurve: true, showCurrentContext: true, showAxisZoom: true, allowEnvelope: true);
            LayoutItemDispositionScan sScanNode = CreateSScanNode(1, 0, widthProportion: 2, showPalette: true);

            var splitLeft = CreateSplitNode(OrientationType.Vertical);
            splitLeft.ScanChildNodes.Add(aScanNode);
            splitLeft.ScanChildNodes.Add(sScanNode);

            // With the table, splitLeft is nested as a splitter child of a Horizontal split whose
            // scan child is the table, so the A|S pair and the table share one parent. Without the
            // table, splitLeft itself is the root.
            if (showIndicationTable)
            {
                LayoutItemDispositionScan indicationTableNode = CreateIndicationTableNode();

                var splitRight = CreateSplitNode(OrientationType.Horizontal);
                splitRight.SplitterChildNodes.Add(splitLeft);
                splitRight.ScanChildNodes.Add(indicationTableNode);

                splitNode = splitRight;
            }
            else
            {
                splitNode = splitLeft;
            }

            return new LayoutDisposition
            {
                DebugName = "AS",
                Split = splitNode
            };
        }

        /// <summary>
        /// Creates the ACC Scan layout.
        /// </summary>
        public static LayoutDisposition CreateACC(bool showIndicationTable = false)
        {
            // Some numbers come from the ABC layout.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(0, 0, showTimeCorrectedGainCurve: true, showCurrentContext: true, showAxisZoom: true, allowEnvelope: true);
            // Scan IDs run 0, 1, 2 across the three views. This first C-scan keeps the default
            // amplitude palette and data source 0.
            LayoutItemDispositionScan cScanNode = CreateCScanNode(1);
            // The second C-scan differs from the first only in its descriptor values: it shows a
            // Position palette and uses DataSourceId 1. Its sizes and axes are the same.
            LayoutItemDispositionScan secondCScanNode = CreateCScanNode(
                scanId: 2,
                showPalette: true,
                paletteType: PaletteType.Position,
                dataSourceId: 1);

            // This single Horizontal split is the root. The three views and the optional table are
            // stacked in it as scan children, in creation order.
            var splitRight = CreateSplitNode(OrientationType.Horizontal);
            splitRight.ScanChildNodes.Add(aScanNode);
            splitRight.ScanChildNodes.Add(cScanNode);
            splitRight.ScanChildNodes.Add(secondCScanNode);
            if (showIndicationTable)
            {
                LayoutItemDispositionScan indicationTableNode = CreateIndicationTableNode();
                splitRight.ScanChildNodes.Add(indicationTableNode);
            }

            return new LayoutDisposition
            {
                DebugName = "ACC",
                Split = splitRight
            };
        }

        /// <summary>
        /// Creates the ACS Scan layout.
        /// </summary>
        public static LayoutDisposition CreateACS(bool showIndicationTable = false)
        {
            // A-scan at rotation 0 and S-scan built with width proportion 2. The assignments below
            // replace both widths with 0.5, so the two end up with equal widths in the top row.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(0, 0, showTimeCorrectedGainCurve: true, showCurrentContext: true, showAxisZoom: true, allowEnvelope: true);
            LayoutItemDispositionScan sScanNode = CreateSScanNode(1, 0, widthProportion: 2, showPalette: true);

            // Some numbers come from the ABC layout.
            aScanNode.Width.LayoutProportion = 0.5;
            sScanNode.Width.LayoutProportion = 0.5;

            // The C-scan (ID 2) sits alone in splitRight. Wrapping it in a split lets splitMain
            // hold both rows as splitter children.
            LayoutItemDispositionScan cScanNode = CreateCScanNode(2);

            var splitLeft = CreateSplitNode(OrientationType.Vertical);
            splitLeft.ScanChildNodes.Add(aScanNode);
            splitLeft.ScanChildNodes.Add(sScanNode);

            var splitRight = CreateSplitNode(OrientationType.Vertical);
            splitRight.ScanChildNodes.Add(cScanNode);

            // splitMain stacks the A|S row above the C row. The optional table goes into its
            // ScanChildNodes, a list separate from the SplitterChildNodes that hold the two rows.
            var splitMain = CreateSplitNode(OrientationType.Horizontal);
            splitMain.SplitterChildNodes.Add(splitLeft);
            splitMain.SplitterChildNodes.Add(splitRight);

            if (showIndicationTable)
            {
                LayoutItemDispositionScan indicationTableNode = CreateIndicationTableNode();
                splitMain.ScanChildNodes.Add(indicationTableNode);
            }

            return new LayoutDisposition
            {
                DebugName = "ACS",
                Split = splitMain
            };
        }

        /// <summary>
        /// Creates the ABC Scan layout.
        /// </summary>
        public static LayoutDisposition CreateABC(bool showIndicationTable = false)
        {
            // Three stacked views with scan IDs 0, 1 and 2 in one Horizontal split. The B-scan
            // uses all CreateBScanNode defaults, and the C-scan shows the amplitude palette.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(0, 0, showTimeCorrectedGainCurve: true, showCurrentContext: true, showAxisZoom: true, allowEnvelope: true);
            LayoutItemDispositionScan bScanNode = CreateBScanNode(scanId: 1);
            LayoutItemDispositionScan cScanNode = CreateCScanNode(2);

            var splitMain = CreateSplitNode(OrientationType.Horizontal);
            splitMain.ScanChildNodes.Add(aScanNode);
            splitMain.ScanChildNodes.Add(bScanNode);
            splitMain.ScanChildNodes.Add(cScanNode);
            if (showIndicationTable)
            {
                LayoutItemDispositionScan indicationTableNode = CreateIndicationTableNode();
                splitMain.ScanChildNodes.Add(indicationTableNode);
            }

            return new LayoutDisposition
            {
                DebugName = "ABC",
                Split = splitMain
            };
        }

        /// <summary>
        /// Creates the BSA layout.
        /// </summary>
        public static LayoutDisposition CreateBSA()
        {
            // A-scan rotated by 90, with gain curve, current context, axis zoom and envelope. It
            // ends up at the bottom of the narrow right-hand column.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(
                scanId: 0,
                rotationAngle: 90,
                showTimeCorrectedGainCurve: true,
                showCurrentContext: true,
                showAxisZoom: true,
                allowEnvelope: true);

            // S-scan that keeps its ultrasound ruler but has no palette and no VPA axis. It is
            // placed above the A-scan in the right column.
            LayoutItemDispositionScan sScanNode = CreateSScanNode(1, 0,
                showUltrasoundAxisRuler: true,
                showPalette: false,
                showVpaAxis: false);

            // B-scan with ID 2, alone in the wide left column. The ultrasound ruler, inverted
            // direction and ultrasound zoom are set explicitly, with the same values as the
            // CreateBScanNode defaults.
            LayoutItemDispositionScan bScanNode = CreateBScanNode(
                scanId: 2,
                showUltrasoundAxisRuler: true,
                invertUltrasoundRulerDirection: true,
                showZoomOnUltrasoundAxis: true);

            // Some numbers come from the ABC layout.
            aScanNode.Height.LayoutProportion = 0.5;
            sScanNode.Height.LayoutProportion = 0.5;

            // The left column takes 0.7 of the width and the right column 0.3, so mainSplit's two
            // splitter children add up to 1. They are added left first, then right.
            var bScanSplit = CreateSplitNode(OrientationType.Horizontal);
            bScanSplit.Width.LayoutProportion = 0.7;
            bScanSplit.ScanChildNodes.Add(bScanNode);

            var aAndSScanSplit = CreateSplitNode(OrientationType.Horizontal);
            aAndSScanSplit.Width.LayoutProportion = 0.3;
            // The S-scan is added before the A-scan, so it comes first in the stacked right
            // column. The 0.5 heights set above split that column evenly.
            aAndSScanSplit.ScanChildNodes.Add(sScanNode);
            aAndSScanSplit.ScanChildNodes.Add(aScanNode);

            var mainSplit = CreateSplitNode(OrientationType.Vertical);
            mainSplit.SplitterChildNodes.Add(bScanSplit);
            mainSplit.SplitterChildNodes.Add(aAndSScanSplit);

            return new LayoutDisposition
            {
                DebugName = "BSA",
                Split = mainSplit
            };
        }

        /// <summary>
        /// Creates the CSA layout.
        /// </summary>
        public static LayoutDisposition CreateCSA()
        {
            // Same tree as CreateBSA, with a C-scan in the wide left column in place of the
            // B-scan. The A-scan and S-scan settings are identical.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(
                scanId: 0,
                rotationAngle: 90,
                showTimeCorrectedGainCurve: true,
                showCurrentContext: true,
                showAxisZoom: true,
                allowEnvelope: true);

            LayoutItemDispositionScan sScanNode = CreateSScanNode(
                scanId: 1,
                rotationAngle: 0,
                showUltrasoundAxisRuler: true,
                showPalette: false,
                showVpaAxis: false);

            // C-scan with ID 2 and the default amplitude palette. Its size comes from the 0.7
            // width set on cScanSplit, not from the node itself.
            LayoutItemDispositionScan cScanNode = CreateCScanNode(scanId: 2);

            // Some numbers come from the ABC layout.
            aScanNode.Height.LayoutProportion = 0.5;
            sScanNode.Height.LayoutProportion = 0.5;

            var cScanSplit = CreateSplitNode(OrientationType.Horizontal);
            cScanSplit.Width.LayoutProportion = 0.7;
            cScanSplit.ScanChildNodes.Add(cScanNode);

            var sAndAScanSplit = CreateSplitNode(OrientationType.Horizontal);
            sAndAScanSplit.Width.LayoutProportion = 0.3;
            sAndAScanSplit.ScanChildNodes.Add(sScanNode);
            sAndAScanSplit.ScanChildNodes.Add(aScanNode);

            var mainSplit = CreateSplitNode(OrientationType.Vertical);
            mainSplit.SplitterChildNodes.Add(cScanSplit);
            mainSplit.SplitterChildNodes.Add(sAndAScanSplit);

            return new LayoutDisposition
            {
                DebugName = "CSA",
                Split = mainSplit
            };
        }

        /// <summary>
        /// Creates the ABCS layout.
        /// </summary>
        public static LayoutDisposition CreateABCS()
        {
            // Scan IDs follow creation order: A 0, B 1, S 2, C 3. Grid positions come from the
            // argument order passed to CreateLayoutWithFourScans below.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(
                scanId: 0,
                rotationAngle: 90,
                showTimeCorrectedGainCurve: true,
                showCurrentContext: true,
                showAxisZoom: true,
                allowEnvelope: true);

            // B-scan with explicit ruler, inversion and zoom flags and width proportion 2. The
            // C-scan below also gets 2, while S and A keep 1.
            LayoutItemDispositionScan bScanNode = CreateBScanNode(
                scanId: 1,
                showUltrasoundAxisRuler: true,
                invertUltrasoundRulerDirection: true,
                showZoomOnUltrasoundAxis: true,
                widthProportion: 2);

            LayoutItemDispositionScan sScanNode = CreateSScanNode(
                scanId: 2,
                rotationAngle: 0,
                showUltrasoundAxisRuler: true,
                showPalette: false,
                showVpaAxis: false);

            LayoutItemDispositionScan cScanNode = CreateCScanNode(scanId: 3, widthProportion: 2);

            // The argument order puts C top-left, S top-right, B bottom-left and A bottom-right.
            // Each row therefore pairs a width-2 view with a width-1 view: C with S on top, B with
            // A below.
            return CreateLayoutWithFourScans("ABCS", cScanNode, sScanNode, bScanNode, aScanNode);
        }

        /// <summary>
        /// Creates the ABS layout.
        /// </summary>
        public static LayoutDisposition CreateABS()
        {
            // Same top row as CreateACS: an unrotated A-scan and an S-scan whose width of 2 is
            // reset to 0.5 below, giving both 0.5.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(0, 0, showTimeCorrectedGainCurve: true, showCurrentContext: true, showAxisZoom: true, allowEnvelope: true);
            LayoutItemDispositionScan sScanNode = CreateSScanNode(1, 0, widthProportion: 2, showPalette: true);

            // Some numbers come from the ABCS layout.
            aScanNode.Width.LayoutProportion = 0.5;
            sScanNode.Width.LayoutProportion = 0.5;
            // B-scan with ID 2, alone in the bottom row. This layout has no indication table
            // option.
            LayoutItemDispositionScan bScanNode = CreateBScanNode(2);

            var leftSplit = CreateSplitNode(OrientationType.Vertical);
            leftSplit.ScanChildNodes.Add(aScanNode);
            leftSplit.ScanChildNodes.Add(sScanNode);

            var rightSplit = CreateSplitNode(OrientationType.Vertical);
            rightSplit.ScanChildNodes.Add(bScanNode);

            var splitMain = CreateSplitNode(OrientationType.Horizontal);
            splitMain.SplitterChildNodes.Add(leftSplit);
            splitMain.SplitterChildNodes.Add(rightSplit);

            return new LayoutDisposition
            {
                DebugName = "ABS",
                Split = splitMain
            };
        }

        /// <summary>
        /// Create Multi-AS layout.
        /// First increment the id by 1 so that the result would be > 0, then split the width of scan nodes.
        /// </summary>
        /// <remarks>Only when we have more than one group to show.</remarks>
        public static LayoutDisposition CreateMultiAS(IReadOnlyList<uint> groupIds)
        {
            // Null or empty input returns the empty layout before any node is built. With a single
            // group the method still runs and returns an A-scan plus one S-scan.
            if (groupIds == null || groupIds.Count == 0)
            {
                return CreateEmptyLayout();
            }

            int scanId = 0;
            LayoutItemDispositionSplit sScanAndIndication = CreateSplitNode(OrientationType.Vertical);
            // The S-scans share 0.8 of the width, and the A-scan below takes 0.2. With 4 groups
            // each S-scan gets 0.8 / 4 = 0.2, and with 2 groups 0.4, so the proportions always add
            // up to 1.
            double sScanWidthPercent = 0.8 / groupIds.Count;

            // scanId++ gives the A-scan ID 0 and leaves 1 for the first S-scan. IsMultiGroup is
            // switched on right after creation because CreateDataDescriptor always returns it as
            // false.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(scanId++, rotationAngle: 90, showTimeCorrectedGainCurve: true, showPalette: true);
            aScanNode.AScanDescriptor.DataDescriptor.IsMultiGroup = true;
            aScanNode.Width.LayoutProportion = 0.2;
            sScanAndIndication.ScanChildNodes.Add(aScanNode);

            // The S-scans are added to the same flat Vertical split after the A-scan, one per
            // group in input order. Their IDs 1, 2, … continue from the ref counter, and no
            // spacers are inserted.
            AddMultipleSscan(groupIds, sScanAndIndication, sScanWidthPercent, ref scanId);
            
            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiAS),
                Split = sScanAndIndication
            };
        }

        /// <summary>
        /// Create Multi-ABS layout.
        /// </summary>
        public static LayoutDisposition CreateMultiABS_PAUT(IReadOnlyList<uint> sScanGroupIds, IReadOnlyList<uint> bScanGroupIds)
        {
            // An empty B-scan list returns the empty layout even when S-scan groups are present. A
            // null S-scan list also returns it.
            if (sScanGroupIds == null || bScanGroupIds.Count == 0)
            {
                return CreateEmptyLayout();
            }

            int scanId = 0;
            // Every S-scan and every B-scan gets a proportion of 1, so siblings inside each split
            // are weighted equally whatever the group count.
            double sScanWidthPercent = 1;
            double bScanWidthPercent = 1;

            // Multi-group A-scan with ID 0, rotated by 90 positionally, with gain curve and
            // palette. It fills the 0.2-wide left column on its own.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(scanId++, 90, showTimeCorrectedGainCurve: true, showPalette: true);
            aScanNode.AScanDescriptor.DataDescriptor.IsMultiGroup = true;

            var sScanSplit = CreateSplitNode(OrientationType.Vertical);
            // The S-scans take IDs 1 to n, side by side in a Vertical split. The ref counter then
            // carries on into the B-scans and their spacers, so no ID is reused.
            AddMultipleSscan(sScanGroupIds, sScanSplit, sScanWidthPercent, ref scanId);

            var bScanSplit = CreateSplitNode(OrientationType.Horizontal);
            // The flags are: not vertical, scan axis shown only on the last B-scan, inverted
            // ultrasound ruler, no palette, ultrasound axis shown. Example with S groups {a, b}
            // and B groups {c, d}: A-scan 0, S-scans 1 and 2, B-scan 3, spacer 4, B-scan 5.
            AddMultipleBscans(bScanGroupIds, bScanSplit, bScanWidthPercent, ref scanId, false, true, true, false, true);

            // The S-scan row sits above the stacked B-scans in the 0.8-wide right column.
            // mainSplit then places the 0.2-wide A-scan column to the left of it.
            var sAndBScanSplit = CreateSplitNode(OrientationType.Horizontal);
            sAndBScanSplit.SplitterChildNodes.Add(sScanSplit);
            sAndBScanSplit.SplitterChildNodes.Add(bScanSplit);
            sAndBScanSplit.Width.LayoutProportion = 0.8;

            var sAndBAndASplit = CreateSplitNode(OrientationType.Horizontal);
            sAndBAndASplit.ScanChildNodes.Add(aScanNode);
            sAndBAndASplit.Width.LayoutProportion = 0.2;

            var mainSplit = CreateSplitNode(OrientationType.Vertical);
            mainSplit.SplitterChildNodes.Add(sAndBAndASplit);
            mainSplit.SplitterChildNodes.Add(sAndBScanSplit);

            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiABS_PAUT),
                Split = mainSplit
            };
        }

        /// <summary>
        /// Same tree as CreateMultiABS_PAUT, except that each entry of bScanGroupIds can produce a
        /// narrow coupling C-scan instead of a B-scan through its isCscan flag. An empty entry list
        /// returns the empty layout.
        /// </summary>
        public static LayoutDisposition CreateMultiABS_PA(IReadOnlyList<uint> sScanGroupIds, IReadOnlyList<(uint groupId, bool isCscan)> bScanGroupIds)
        {
            if (sScanGroupIds == null || bScanGroupIds.Count == 0)
            {
                return CreateEmptyLayout();
            }

            int scanId = 0;
            double scanWidthPercent = 1;
            double bScanWidthPercent = 1;

            LayoutItemDispositionScan aScanNode = CreateAScanNode(scanId++, 90, showTimeCorrectedGainCurve: true, showPalette: true);
            aScanNode.AScanDescriptor.DataDescriptor.IsMultiGroup = true;

            var sScanSplit = CreateSplitNode(OrientationType.Vertical);
            AddMultipleSscan(sScanGroupIds, sScanSplit, scanWidthPercent, ref scanId);

            var bScanSplit = CreateSplitNode(OrientationType.Horizontal);
            // Entries with isCscan set become C-scans capped at CouplingCheckCScanMaximumPixels in
            // height. The other entries become B-scans with the same axis, ruler and palette flags
            // as in the PAUT variant.
            AddMultipleCouplingAndBScans(bScanGroupIds, bScanSplit, bScanWidthPercent, ref scanId, false, true, true, false, true);

            var sAndBScanSplit = CreateSplitNode(OrientationType.Horizontal);
            sAndBScanSplit.SplitterChildNodes.Add(sScanSplit);
            sAndBScanSplit.SplitterChildNodes.Add(bScanSplit);
            sAndBScanSplit.Width.LayoutProportion = 0.8;

            var sAndBAndASplit = CreateSplitNode(OrientationType.Horizontal);
            sAndBAndASplit.ScanChildNodes.Add(aScanNode);
            sAndBAndASplit.Width.LayoutProportion = 0.2;

            var mainSplit = CreateSplitNode(OrientationType.Vertical);
            mainSplit.SplitterChildNodes.Add(sAndBAndASplit);
            mainSplit.SplitterChildNodes.Add(sAndBScanSplit);

            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiABS_PA),
                Split = mainSplit
            };
        }

        /// <summary>
        /// Create Multi-AB layout.
        /// First increase the id so it is > 0, then add scans and layout them based on groups id.
        /// Width division 0.8 per scans and 0.2 for A-Scan.
        /// </summary>
        /// <remarks>Only when we have more than one group to show.</remarks>
        public static LayoutDisposition CreateMultiAB(IReadOnlyList<uint> scanGroupIds)
        {
            int scanId = 0;

            // Exactly two groups switches the layout: each group gets its own A-scan, and the
            // B-scans show palettes but no ultrasound axis. Any other count keeps one multi-group
            // A-scan, with B-scans that show the ultrasound axis and no palette. Count is read
            // with no null check, so the list must not be null.
            bool displayHorizontalAscans = scanGroupIds.Count == 2;

            var bScansSplit = CreateSplitNode(OrientationType.Horizontal);
            // The B-scans are numbered first, from 0. In the two-group case the A-scans created
            // afterwards continue the IDs: B-scan 0, spacer 1, B-scan 2, then A-scan 3, spacer 4,
            // A-scan 5.
            AddMultipleBscans(scanGroupIds, bScansSplit, 1, ref scanId, false, true, true, displayHorizontalAscans, !displayHorizontalAscans);

            // This wrapper takes 0.8 of the width as a splitter child of mainSplit and holds only
            // the stacked B-scans.
            var bScansAnsAscanSplit = CreateSplitNode(OrientationType.Horizontal);
            bScansAnsAscanSplit.Width.LayoutProportion = 0.8;
            bScansAnsAscanSplit.SplitterChildNodes.Add(bScansSplit);

            var ascanSplit = CreateSplitNode(OrientationType.Horizontal);
            ascanSplit.Width.LayoutProportion = 0.2;
            if (displayHorizontalAscans)
            {
                // The per-group A-scans are stacked in their own split, nested inside the 0.2-wide
                // column, in the same group order as the B-scans. Only the last one shows its
                // amplitude axis.
                var aScansSplit = CreateSplitNode(OrientationType.Horizontal);
                AddMultipleAscan(scanGroupIds, aScansSplit, ref scanId);
                ascanSplit.SplitterChildNodes.Add(aScansSplit);
            }
            else
            {
                // For any count other than two, a single multi-group A-scan rotated by 90 takes
                // the next ID after the B-scans and their spacers.
                LayoutItemDispositionScan aScanNode = CreateAScanNode(scanId++, rotationAngle: 90, showTimeCorrectedGainCurve: true, showPalette: true);
                aScanNode.AScanDescriptor.DataDescriptor.IsMultiGroup = true;
                ascanSplit.ScanChildNodes.Add(aScanNode);
            }

            // The A-scan column goes on the left and the B-scan column on the right, matching the
            // 0.2 and 0.8 widths set above.
            var mainSplit = CreateSplitNode(OrientationType.Vertical);
            mainSplit.SplitterChildNodes.Add(ascanSplit);
            mainSplit.SplitterChildNodes.Add(bScansAnsAscanSplit);
            
            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiAB),
                Split = mainSplit
            };
        }

        /// <summary>
        /// Create Multi-AB layout.
        /// First increase the id so it is > 0, then add scans and layout them based on groups id.
        /// Width division 0.8 per scans and 0.2 for A-Scan.
        /// </summary>
        /// <remarks>Only when we have more than one group to show.</remarks>
        public static LayoutDisposition CreateMultiABPA(IReadOnlyList<(uint groupId, bool isCscan)> bscanGroupIds)
        {
            int scanId = 0;

            // As in CreateMultiAB, a count of exactly two turns palettes on and the ultrasound
            // axis off. Here, though, a single multi-group A-scan is used whatever the count.
            bool displayHorizontalAscans = bscanGroupIds.Count == 2;

            var bScansSplit = CreateSplitNode(OrientationType.Horizontal);
            // Each entry becomes a B-scan, or a C-scan capped at 30 pixels high when isCscan is
            // set. The last entry shows the scan axis because showScanAxis is true and the stack
            // is horizontal.
            AddMultipleCouplingAndBScans(bscanGroupIds, bScansSplit, 1, ref scanId, false, true, true, showPalette: displayHorizontalAscans, showUltrasoundAxis: !displayHorizontalAscans);

            var bScansAnsAscanSplit = CreateSplitNode(OrientationType.Horizontal);
            bScansAnsAscanSplit.Width.LayoutProportion = 0.8;
            bScansAnsAscanSplit.SplitterChildNodes.Add(bScansSplit);
            var ascanSplit = CreateSplitNode(OrientationType.Horizontal);
            ascanSplit.Width.LayoutProportion = 0.2;
            // The A-scan is created after the scans, so it takes the counter value the helper left
            // behind. For two entries (scan 0, spacer 1, scan 2) that value is 3.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(scanId++, rotationAngle: 90, showTimeCorrectedGainCurve: true, showPalette: true);
            aScanNode.AScanDescriptor.DataDescriptor.IsMultiGroup = true;
            ascanSplit.ScanChildNodes.Add(aScanNode);

            var mainSplit = CreateSplitNode(OrientationType.Vertical);
            mainSplit.SplitterChildNodes.Add(ascanSplit);
            mainSplit.SplitterChildNodes.Add(bScansAnsAscanSplit);

            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiABPA),
                Split = mainSplit
            };
        }
        
        /// <summary>
        /// Create Multi-AC layout.
        /// First increase the id so it is > 0, then add scans and layout them based on groups id.
        /// Width division 0.8 per scans and 0.2 for A-Scan.
        /// </summary>
        /// <remarks>Only when we have more than one group to show.</remarks>
        public static LayoutDisposition CreateMultiAC(IReadOnlyList<(uint groupId, bool isCscan)> cscanGroupIds)
        {
            // The counter starts at 0, so the C-scans are numbered first and the A-scan comes
            // last.
            int scanId = 0;

            var cScansSplit = CreateSplitNode(OrientationType.Horizontal);
            // The flags false and true mean: C-scans stacked horizontally, with the scan axis only
            // on the last one. Entries flagged isCscan are capped at 30 pixels high, and the rest
            // keep a plain proportion of 1. A 2-pixel spacer follows every C-scan except the last,
            // and its ID is DefaultSpacerNodeStartId plus the counter.
            AddMultipleCscan(cscanGroupIds, cScansSplit, 1, ref scanId, false, true);

            var cScansAnsAscanSplit = CreateSplitNode(OrientationType.Horizontal);
            cScansAnsAscanSplit.Width.LayoutProportion = 0.8;
            cScansAnsAscanSplit.SplitterChildNodes.Add(cScansSplit);
            
            var ascanSplit = CreateSplitNode(OrientationType.Horizontal);
            ascanSplit.Width.LayoutProportion = 0.2;
            // Spacers in AddMultipleCscan do not advance the counter, so with three C-scans (IDs
            // 0, 1, 2) this multi-group A-scan gets ID 3.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(scanId++, rotationAngle: 90, showTimeCorrectedGainCurve: true, showPalette: true);
            aScanNode.AScanDescriptor.DataDescriptor.IsMultiGroup = true;
            ascanSplit.ScanChildNodes.Add(aScanNode);
            
            var mainSplit = CreateSplitNode(OrientationType.Vertical);
            mainSplit.SplitterChildNodes.Add(ascanSplit);
            mainSplit.SplitterChildNodes.Add(cScansAnsAscanSplit);

            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiAC),
                Split = mainSplit
            };
        }

        /// <summary>
        /// Create Multi-ABC layout.
        /// First increase the id so it is > 0, then add scans and layout them based on groups id.
        /// </summary>
        /// <remarks>Only when we have more than one group to show.</remarks>
        public static LayoutDisposition CreateMultiABC(IReadOnlyCollection<(uint groupId, bool isCscan)> leftCScanGroupIds,
                                                       IReadOnlyList<uint> bscanGroupIds,
                                                       IReadOnlyCollection<(uint groupId, bool isCscan)> rightCScanGroupIds)
        {
            // Any null collection returns the empty layout. An empty B-scan list is allowed.
            if (leftCScanGroupIds == null || bscanGroupIds == null || rightCScanGroupIds == null)
            {
                return CreateEmptyLayout();
            }

            // When both C-scan collections are empty, the empty layout is returned whatever
            // bscanGroupIds holds.
            if (leftCScanGroupIds.Count == 0 && rightCScanGroupIds.Count == 0)
            {
                return CreateEmptyLayout();
            }

            int scanId = 0;

            var cScanLeftSplit = CreateSplitNode(OrientationType.Vertical);
            // Each C-scan side column gets 1/6 of the width and the B-scan column 2/3, so the
            // three add up to 1 when both sides are present. If a side has no groups, its split is
            // still built below but never attached.
            cScanLeftSplit.Width.LayoutProportion = 0.16666666666666666;

            // The left C-scans are vertical (rotated 270 and sized by width) and numbered first,
            // from 0. With isVertical set, scanTotal in the helper is 1, so only the first left
            // C-scan shows the scan axis and is marked IsMultiLastNode. A 2-pixel vertical spacer
            // follows every C-scan.
            AddMultipleCscan(leftCScanGroupIds, cScanLeftSplit, 1, ref scanId, isVertical: true, showScanAxis: true);

            var bScansSplit = CreateSplitNode(OrientationType.Vertical);
            bScansSplit.Width.LayoutProportion = 0.6666666666666666;

            // If there is no left cscan, display the scan axis ruler on the B-scans.
            bool showScanAxis = leftCScanGroupIds.Count == 0;
            // The B-scans are vertical too and continue the ID counter. They show the ultrasound
            // axis with its ruler inverted and no palette. As with the C-scans, only the first
            // B-scan can carry the scan axis, and only when there are no left C-scans.
            AddMultipleBscans(bscanGroupIds, bScansSplit, 1, ref scanId, isVertical: true, showScanAxis: showScanAxis, invertUltrasoundRulerDirection: true, showPalette: false, showUltrasoundAxis: true);

            var cScanRightSplit = CreateSplitNode(OrientationType.Vertical);
            cScanRightSplit.Width.LayoutProportion = 0.16666666666666666;

            // The right C-scans never show the scan axis. Their IDs follow the B-scans and the
            // B-scan spacers.
            AddMultipleCscan(rightCScanGroupIds, cScanRightSplit, 1, ref scanId, isVertical: true, showScanAxis: false);

            var cAndBScanSplit = CreateSplitNode(OrientationType.Vertical);
            cAndBScanSplit.Height.LayoutProportion = 0.8;

            // Side columns are attached only when they have groups, so the order from left to
            // right is: left C-scans, B-scans, right C-scans.
            if (leftCScanGroupIds.Count > 0)
            {
                cAndBScanSplit.SplitterChildNodes.Add(cScanLeftSplit);
            }

            cAndBScanSplit.SplitterChildNodes.Add(bScansSplit);

            if (rightCScanGroupIds.Count > 0)
            {
                cAndBScanSplit.SplitterChildNodes.Add(cScanRightSplit);
            }

            // The A-scan takes the counter's current value without incrementing it, since nothing
            // is numbered after it. It keeps rotation 0 and is flagged as multi-group.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(scanId, showTimeCorrectedGainCurve: true, showPalette: true);
            aScanNode.AScanDescriptor.DataDescriptor.IsMultiGroup = true;

            var aScanSplit = CreateSplitNode(OrientationType.Vertical);
            aScanSplit.Height.LayoutProportion = 0.2;
            aScanSplit.ScanChildNodes.Add(aScanNode);
            
            // mainSplit stacks the 0.2-high A-scan row above the 0.8-high row of C-scans and
            // B-scans.
            var mainSplit = CreateSplitNode(OrientationType.Horizontal);
            mainSplit.SplitterChildNodes.Add(aScanSplit);
            mainSplit.SplitterChildNodes.Add(cAndBScanSplit);

            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiABC),
                Split = mainSplit
            };
        }

        /// <summary>
        /// Create Multi-ACS layout.
        /// First increase the id so it is > 0, then add scans and layout them based on groups id.
        /// </summary>
        /// <remarks>Only when we have more than one group to show.</remarks>
        public static LayoutDisposition CreateMultiACS(IReadOnlyList<uint> sscanGroupIds, IReadOnlyList<(uint groupId, bool isCscan)> cscanGroupIds)
        {
            int scanId = 0;

            // Here the A-scan is numbered first (ID 0) and rotated by 90, unlike CreateMultiAC,
            // where it comes last.
            LayoutItemDispositionScan aScanNode = CreateAScanNode(scanId++, rotationAngle: 90, showTimeCorrectedGainCurve: true, showPalette: true);
            aScanNode.AScanDescriptor.DataDescriptor.IsMultiGroup = true;
            
            LayoutItemDispositionSplit sScansSplit = null;
            // The S-scans are optional. With a null or empty list no S-scan split is made, and the
            // C-scans fill the 0.8-wide column alone.
            if (sscanGroupIds != null && sscanGroupIds.Any())
            {
                sScansSplit = CreateSplitNode(OrientationType.Vertical);
                AddMultipleSscan(sscanGroupIds, sScansSplit, 1, ref scanId);
            }

            var cScansSplit = CreateSplitNode(OrientationType.Horizontal);
            // The C-scans are stacked horizontally, with the scan axis on the last one.
            // cscanGroupIds is enumerated with no null check, so it must not be null.
            AddMultipleCscan(cscanGroupIds, cScansSplit, 1, ref scanId, isVertical: false, showScanAxis: true);
            
            // This 0.8-wide column stacks the S-scan row, when present, above the stacked C-scans.
            // It is placed to the right of the 0.2-wide A-scan column.
            var cAndSScansSplit = CreateSplitNode(OrientationType.Horizontal);
            cAndSScansSplit.Width.LayoutProportion = 0.8;

            if (sScansSplit != null)
            {
                cAndSScansSplit.SplitterChildNodes.Add(sScansSplit);
            }

            cAndSScansSplit.SplitterChildNodes.Add(cScansSplit);

            var aScanSplit = CreateSplitNode(OrientationType.Horizontal);
            aScanSplit.ScanChildNodes.Add(aScanNode);
            aScanSplit.Width.LayoutProportion = 0.2;

            var scanSplit = CreateSplitNode(OrientationType.Vertical);
            scanSplit.SplitterChildNodes.Add(aScanSplit);
            scanSplit.SplitterChildNodes.Add(cAndSScansSplit);
            
            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiACS),
                Split = scanSplit
            };
        }

        /// <summary>
        /// Create the Multi-TFM End layout.
        /// Add a TFM and empty scan node, and change width proportion base on number of groups.
        /// The layout will change between 2, 3 or 4 groups.
        /// </summary>
        /// <remarks>There is 3 case of procedure with more than 2 groups (3 groups and 4 groups is possible, but end procedure only have 4 groups max).</remarks>
        public static LayoutDisposition CreateMultiTFMEnd(IReadOnlyList<uint> groupIds)
        {
            // Only 2, 3 or 4 groups produce a TFM end layout; any other count, including 0 and 1,
            // returns the empty layout. Count is read directly, so groupIds must not be null.
            switch (groupIds.Count)
            {
                case 2:
                    return CreateMultiTFMEndWithTwoGroups(groupIds);
                case 3:
                    return CreateMultiTFMEndWithThreeGroups(groupIds);
                case 4:
                    return CreateMultiTFMEndWithFourGroups(groupIds);
                default:
                    return CreateEmptyLayout();
            }
        }

        /// <summary>
        /// Two TFM end views side by side, with scan IDs 0 and 1. Each is tied to its own group
        /// through useCurrentGroup false.
        /// </summary>
        private static LayoutDisposition CreateMultiTFMEndWithTwoGroups(IReadOnlyList<uint> groupIds)
        {
            // The count is checked again so this method does not depend on the caller. Reading
            // groupIds[1] below needs two entries.
            if (groupIds.Count != 2)
            {
                return CreateEmptyLayout();
            }

            int scanId = 0;
            LayoutItemDispositionScan tfmEndScanNodeOne = CreateTotalFocusingMethodEndScanNode(scanId++, showPalette: true, rotationAngle: 0, groupId: (int)groupIds[0], useCurrentGroup: false);
            LayoutItemDispositionScan tfmEndScanNodeTwo = CreateTotalFocusingMethodEndScanNode(scanId, showPalette: true, rotationAngle: 0, groupId: (int)groupIds[1], useCurrentGroup: false);
            // IsMultiGroup is set after creation because CreateDataDescriptor always returns it as
            // false.
            tfmEndScanNodeOne.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;
            tfmEndScanNodeTwo.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;

            var scanSplit = CreateSplitNode(OrientationType.Vertical);
            scanSplit.ScanChildNodes.Add(tfmEndScanNodeOne);
            scanSplit.ScanChildNodes.Add(tfmEndScanNodeTwo);

            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiTFMEndWithTwoGroups),
                Split = scanSplit
            };
        }

        /// <summary>
        /// Three TFM end views: the first fills one column alone, and the second and third are
        /// stacked in the other. All are at rotation 0 with palettes.
        /// </summary>
        private static LayoutDisposition CreateMultiTFMEndWithThreeGroups(IReadOnlyList<uint> groupIds)
        {
            if (groupIds.Count != 3)
            {
                return CreateEmptyLayout();
            }
            int scanId = 0;
            LayoutItemDispositionScan tfmEndScanNodeOne = CreateTotalFocusingMethodEndScanNode(scanId++, showPalette: true, rotationAngle: 0, groupId: (int)groupIds[0], useCurrentGroup: false);
            LayoutItemDispositionScan tfmEndScanNodeTwo = CreateTotalFocusingMethodEndScanNode(scanId++, showPalette: true, rotationAngle: 0, groupId: (int)groupIds[1], useCurrentGroup: false);
            LayoutItemDispositionScan tfmEndScanNodeThree = CreateTotalFocusingMethodEndScanNode(scanId,  showPalette: true, rotationAngle: 0, groupId: (int)groupIds[2], useCurrentGroup: false);  
            tfmEndScanNodeOne.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;
            tfmEndScanNodeTwo.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;
            tfmEndScanNodeThree.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;

            // Each column is a Horizontal split, and the first holds a single view. This lets both
            // columns be splitter children of the outer Vertical split, each with the default
            // width proportion of 1.
            var tfmEndScanVerticalSplit = CreateSplitNode(OrientationType.Horizontal);
            tfmEndScanVerticalSplit.ScanChildNodes.Add(tfmEndScanNodeOne);

            var tfmEndScanVerticalSplitBottom = CreateSplitNode(OrientationType.Horizontal);
            tfmEndScanVerticalSplitBottom.ScanChildNodes.Add(tfmEndScanNodeTwo);
            tfmEndScanVerticalSplitBottom.ScanChildNodes.Add(tfmEndScanNodeThree);

            var tfmEndScanHotizontalSplit = CreateSplitNode(OrientationType.Vertical);
            tfmEndScanHotizontalSplit.SplitterChildNodes.Add(tfmEndScanVerticalSplit);
            tfmEndScanHotizontalSplit.SplitterChildNodes.Add(tfmEndScanVerticalSplitBottom);

            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiTFMEndWithThreeGroups),
                Split = tfmEndScanHotizontalSplit
            };
        }

        /// <summary>
        /// Four TFM end views arranged in a 2×2 grid by CreateLayoutWithFourScans. Groups 0 and 1
        /// form the top row and groups 2 and 3 the bottom row, with scan IDs 0 to 3.
        /// </summary>
        private static LayoutDisposition CreateMultiTFMEndWithFourGroups(IReadOnlyList<uint> groupIds)
        {
            if (groupIds.Count != 4)
            {
                return CreateEmptyLayout();
            }

            int scanId = 0;
            LayoutItemDispositionScan tfmEndScanNodeOne = CreateTotalFocusingMethodEndScanNode(scanId++, showPalette: true, rotationAngle: 0, groupId: (int)groupIds[0], useCurrentGroup: false);
            LayoutItemDispositionScan tfmEndScanNodeTwo = CreateTotalFocusingMethodEndScanNode(scanId++, showPalette: true, rotationAngle: 0, groupId: (int)groupIds[1], useCurrentGroup: false);
            LayoutItemDispositionScan tfmEndScanNodeThree = CreateTotalFocusingMethodEndScanNode(scanId++, showPalette: true, rotationAngle: 0, groupId: (int)groupIds[2], useCurrentGroup: false);
            LayoutItemDispositionScan tfmEndScanNodeFour = CreateTotalFocusingMethodEndScanNode(scanId, showPalette: true, rotationAngle: 0, groupId: (int)groupIds[3], useCurrentGroup: false);
            tfmEndScanNodeOne.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;
            tfmEndScanNodeTwo.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;
            tfmEndScanNodeThree.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;
            tfmEndScanNodeFour.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;

            return CreateLayoutWithFourScans(nameof(CreateMultiTFMEndWithThreeGroups), tfmEndScanNodeOne, tfmEndScanNodeTwo, tfmEndScanNodeThree, tfmEndScanNodeFour);
        }

        /// <summary>
        /// Create Multi-TFM Top End layout.
        /// </summary>
        /// <remarks>Only when we have more than one group to show.</remarks>
        public static LayoutDisposition CreateMultiTFMTopEnd(IReadOnlyList<uint> groupIds)
        {
            // Null or empty groups return the empty layout. A single group still produces the
            // imager plus one top view.
            if (groupIds == null || groupIds.Count == 0)
            {
                return CreateEmptyLayout();
            }

            int scanId = 0;

            // The empty splits are attached to mainSplit before they are filled. The child lists
            // are reference objects, so nodes added to them later still appear in the returned
            // tree.
            var tfmImagerSplit = CreateSplitNode(OrientationType.Horizontal);

            var tfmTopSplit = CreateSplitNode(OrientationType.Vertical);

            var mainSplit = CreateSplitNode(OrientationType.Vertical, tfmImagerSplit, tfmTopSplit);

            // The end-view imager is built with useCurrentGroup true and scan ID 0, so the
            // per-group top views start at ID 1.
            LayoutItemDispositionScan tfmImager = CreateTotalFocusingMethodEndScanNode(scanId++, showPalette: true, groupId: 0, useCurrentGroup: true);
            tfmImager.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;

            // The top views go into tfmImagerSplit, the first child of mainSplit, stacked with
            // 2-pixel spacers that also take IDs from the counter. Only the last top view shows
            // its scan axis ruler and zoom. The imager itself goes into tfmTopSplit, the second
            // child.
            AddMultipleTfmTop(groupIds, tfmImagerSplit, 1, ref scanId);

            tfmTopSplit.ScanChildNodes.Add(tfmImager);

            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiTFMTopEnd),
                Split = mainSplit
            };
        }

        /// <summary>
        /// Same as CreateMultiTFMTopEnd, with a TFM A-scan added under the imager. The stacked top
        /// views take 0.7 of the width, and a 0.3 column holds the imager above the A-scan.
        /// </summary>
        public static LayoutDisposition CreateMultiTFMTopEndA(IReadOnlyList<uint> groupIds)
        {
            if (groupIds == null || groupIds.Count == 0)
            {
                return CreateEmptyLayout();
            }

            int scanId = 0;

            var tfmImagerSplit = CreateSplitNode(OrientationType.Horizontal);
            tfmImagerSplit.Width.LayoutProportion = 0.7;

            var tfmTopSplit = CreateSplitNode(OrientationType.Horizontal);
            tfmTopSplit.Width.LayoutProportion = 0.3;

            var mainSplit = CreateSplitNode(OrientationType.Vertical, tfmImagerSplit, tfmTopSplit);

            // The positional arguments are rotation 90, groupId 0 and useCurrentGroup true. The
            // A-scan takes ID 0 and the imager ID 1, so the top views start at ID 2.
            LayoutItemDispositionScan tfmAScan = CreateTfmAScanNode(scanId++, 90, 0, true, showReferenceAmplitudeIndicators: false);
            tfmAScan.TFMAscanDescriptor.DataDescriptor.IsMultiGroup = true;

            LayoutItemDispositionScan tfmImager = CreateTotalFocusingMethodEndScanNode(scanId++, showPalette: true, groupId: 0, useCurrentGroup: true);
            tfmImager.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;
            
            AddMultipleTfmTop(groupIds, tfmImagerSplit, 1, ref scanId);

            tfmTopSplit.ScanChildNodes.Add(tfmImager);
            tfmTopSplit.ScanChildNodes.Add(tfmAScan);

            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiTFMTopEndA),
                Split = mainSplit
            };
        }

        /// <summary>
        /// Mirror of CreateMultiTFMTopEnd using per-group side views instead of top views. No
        /// proportions are set, so both columns keep the default width of 1.
        /// </summary>
        public static LayoutDisposition CreateMultiTFMSideEnd(IReadOnlyList<uint> groupIds)
        {
            if (groupIds == null || groupIds.Count == 0)
            {
                return CreateEmptyLayout();
            }

            int scanId = 0;

            var tfmImagerSplit = CreateSplitNode(OrientationType.Horizontal);

            var tfmSideSplit = CreateSplitNode(OrientationType.Vertical);

            var mainSplit = CreateSplitNode(OrientationType.Vertical, tfmImagerSplit, tfmSideSplit);

            LayoutItemDispositionScan tfmImager = CreateTotalFocusingMethodEndScanNode(scanId++, showPalette: true, groupId: 0, useCurrentGroup: true);
            tfmImager.TotalFocusingMethodEndScanDescriptor.DataDescriptor.IsMultiGroup = true;

            // The side views are stacked in tfmImagerSplit with 2-pixel spacers between them. Only
            // the last side view shows its scan axis ruler and zoom.
            AddMultipleTfmSide(groupIds, tfmImagerSplit, 1, ref scanId);

            tfmSideSplit.ScanChildNodes.Add(tfmImager);

            return new LayoutDisposition
            {
                DebugName = nameof(CreateMultiTFMSideEnd),
                Split = mainSplit
            };
        }

        /// <summary>
        /// Gets the sensitivity calibration layout.
        /// </summary>
        public static LayoutDisposition SensitivityCalibration
        {
            // Each get builds a brand-new tree, as every property below does, so a caller can
            // change the returned layout without affecting later reads.
            get
            {
                // This A-scan has no cursors, envelope, gain curve, current context, palette or
                // axis zoom. It keeps reference amplitude indicators and, by default, its gate
                // indicators and amplitude axis ruler.
                var aScanNode = CreateAScanNode(scanId: 0, createCursors: false, showReferenceAmplitudeIndicators: true, showPositionIndicators: false, allowEnvelope: false, showTimeCorrectedGainCurve: false, showCurrentContext: false, showPalette: false, showAxisZoom: false);
                // S-scan with ID 1, with cursors, palette and all three axis zooms turned off.
                var sScanNode = CreateSScanNode(1, 0, showPalette: false, createCursors: false, showZoomOnUltrasoundAxis: false, showZoomOnIndexAxis: false, showZoomOnScanAxis: false);
                // Envelope view with the refracted angle on the horizontal axis and amplitude on
                // the vertical axis. CreateEnvelopeScanNode also adds a horizontal VPA axis, and
                // no axis has cursors.
                var envScanNode = CreateEnvelopeScanNode(2, AxisType.ContextRefractedAnglesAngle, AxisType.Amplitude, showReferenceAmplitudeIndicators: true);
                var readingsNode = CreateReadingsNode(nbReadings: 5, useSmallReadingSize: true);   // readings node height must be set large enough to fit all data, takes much space below A-scan and ScanL, does not scale as A-scan and ScanL

                var scanSplitTop = CreateSplitNode(OrientationType.Vertical);
                scanSplitTop.ScanChildNodes.Add(aScanNode);
                scanSplitTop.ScanChildNodes.Add(sScanNode);
                
                var scanSplitMid = CreateSplitNode(OrientationType.Vertical);
                scanSplitMid.ScanChildNodes.Add(envScanNode);
                scanSplitMid.ScanChildNodes.Add(readingsNode);
                
                // The top row holds the A-scan beside the S-scan, and the bottom row holds the
                // envelope beside the readings. Five small readings need a minimum of 5 × 55 = 275
                // pixels.
                var scanSplit = CreateSplitNode(OrientationType.Horizontal);
                scanSplit.SplitterChildNodes.Add(scanSplitTop);
                scanSplit.SplitterChildNodes.Add(scanSplitMid);

                return new LayoutDisposition()
                { 
                    DebugName = "SensitivityCalibration",
                    Split = scanSplit
                };
            }
        }

        /// <summary>
        /// Gets the sensitivity calibration layout for 2 or 3 angles.
        /// </summary>
        public static LayoutDisposition SensitivityCalibration23Angles
        {
            get
            {
                // The positional arguments are rotation 90, createCursors false and reference
                // amplitude indicators on. Position indicators are on and axis zoom is off.
                var aScanNode = CreateAScanNode(0, 90, false, true, showPositionIndicators: true, showAxisZoom: false);
                // The A-scan's 0.3 and the S-scan's 0.7 add up to 1. The spacer's width is pinned
                // to 3 pixels and the readings node's width to 140.
                aScanNode.Width.LayoutProportion = 0.3;

                // The spacer node will help to divert the space evenly between the two scan nodes. Because the readingsNode will be invisible.
                var spacerNode = CreateSpacerNode(DefaultSpacerNodeStartId, OrientationType.Vertical, 3);

                // S-scan with ID 1, without cursors or any axis zoom. It keeps the palette default
                // (off) and the ultrasound ruler default (on).
                var sScanNode = CreateSScanNode(1, 0, createCursors: false, showZoomOnUltrasoundAxis: false, showZoomOnIndexAxis: false, showZoomOnScanAxis: false);
                sScanNode.Width.LayoutProportion = 0.7;

                // Five normal-size readings give a minimum height of 5 × 90 = 450 pixels.
                var readingsNode = CreateReadingsNode(nbReadings: 5);   // readings node height must be set large enough to fit all data, takes much space below A-scan and ScanL, does not scale as A-scan and ScanL

                // All four nodes sit side by side in one Vertical split, in the order A-scan,
                // spacer, S-scan, readings.
                var scanSplit = CreateSplitNode(OrientationType.Vertical);
                scanSplit.ScanChildNodes.Add(aScanNode);
                scanSplit.ScanChildNodes.Add(spacerNode);
                scanSplit.ScanChildNodes.Add(sScanNode);
                scanSplit.ScanChildNodes.Add(readingsNode);

                return new LayoutDisposition()
                {
                    DebugName = "SensitivityCalibration23Angles",
                    Split = scanSplit
                };
            }
        }

        /// <summary>
        /// Creates the velocity calibration layout.
        /// </summary>
        public static LayoutDisposition VelocityCalibration
        {
            get
            {
                // Rotation 90 and no cursors. Unlike SensitivityCalibration23Angles, this A-scan
                // has no reference amplitude indicators.
                var aScanNode = CreateAScanNode(0, 90, false, showPositionIndicators: true, showAxisZoom: false);
                aScanNode.Width.LayoutProportion = 0.3;

                // The spacer node will help to divert the space evenly between the two scan nodes. Because the readingsNode will be invisible.
                var spacerNode = CreateSpacerNode(DefaultSpacerNodeStartId, OrientationType.Vertical, 3);

                // The S-scan also hides its ultrasound ruler and palette. Otherwise the tree
                // matches SensitivityCalibration23Angles: widths of 0.3 and 0.7, a 3-pixel spacer,
                // and five readings with a 450-pixel minimum height.
                var sScanNode = CreateSScanNode(1, 0, showUltrasoundAxisRuler: false, showPalette: false, createCursors: false, showZoomOnUltrasoundAxis: false, showZoomOnIndexAxis: false, showZoomOnScanAxis: false);
                sScanNode.Width.LayoutProportion = 0.7;

                var readingsNode = CreateReadingsNode(nbReadings: 5);   // readings node height must be set large enough to fit all data, takes much space below A-scan and ScanL, does not scale as A-scan and ScanL

                var scanSplit = CreateSplitNode(OrientationType.Vertical);
                scanSplit.ScanChildNodes.Add(aScanNode);
                scanSplit.ScanChildNodes.Add(spacerNode);
                scanSplit.ScanChildNodes.Add(sScanNode);
                scanSplit.ScanChildNodes.Add(readingsNode);

                return new LayoutDisposition()
                {
                    DebugName = "VelocityCalibration",
                    Split = scanSplit
                };
            }
        }

        /// <summary>
        /// Creates the velocity calibration layout for UtsWeld.
        /// </summary>
        public static LayoutDisposition VelocityCalibrationUt
        {
            get
            {
                // Single-group UT layout: an unrotated A-scan without cursors, beside the readings
                // node, whose minimum height for five readings is 450 pixels. There is no S-scan
                // and no spacer.
                var aScanNode = CreateAScanNode(0, 0, false, showPositionIndicators: true, showAxisZoom: false);
                var readingsNode = CreateReadingsNode(nbReadings: 5);   // readings node height must be set large enough to fit all data, takes much space below A-scan and ScanL, does not scale as A-scan and ScanL

                var scanSplit = CreateSplitNode(OrientationType.Vertical);
                scanSplit.ScanChildNodes.Add(aScanNode);
                scanSplit.ScanChildNodes.Add(readingsNode);

                return new LayoutDisposition()
                {
                    DebugName = "VelocityCalibrationUt",
                    Split = scanSplit
                };
            }
        }

        /// <summary>
        /// Creates the wedge delay calibration layout.
        /// </summary>
        public static LayoutDisposition WedgeDelayCalibration
        {
            get
            {
                // Unrotated A-scan with position indicators, but no cursors, envelope, current
                // context or axis zoom.
                var aScanNode = CreateAScanNode(0, 0, false, showPositionIndicators: true, allowEnvelope: false, showCurrentContext: false, showAxisZoom: false);
                var sScanNode = CreateSScanNode(1, 0, showPalette: false, createCursors: false, showZoomOnUltrasoundAxis: false, showZoomOnIndexAxis: false, showZoomOnScanAxis: false);

                // Envelope of ultrasound (vertical) against refracted angle (horizontal). It shows
                // position indicators instead of reference amplitude indicators.
                var envScanNode = CreateEnvelopeScanNode(2, AxisType.ContextRefractedAnglesAngle, AxisType.Ultrasound, showPositionIndicators: true);

                // Four small readings give a minimum height of 4 × 55 = 220 pixels.
                var readingsNode = CreateReadingsNode(nbReadings: 4, useSmallReadingSize: true);   // readings node height must be set large enough to fit all data, takes much space below A-scan and ScanL, does not scale as A-scan and ScanL

                var scanSplitTop = CreateSplitNode(OrientationType.Vertical);
                scanSplitTop.ScanChildNodes.Add(aScanNode);
                scanSplitTop.ScanChildNodes.Add(sScanNode);

                var scanSplit2 = CreateSplitNode(OrientationType.Vertical);
                scanSplit2.ScanChildNodes.Add(envScanNode);
                scanSplit2.ScanChildNodes.Add(readingsNode);

                // The same two-row grid as SensitivityCalibration: A-scan and S-scan above,
                // envelope and readings below.
                var scanSplit = CreateSplitNode(OrientationType.Horizontal);
                scanSplit.SplitterChildNodes.Add(scanSplitTop);
                scanSplit.SplitterChildNodes.Add(scanSplit2);

                return new LayoutDisposition()
                {
                    DebugName = "WedgeDelayCalibration",
                    Split = scanSplit
                };
            }
        }

        /// <summary>
        /// Gets the TCG calibration layout.
        /// </summary>
        public static LayoutDisposition TcgCalibration
        {
            get
            {
                /* showGateIndicators: false - Remove gate indicator ("ManualTCGScan_TcgTemplateUpdateGateRequest 2") due to gate time issue */
                var aScanNode = CreateAScanNode(0, 90, false, true, showTimeCorrectedGainCurve: true, showCurrentContext: true, showAxisZoom: false, showGateIndicators: false, amplitudeAxisRange: 110);
                // The A-scan above uses an amplitude axis range of 110 instead of the default 100,
                // rotation 90 and no cursors. Its 0.3 width and the S-scan's 0.7 add up to 1.
                aScanNode.Width.LayoutProportion = 0.3;
                var sScanNode = CreateSScanNode(1, 0, showPalette: false, createCursors: false, showZoomOnUltrasoundAxis: false, showZoomOnIndexAxis: false, showZoomOnScanAxis: false, showGateIndicators: false);
                sScanNode.Width.LayoutProportion = 0.7;
                // Four normal-size readings need a minimum of 4 × 90 = 360 pixels. All three nodes
                // share one Vertical split and no spacer is used.
                var readingsNode = CreateReadingsNode(nbReadings: 4);

                var splitMain = CreateSplitNode(OrientationType.Vertical);
                splitMain.ScanChildNodes.Add(aScanNode);
                splitMain.ScanChildNodes.Add(sScanNode);
                splitMain.ScanChildNodes.Add(readingsNode);

                return new LayoutDisposition()
                {
                    DebugName = "TcgCalibration",
                    Split = splitMain
                };
            }
        }

        /// <summary>
        /// Creates the DAC TCG calibration layout UtsWeld.
        /// </summary>
        /// <param name="showReferenceAmplitudeIndicators">Show reference amplitude indicators.</param>
        public static LayoutDisposition CreateDacTcgCalibrationUt(bool showReferenceAmplitudeIndicators)
        {
            // The positional arguments are rotation 0, no cursors, and the caller's flag for
            // reference amplitude indicators. The gain reference overlay is off here, while
            // DgsCalibrationUt leaves it at its default of on.
            var aScanNode = CreateAScanNode(0, 0, false, showReferenceAmplitudeIndicators, showPositionIndicators: false, showTimeCorrectedGainCurve: true, showCurrentContext: true, showPalette: false, showAxisZoom: false, amplitudeAxisRange: 110, showGainReferenceOverlay: false);
            // With no reading count, the readings node keeps a minimum height of 0, so only its
            // 140-pixel width is fixed.
            var readingsNode = CreateReadingsNode();

            var splitMain = CreateSplitNode(OrientationType.Vertical);
            splitMain.ScanChildNodes.Add(aScanNode);
            splitMain.ScanChildNodes.Add(readingsNode);

            return new LayoutDisposition()
            {
                DebugName = nameof(CreateDacTcgCalibrationUt),
                Split = splitMain
            };
        }
        
        /// <summary>
        /// Gets the DGS Calibration layout for UtsWeld.
        /// </summary>
        public static LayoutDisposition DgsCalibrationUt
        {
            get
            {
                // Same tree as CreateDacTcgCalibrationUt, with reference amplitude indicators
                // always on, position indicators at their default (off), and the gain reference
                // overlay left on.
                var aScanNode = CreateAScanNode(0, 0, false, true, showTimeCorrectedGainCurve: true, showCurrentContext: true, showAxisZoom: false, amplitudeAxisRange: 110);
                var readingsNode = CreateReadingsNode();

                var splitMain = CreateSplitNode(OrientationType.Vertical);
                splitMain.ScanChildNodes.Add(aScanNode);
                splitMain.ScanChildNodes.Add(readingsNode);

                return new LayoutDisposition()
                {
                    DebugName = "DgsCalibrationUt",
                    Split = splitMain
                };
            }
        }
        
        /// <summary>
        /// Gets the S Scan layout for the wedge profiling.
        /// </summary>
        public static LayoutDisposition WedgeProfiler
        {
            get
            {
                // A single S-scan with palette and the extra VPA axis, which CreateSScanNode adds
                // only when showVpaAxis is true.
                var sScanNode = CreateSScanNode(0, 0, showPalette: true, showVpaAxis: true);

                return new LayoutDisposition()
                {
                    DebugName = nameof(WedgeProfiler),
                    Scan = sScanNode
                };
            }
        }

        /// <summary>
        /// Gets the automatic TCG calibration layout.
        /// </summary>
        public static LayoutDisposition TcgAutomaticCalibration
        {
            get
            {
                // Unrotated A-scan with reference amplitude indicators, gain curve and an
                // amplitude range of 110. It has no cursors, position indicators, palette or axis
                // zoom.
                var aScanNode = CreateAScanNode(0, createCursors: false, showReferenceAmplitudeIndicators: true, showPositionIndicators: false, showTimeCorrectedGainCurve: true, showCurrentContext: true, showPalette: false, showAxisZoom: false, amplitudeAxisRange: 110);
                var sScanNode = CreateSScanNode(1, 0, showPalette: false, createCursors: false, showZoomOnUltrasoundAxis: false, showZoomOnIndexAxis: false, showZoomOnScanAxis: false);
                var envScanNode = CreateEnvelopeScanNode(2, AxisType.ContextRefractedAnglesAngle, AxisType.Amplitude /* Amp based instead of DAC for automatic TCG calibration */, showReferenceAmplitudeIndicators: true);
                // Four small readings give a minimum height of 4 × 55 = 220 pixels.
                var readingsNode = CreateReadingsNode(nbReadings: 4, useSmallReadingSize: true);   // readings node height must be set large enough to fit all data, takes much space below A-scan and ScanL, does not scale as A-scan and ScanL

                var scanSplit = CreateSplitNode(OrientationType.Vertical);
                scanSplit.ScanChildNodes.Add(aScanNode);
                scanSplit.ScanChildNodes.Add(sScanNode);

                var scanSplitBottom = CreateSplitNode(OrientationType.Vertical);
                scanSplitBottom.ScanChildNodes.Add(envScanNode);
                scanSplitBottom.ScanChildNodes.Add(readingsNode);

                // The same two-row grid as SensitivityCalibration: A-scan and S-scan above,
                // envelope and readings below.
                var splitMain = CreateSplitNode(OrientationType.Horizontal);
                splitMain.SplitterChildNodes.Add(scanSplit);
                splitMain.SplitterChildNodes.Add(scanSplitBottom);

                return new LayoutDisposition()
                {
                    DebugName = "TcgAutomaticCalibration",
                    Split = splitMain
                };
            }
        }

        /// <summary>
        /// Gets the TFM layout for the automatic TCG calibration.
        /// </summary>
        public static LayoutDisposition TcgTfmAutomaticCalibration
        {
            get
            {
                // The TFM end view, without palette, takes ID 0. The TFM A-scan (rotated 90, with
                // reference amplitude indicators) takes ID 1 and the TFM envelope ID 2.
                var tfmScanNode = CreateTotalFocusingMethodEndScanNode(0, showPalette: false);
                var aScanNode = CreateTfmAScanNode(1, 90, showReferenceAmplitudeIndicators: true);
                // The TFM envelope puts index on the horizontal axis and amplitude on the vertical
                // axis. Unlike CreateEnvelopeScanNode, it has no VPA axis.
                var envScanNode = CreateTFMEnvelopeScanNode(2, AxisType.Index, showReferenceAmplitudeIndicators: true);
                // Two small readings give a minimum height of 2 × 55 = 110 pixels.
                var readingsNode = CreateReadingsNode(nbReadings: 2, useSmallReadingSize: true);   // readings node height must be set large enough to fit all data, takes much space below A-scan and ScanL, does not scale as A-scan and ScanL

                // A 0.75-wide left column that stacks the TFM end view above the envelope.
                var scanSplit = CreateSplitNode(OrientationType.Horizontal);//TOP
                scanSplit.Width.LayoutProportion = 0.75;
                scanSplit.ScanChildNodes.Add(tfmScanNode);
                scanSplit.ScanChildNodes.Add(envScanNode);

                var scanSplitBottom = CreateSplitNode(OrientationType.Vertical);//BOTTOM
                scanSplitBottom.ScanChildNodes.Add(readingsNode);

                var aScanSplit = CreateSplitNode(OrientationType.Vertical);
                aScanSplit.ScanChildNodes.Add(aScanNode);

                // A 0.25-wide right column that stacks the A-scan above the readings. Each of the
                // two is wrapped in its own split so both can be splitter children here.
                var scanSplitMix = CreateSplitNode(OrientationType.Horizontal);
                scanSplitMix.Width.LayoutProportion = 0.25;
                scanSplitMix.SplitterChildNodes.Add(aScanSplit);
                scanSplitMix.SplitterChildNodes.Add(scanSplitBottom);

                var splitMain = CreateSplitNode(OrientationType.Vertical);
                splitMain.SplitterChildNodes.Add(scanSplit);
                splitMain.SplitterChildNodes.Add(scanSplitMix);

                return new LayoutDisposition()
                {
                    DebugName = "TcgTfmAutomaticCalibration",
                    Split = splitMain
                };
            }
        }

        /// <summary>
        /// Gets the specimen weld scan plan layout.
        /// </summary>
        public static LayoutDisposition ScanPlanSpecimenWeld
        {
            get
            {
                // All three display flags are off. The node keeps the fixed depth, scan and index
                // axes set by CreateScanPlanNode.
                LayoutItemDispositionScan scanPlanNode = CreateScanPlanNode(0, false, false, false);

                return new LayoutDisposition()
                {
                    DebugName = nameof(ScanPlanSpecimenWeld),
                    Scan = scanPlanNode
                };
            }
        }

        /// <summary>
        /// Gets the probe wedge scan plan layout.
        /// </summary>
        public static LayoutDisposition ScanPlanProbeWedge
        {
            get
            {
                // Probes and wedges and the time-of-flight diffraction visualization are shown;
                // formations are not.
                LayoutItemDispositionScan scanPlanNode = CreateScanPlanNode(0, true, true, false);

                return new LayoutDisposition()
                {
                    DebugName = nameof(ScanPlanProbeWedge),
                    Scan = scanPlanNode
                };
            }
        }

        /// <summary>
        /// Gets the focal law scan plan layout.
        /// </summary>
        public static LayoutDisposition ScanPlanFocalLaw
        {
            get
            {
                // All three display flags are on: probes and wedges, time-of-flight diffraction,
                // and formations.
                LayoutItemDispositionScan scanPlanNode = CreateScanPlanNode(0, true, true, true);

                return new LayoutDisposition()
                {
                    DebugName = nameof(ScanPlanFocalLaw),
                    Scan = scanPlanNode
                };
            }
        }

        /// <summary>
        /// Creates the total focusing method (End) layout.
        /// </summary>
        public static LayoutDisposition TotalFocusingMethodEnd
        {
            get
            {
                // A single TFM end view with palette, ID 0, following the current group.
                var tfmEndScanNode = CreateTotalFocusingMethodEndScanNode(0, showPalette: true);

                return new LayoutDisposition()
                {
                    DebugName = nameof(TotalFocusingMethodEnd),
                    Scan = tfmEndScanNode
                };
            }
        }

        /// <summary>
        /// Creates the total focusing method (Side) layout.
        /// </summary>
        public static LayoutDisposition TotalFocusingMethodSide
        {
            get
            {
                // A single TFM side view with palette, ID 0. Its scan axis ruler and zoom are
                // shown because showScanAxis defaults to true.
                var tfmVolumeSideScanNode = CreateTotalFocusingMethodSideScanNode(0, showPalette: true);

                return new LayoutDisposition()
                {
                    DebugName = nameof(TotalFocusingMethodSide),
                    Scan = tfmVolumeSideScanNode
                };
            }
        }

        /// <summary>
        /// Creates the total focusing method (Top) layout.
        /// </summary>
        public static LayoutDisposition TotalFocusingMethodTop
        {
            get
            {
                // A single TFM top view with palette, ID 0. Its scan axis ruler and zoom are shown
                // by default.
                var tfmVolumeTopScanNode = CreateTotalFocusingMethodTopScanNode(0, showPalette: true);

                return new LayoutDisposition()
                {
                    DebugName = nameof(TotalFocusingMethodTop),
                    Scan = tfmVolumeTopScanNode
                };
            }
        }

        /// <summary>
        /// Creates the total focusing method (Side-End) layout.
        /// </summary>
        public static LayoutDisposition TotalFocusingMethodSideEnd
        {
            get
            {
                // The positional false and true are the showPalette flags: the side view hides its
                // palette and the end view shows it. Widths of 0.3 and 0.7 share the Vertical
                // split.
                var tfmVolumeSideScanNode = CreateTotalFocusingMethodSideScanNode(0, false);
                tfmVolumeSideScanNode.Width.LayoutProportion = 0.3;
                var tfmEndScanNode = CreateTotalFocusingMethodEndScanNode(1, true);
                tfmEndScanNode.Width.LayoutProportion = 0.7;
                var tfmSideEndSplit = CreateSplitNode(OrientationType.Vertical);
                tfmSideEndSplit.ScanChildNodes.Add(tfmVolumeSideScanNode);
                tfmSideEndSplit.ScanChildNodes.Add(tfmEndScanNode);

                return new LayoutDisposition()
                {
                    DebugName = nameof(TotalFocusingMethodSideEnd),
                    Split = tfmSideEndSplit
                };
            }
        }

        /// <summary>
        /// Creates the total focusing method (Top-End) layout.
        /// </summary>
        public static LayoutDisposition TotalFocusingMethodTopEnd
        {
            get
            {
                // Top view above end view, with heights of 0.3 and 0.7 in a Horizontal split. Only
                // the end view shows its palette.
                var tfmVolumeTopScanNode = CreateTotalFocusingMethodTopScanNode(0, false);
                tfmVolumeTopScanNode.Height.LayoutProportion = 0.3;
                var tfmEndScanNode = CreateTotalFocusingMethodEndScanNode(1, true);
                tfmEndScanNode.Height.LayoutProportion = 0.7;
                var tfmTopEndSplit = CreateSplitNode(OrientationType.Horizontal);
                tfmTopEndSplit.ScanChildNodes.Add(tfmVolumeTopScanNode);
                tfmTopEndSplit.ScanChildNodes.Add(tfmEndScanNode);

                return new LayoutDisposition()
                {
                    DebugName = nameof(TotalFocusingMethodTopEnd),
                    Split = tfmTopEndSplit,
                };
            }
        }

        /// <summary>
        /// Creates the total focusing method (Top) layout with A-Scan under E-Scan.
        /// </summary>
        public static LayoutDisposition TotalFocusingMethodTopEndA
        {
            get
            {
                // The proportions are set on the two splits rather than on the nodes: 0.7 for the
                // top view, and 0.3 for the column that stacks the end view above the TFM A-scan.
                var topSplit = CreateSplitNode(OrientationType.Horizontal);
                topSplit.Width.LayoutProportion = 0.7;
                var bottomSplit = CreateSplitNode(OrientationType.Horizontal);
                bottomSplit.Width.LayoutProportion = 0.3;

                var tfmVolumeTopScanNode = CreateTotalFocusingMethodTopScanNode(0, false);
                var tfmEndScanNode = CreateTotalFocusingMethodEndScanNode(1, true);
                var aScanNode = CreateTfmAScanNode(2, 90);
                // mainSplit is created around the still-empty splits. The nodes are added to them
                // afterwards and appear in the tree through the shared lists.
                var mainSplit = CreateSplitNode(OrientationType.Vertical, topSplit, bottomSplit);

                topSplit.ScanChildNodes.Add(tfmVolumeTopScanNode);
                bottomSplit.ScanChildNodes.Add(tfmEndScanNode);
                bottomSplit.ScanChildNodes.Add(aScanNode);

                return new LayoutDisposition()
                {
                    DebugName = nameof(TotalFocusingMethodTopEndA),
                    Split = mainSplit
                };
            }
        }

        /// <summary>
        /// Creates the total focusing method (End) layout with an A-Scan for TFM probe wedge calibration.
        /// </summary>
        public static LayoutDisposition CreateTfmAEnd()
        {
            // TFM A-scan rotated by 90 (ID 0), beside a TFM end view with palette and width
            // proportion 2 (ID 1).
            var aScanNode = CreateTfmAScanNode(scanId: 0, rotationAngle: 90);
            var endScanNode = CreateTotalFocusingMethodEndScanNode(scanId: 1, showPalette: true, widthProportion: 2);
            var scanSplit = CreateSplitNode(OrientationType.Vertical);
            scanSplit.ScanChildNodes.Add(aScanNode);
            scanSplit.ScanChildNodes.Add(endScanNode);

            return new LayoutDisposition()
            {
                DebugName = nameof(CreateTfmAEnd),
                Split = scanSplit
            };
        }
        /// <summary>
        /// Creates the total focusing method (TopSide-End) layout.
        /// </summary>
        public static LayoutDisposition TotalFocusingMethodTopSideEnd
        {
            get
            {
                // Custom node with ID 0 in the top-left cell. It is 0.3 wide beside the 0.7-wide
                // top view.
                var tfmVolumeEmptyScanNode = CreateCustomScanNode(0, "TotalFocusingMethodTopSideEnd_EmptyNode"/*Back Wall Echo not yet supported*/);
                tfmVolumeEmptyScanNode.Width.LayoutProportion = 0.3;
                var tfmVolumeTopScanNode_1 = CreateTotalFocusingMethodTopScanNode(1, false);
                tfmVolumeTopScanNode_1.Width.LayoutProportion = 0.7;
                var tfmTopEndSplit_1 = CreateSplitNode(OrientationType.Vertical);
                // The top row gets a height of 0.3 and the bottom row 0.7. Within each row the
                // widths are 0.3 and 0.7, so the grid has a narrow left column and a short top
                // row.
                tfmTopEndSplit_1.Height.LayoutProportion = 0.3;
                tfmTopEndSplit_1.ScanChildNodes.Add(tfmVolumeEmptyScanNode);
                tfmTopEndSplit_1.ScanChildNodes.Add(tfmVolumeTopScanNode_1);
                var tfmVolumeSideScanNode_2 = CreateTotalFocusingMethodSideScanNode(2, false);
                tfmVolumeSideScanNode_2.Width.LayoutProportion = 0.3;
                // Only the end view shows its palette. The top and side views are created with
                // showPalette false.
                var tfmEndScanNode_3 = CreateTotalFocusingMethodEndScanNode(3, true);
                tfmEndScanNode_3.Width.LayoutProportion = 0.7;
                var tfmTopEndSplit_2 = CreateSplitNode(OrientationType.Vertical);
                tfmTopEndSplit_2.Height.LayoutProportion = 0.7;
                tfmTopEndSplit_2.ScanChildNodes.Add(tfmVolumeSideScanNode_2);
                tfmTopEndSplit_2.ScanChildNodes.Add(tfmEndScanNode_3);
                var tfmTopEndSplit = CreateSplitNode(OrientationType.Horizontal);
                tfmTopEndSplit.SplitterChildNodes.Add(tfmTopEndSplit_1);
                tfmTopEndSplit.SplitterChildNodes.Add(tfmTopEndSplit_2);

                return new LayoutDisposition()
                {
                    DebugName = nameof(TotalFocusingMethodTopSideEnd),
                    Split = tfmTopEndSplit,
                };
            }
        }

        /// <summary>
        /// Creates the A-Scan node.
        /// </summary>
        private static LayoutItemDispositionScan CreateAScanNode(int scanId, double rotationAngle = 0d, bool createCursors = true,
                                                                 bool showReferenceAmplitudeIndicators = false, bool showPositionIndicators = false, bool allowEnvelope = true, bool showTimeCorrectedGainCurve = false,bool showCurrentContext = true,
                                                                 bool projected = false, bool showPalette = false, bool showAxisZoom = true, bool showGateIndicators = true, bool showAmplitudeAxis = true,
                                                                 double amplitudeAxisRange = 100, bool showGainReferenceOverlay = true, bool useCurrentGroup = true, int groupId = 0)
        {
            // Starts from a scan node with proportions of 1 and no pixel limits. This factory then
            // sets only its AScanDescriptor.
            LayoutItemDispositionScan aScanNode = CreateScanNode();
            // The ultrasound axis is horizontal and the amplitude axis vertical. The amplitude
            // ruler follows showAmplitudeAxis, and its zoom needs both showAxisZoom and
            // showAmplitudeAxis, so hiding the axis also hides its zoom. When useCurrentGroup is
            // false, the group passed on is 0 whatever groupId holds, so callers such as
            // AddMultipleAscan write the real group afterwards.
            aScanNode.AScanDescriptor = new LayoutAScanDescriptor
            {
                ScanID = scanId,
                Name = "AScanNode",
                AllowEnvelope = allowEnvelope,
                ShowReferenceAmplitudeIndicators = showReferenceAmplitudeIndicators,
                ShowPositionIndicators = showPositionIndicators,
                ShowTimeCorrectedGainCurve = showTimeCorrectedGainCurve,
                ShowCurrentContext = showCurrentContext,
                GraphicConfig = new LayoutScanGraphicConfiguration
                {
                    RotationAngle = rotationAngle,
                    AxesConfiguration = new List<LayoutAxisConfiguration>
                    {
                        CreateAxisConfiguration(AxisType.Ultrasound, OrientationType.Horizontal, createCursors, showZoom: showAxisZoom, showRuler: true, showGateIndicators: showGateIndicators),
                        CreateAxisConfiguration(AxisType.Amplitude, OrientationType.Vertical, createCursors, showZoom: showAxisZoom && showAmplitudeAxis, showRuler: showAmplitudeAxis, showGateIndicators: showGateIndicators)
                    }
                },
                DataDescriptor = CreateDataDescriptor(useCurrentGroup ? groupId : 0, useCurrentGroup),
                Projected = projected,
                ShowPalette = showPalette,
                AmplitudeAxisRange = amplitudeAxisRange,
                ShowGainReferenceOverlay = showGainReferenceOverlay
            };

            return aScanNode;
        }

        /// <summary>
        /// Creates the C-Scan node.
        /// </summary>
        private static LayoutItemDispositionScan CreateCScanNode(int scanId, bool showPalette = true, PaletteType paletteType = PaletteType.Amplitude, int groupId = 0, bool useCurrentGroup = true, int dataSourceId = 0, bool showHorizontalAxis = true, double rotationAngle = 0, bool isVertical = false, double widthProportion = 1)
        {
            // widthProportion goes into the node's Width. This is the only factory that takes a
            // data source ID and an IsVertical flag.
            LayoutItemDispositionScan cScanNode = CreateScanNode(widthProportion);
            // The VolumetricScan, Scan and VolumetricIndex axes have cursors, and
            // showHorizontalAxis drives both their zoom and ruler, including on the vertical
            // VolumetricIndex axis. The VPA and refracted-angle axes never get cursors or zoom,
            // but always show rulers and gate indicators.
            cScanNode.CScanDescriptor = new LayoutCScanDescriptor
            {
                ScanID = scanId,
                Name = "CScanNode",
                ShowPalette = showPalette,
                PaletteType = paletteType,
                DataSourceId = dataSourceId,
                IsVertical = isVertical,
                GraphicConfig = new LayoutScanGraphicConfiguration
                {
                    AxesConfiguration = new List<LayoutAxisConfiguration>
                    {
                        CreateAxisConfiguration(AxisType.VolumetricScan, OrientationType.Horizontal, true, false, showHorizontalAxis, showHorizontalAxis, true),
                        CreateAxisConfiguration(AxisType.Scan, OrientationType.Horizontal, true, false, showHorizontalAxis, showHorizontalAxis, true),
                        CreateAxisConfiguration(AxisType.VolumetricIndex,  OrientationType.Vertical, true, false, showHorizontalAxis, showHorizontalAxis, true),
                        CreateAxisConfiguration(AxisType.VirtualProbeApperture,  OrientationType.Vertical, false, false, showZoom: false, showRuler: true, showGateIndicators: true),
                        CreateAxisConfiguration(AxisType.ContextRefractedAnglesAngle,  OrientationType.Vertical, false, false, false, true, true),
                    },
                    RotationAngle = rotationAngle
                },
                DataDescriptor = CreateDataDescriptor(groupId, useCurrentGroup)
            };

            return cScanNode;
        }

        /// <summary>
        /// Envelope for TFM data, with only two axes, neither with cursors or inversion. Its data
        /// descriptor is built with new LayoutScanDataDescriptor() rather than
        /// CreateDataDescriptor, so it gets none of the values that method sets.
        /// </summary>
        private static LayoutItemDispositionScan CreateTFMEnvelopeScanNode(int scanId, AxisType horizontalAxisType = AxisType.Index,
                                                                           AxisType verticalAxisType = AxisType.Amplitude, bool showReferenceAmplitudeIndicators = false,
                                                                           bool showPositionIndicators = false, bool showAxisZoom = false)
        {
            LayoutItemDispositionScan envelopeScanNode = CreateScanNode();
            envelopeScanNode.EnvelopeScanDescriptor = new LayoutEnvelopeScanDescriptor
            {
                ScanId = scanId,
                Name = "EnvelopeTFMScanNode",
                ShowReferenceAmplitudeIndicators = showReferenceAmplitudeIndicators,
                ShowPositionIndicators = showPositionIndicators,
                GraphicConfig = new LayoutScanGraphicConfiguration()
                {
                    AxesConfiguration = new List<LayoutAxisConfiguration>()
                    {
                        CreateAxisConfiguration(horizontalAxisType, OrientationType.Horizontal, false, false, showAxisZoom, showRuler: true, showGateIndicators: true),
                        CreateAxisConfiguration(verticalAxisType, OrientationType.Vertical, false, false, showAxisZoom, showRuler: true, showGateIndicators: true)
                    }

                },
                DataDescriptor = new LayoutScanDataDescriptor()
            };

            return envelopeScanNode;
        }
        /// <summary>
        /// Same as CreateTFMEnvelopeScanNode, but with a third axis: a horizontal VPA axis placed
        /// between the chosen horizontal and vertical axes.
        /// </summary>
        private static LayoutItemDispositionScan CreateEnvelopeScanNode(int scanId, AxisType horizontalAxisType = AxisType.ContextRefractedAnglesAngle,
                                                                        AxisType verticalAxisType = AxisType.Amplitude, bool showReferenceAmplitudeIndicators = false,
                                                                        bool showPositionIndicators = false, bool showAxisZoom = false)
        {
            LayoutItemDispositionScan envelopeScanNode = CreateScanNode();
            envelopeScanNode.EnvelopeScanDescriptor = new LayoutEnvelopeScanDescriptor()
            {
                ScanId = scanId,
                Name = "EnvelopeScanNode",
                ShowReferenceAmplitudeIndicators = showReferenceAmplitudeIndicators,
                ShowPositionIndicators = showPositionIndicators,
                GraphicConfig = new LayoutScanGraphicConfiguration()
                {
                    AxesConfiguration = new List<LayoutAxisConfiguration>()
                    {
                        CreateAxisConfiguration(horizontalAxisType, OrientationType.Horizontal, false, false, showAxisZoom, showRuler: true, showGateIndicators: true),
                        CreateAxisConfiguration(AxisType.VirtualProbeApperture, OrientationType.Horizontal, false, false, showAxisZoom, showRuler: true, showGateIndicators: true),
                        CreateAxisConfiguration(verticalAxisType, OrientationType.Vertical, false, false, showAxisZoom, showRuler: true, showGateIndicators: true)
                    }

                },
                DataDescriptor = new LayoutScanDataDescriptor()
            };

            return envelopeScanNode;
        }
        /// <summary>
        /// Creates the S-Scan node.
        /// </summary>
        private static LayoutItemDispositionScan CreateSScanNode(int scanId, double rotationAngle = 0, bool showUltrasoundAxisRuler = true, double widthProportion = 1, bool showPalette = false, int groupId = 0, bool useCurrentGroup = true,
                                                                 bool createCursors = true, bool showZoomOnUltrasoundAxis = true, bool showZoomOnIndexAxis = true, bool showZoomOnScanAxis = true, bool showGateIndicators = true,
                                                                 bool showVpaAxis = false)
        {
            // widthProportion applies to the node. The ultrasound axis is vertical and inverted,
            // while the index and scan axes are horizontal and not inverted.
            LayoutItemDispositionScan sScanNode = CreateScanNode(widthProportion);
            LayoutAxisConfiguration ultrasoundConfig = CreateAxisConfiguration(AxisType.Ultrasound, OrientationType.Vertical, createCursors, true, showZoomOnUltrasoundAxis, true, showGateIndicators);
            ultrasoundConfig.ShowRuler = showUltrasoundAxisRuler;   // 'showRuler' parameter was true by default. Set it here to not cause side effect on other usage.
            // PaletteType is always Amplitude here; only whether the palette is shown can be
            // configured.
            sScanNode.SScanDescriptor = new LayoutSScanDescriptor
            {
                ScanID = scanId,
                Name = "SScanNode",
                ShowPalette = showPalette,
                PaletteType = PaletteType.Amplitude,
                ShowVpaAxis = showVpaAxis,
                GraphicConfig = new LayoutScanGraphicConfiguration
                {
                    AxesConfiguration = new List<LayoutAxisConfiguration>
                    {
                        ultrasoundConfig,
                        CreateAxisConfiguration(AxisType.Index, OrientationType.Horizontal, createCursors, false, showZoomOnIndexAxis, true, showGateIndicators),
                        CreateAxisConfiguration(AxisType.Scan, OrientationType.Horizontal, createCursors, false, showZoomOnScanAxis, true, showGateIndicators)
                    },
                    RotationAngle = rotationAngle
                },
                DataDescriptor = CreateDataDescriptor(groupId, useCurrentGroup)
            };

            // The VPA axis is appended after the three standard axes and reuses the index axis's
            // zoom flag.
            if (showVpaAxis)
            {
                sScanNode.SScanDescriptor.GraphicConfig.AxesConfiguration.Add(CreateAxisConfiguration(AxisType.VirtualProbeApperture, OrientationType.Horizontal, createCursors, false, showZoomOnIndexAxis, true, showGateIndicators));
            }

            return sScanNode;
        }

        /// <summary>
        /// Creates the B-Scan node.
        /// </summary>
        private static LayoutItemDispositionScan CreateBScanNode(int scanId,
                                        bool showUltrasoundAxisRuler = true,
                                        bool invertUltrasoundRulerDirection = true,
                                        bool showZoomOnUltrasoundAxis = true,
                                        bool showScanIndexAxisRuler = true,
                                        double widthProportion = 1,
                                        bool showPalette = true,
                                        double rotationAngle = 0)
        {
            // The group settings are always group 0 with the current group. The AddMultiple
            // helpers overwrite GroupId, UseCurrentGroup and IsMultiGroup when a B-scan is tied to
            // one group.
            LayoutItemDispositionScan bScanNode = CreateScanNode(widthProportion);
            // The two ultrasound axes are vertical and share the invert flag, and
            // showUltrasoundAxisRuler sets both their ruler and their gate indicators. The three
            // scan and index axes are horizontal and take showScanIndexAxisRuler for both zoom and
            // ruler.
            bScanNode.BScanDescriptor = new LayoutBScanDescriptor
            {
                ScanID = scanId,
                Name = "BScanNode",
                ShowPalette = showPalette,
                PaletteType = PaletteType.Amplitude,
                GraphicConfig = new LayoutScanGraphicConfiguration
                {
                    AxesConfiguration = new List<LayoutAxisConfiguration>
                    {
                        CreateAxisConfiguration(AxisType.Ultrasound, OrientationType.Vertical, true, invertUltrasoundRulerDirection, showZoomOnUltrasoundAxis, showUltrasoundAxisRuler, showUltrasoundAxisRuler),
                        CreateAxisConfiguration(AxisType.UncorrectedUltrasound, OrientationType.Vertical, true, invertUltrasoundRulerDirection, showZoomOnUltrasoundAxis, showUltrasoundAxisRuler, showUltrasoundAxisRuler),
                        CreateAxisConfiguration(AxisType.VolumetricScan, OrientationType.Horizontal, true, false, showScanIndexAxisRuler, showScanIndexAxisRuler, true),
                        CreateAxisConfiguration(AxisType.Scan, OrientationType.Horizontal, true, false, showScanIndexAxisRuler, showScanIndexAxisRuler, true),
                        CreateAxisConfiguration(AxisType.VolumetricIndex,  OrientationType.Horizontal, true, false, showScanIndexAxisRuler, showScanIndexAxisRuler, true)
                    },
                    RotationAngle = rotationAngle
                },
                DataDescriptor = CreateDataDescriptor(0, true)
            };

            return bScanNode;
        }

        /// <summary>
        /// Creates the ScanPlan node.
        /// </summary>
        private static LayoutItemDispositionScan CreateScanPlanNode(int scanId, bool displayProbesAndWedges,
            bool displayTimeOfFlightDiffractionVisualization, bool displayFormationsVisualizations)
        {
            // This descriptor uses a GraphicConfiguration property where the other descriptors use
            // GraphicConfig. None of its axes create cursors, and the depth axis is vertical and
            // inverted.
            LayoutItemDispositionScan scanPlanNode = CreateScanNode();
            scanPlanNode.ScanPlanDescriptor = new LayoutScanPlanDescriptor()
            {
                ScanID = scanId,
                Name = "ScanPlanNode",
                GraphicConfiguration = new LayoutScanGraphicConfiguration
                {
                    AxesConfiguration = new List<LayoutAxisConfiguration>
                    {
                        CreateAxisConfiguration(AxisType.ScanPlanVolumetricDepth, OrientationType.Vertical, createCursors: false, invertDirection: true, showZoom: true, showRuler: true, showGateIndicators: true),
                        CreateAxisConfiguration(AxisType.Scan, OrientationType.Horizontal, createCursors: false, invertDirection: false, showZoom: true, showRuler: true, showGateIndicators: true),
                        CreateAxisConfiguration(AxisType.Index, OrientationType.Horizontal, createCursors: false, invertDirection: false, showZoom: true, showRuler: true, showGateIndicators: true)
                    },
                },
                DisplayProbesAndWedges = displayProbesAndWedges,
                DisplayTimeOfFlightDiffractionVisualization = displayTimeOfFlightDiffractionVisualization,
                DisplayFormationsVisualizations = displayFormationsVisualizations
            };

            return scanPlanNode;
        }

        /// <summary>
        /// Creates the tfm A-Scan node.
        /// </summary>
        private static LayoutItemDispositionScan CreateTfmAScanNode(int scanId, double rotationAngle = 0,
            int groupId = 0, bool useCurrentGroup = true, bool showReferenceAmplitudeIndicators = false)
        {
            // Has no envelope, palette or position flags, only reference amplitude indicators.
            // Depth runs horizontally and amplitude vertically, both with cursors, rulers and
            // zoom.
            LayoutItemDispositionScan aScanNode = CreateScanNode();
            aScanNode.TFMAscanDescriptor = new LayoutTFMAscanDescriptor
            {
                ScanID = scanId,
                Name = "TFMAScaNNode",
                GraphicConfig = new LayoutScanGraphicConfiguration
                {
                    AxesConfiguration = new List<LayoutAxisConfiguration>
                    {
                        CreateAxisConfiguration(AxisType.VolumetricDepth, OrientationType.Horizontal, createCursors: true, showRuler: true, showZoom: true, showGateIndicators: true),
                        CreateAxisConfiguration(AxisType.Amplitude, OrientationType.Vertical, createCursors: true, showRuler: true, showZoom: true, showGateIndicators: true)
                    },
                    RotationAngle = rotationAngle
                },
                DataDescriptor = CreateDataDescriptor(groupId, useCurrentGroup),
                ShowReferenceAmplitudeIndicators = showReferenceAmplitudeIndicators
            };

            return aScanNode;
        }

        /// <summary>
        /// Creates the tfm end scan node.
        /// </summary>
        private static LayoutItemDispositionScan CreateTotalFocusingMethodEndScanNode(int scanId, bool showPalette,
            double rotationAngle = 0, int groupId = 0, bool useCurrentGroup = true, double widthProportion = 1)
        {
            // The palette type is always TFMAmplitude. The scan axis is vertical and inverted, and
            // the index axis is horizontal, both with cursors.
            LayoutItemDispositionScan tfmEndScanNode = CreateScanNode(widthProportion);
            tfmEndScanNode.TotalFocusingMethodEndScanDescriptor = new LayoutTotalFocusingMethodEndScanDescriptor
            {
                ScanID = scanId,
                Name = "TFMEndScanNode",
                ShowPalette = showPalette,
                PaletteType = PaletteType.TFMAmplitude,
                GraphicConfig = new LayoutScanGraphicConfiguration
                {
                    AxesConfiguration = new List<LayoutAxisConfiguration>
                    {
                        CreateAxisConfiguration(AxisType.Index, OrientationType.Horizontal, createCursors: true, showRuler: true, showZoom: true, showGateIndicators: true),
                        CreateAxisConfiguration(AxisType.Scan, OrientationType.Vertical, createCursors: true, invertDirection: true, showRuler: true, showZoom: true, showGateIndicators: true)
                    },
                    RotationAngle = rotationAngle
                },
                DataDescriptor = CreateDataDescriptor(groupId, useCurrentGroup)
            };

            return tfmEndScanNode;
        }

        /// <summary>
        /// Creates the tfm top scan node.
        /// </summary>
        private static LayoutItemDispositionScan CreateTotalFocusingMethodTopScanNode(int scanId, bool showPalette,
            int groupId = 0, bool useCurrentGroup = true, bool showScanAxis = true)
        {
            LayoutItemDispositionScan tfmTopScanNode = CreateScanNode();
            // The scan axis is built with ruler and zoom on, then both are switched to
            // showScanAxis, so AddMultipleTfmTop can hide them on every view except the last.
            LayoutAxisConfiguration axisConfiguration = CreateAxisConfiguration(AxisType.Scan, OrientationType.Horizontal, createCursors: true, showRuler: true, showZoom: true, showGateIndicators: true);
            axisConfiguration.ShowRuler = showScanAxis; //not default value
            axisConfiguration.Zoom.Show = showScanAxis;

            // Top projection: the scan axis is horizontal, while the volumetric index and index
            // axes are both vertical and inverted. Rotation is fixed at 0.
            tfmTopScanNode.TotalFocusingMethodScrollingScanDescriptor = new LayoutTotalFocusingMethodScrollingScanDescriptor
            {
                ScanID = scanId,
                Name = "TFMTopScanNode",
                ProjectionType = TotalFocusingMethodProjectionType.Top,
                ShowPalette = showPalette,
                PaletteType = PaletteType.TFMAmplitude,
                GraphicConfig = new LayoutScanGraphicConfiguration
                {
                    AxesConfiguration = new List<LayoutAxisConfiguration>
                    {
                        axisConfiguration,
                        CreateAxisConfiguration(AxisType.VolumetricIndex, OrientationType.Vertical, createCursors: true, invertDirection: true, showRuler: true, showZoom: true, showGateIndicators: true),
                        CreateAxisConfiguration(AxisType.Index, OrientationType.Vertical, createCursors: true, invertDirection: true, showRuler: true, showZoom: true, showGateIndicators: true),
                    },
                    RotationAngle = 0
                },
                DataDescriptor = CreateDataDescriptor(groupId, useCurrentGroup)
            };

            return tfmTopScanNode;
        }

        /// <summary>
        /// Creates the tfm side scan node.
        /// </summary>
        private static LayoutItemDispositionScan CreateTotalFocusingMethodSideScanNode(int scanId, bool showPalette,
            int groupId = 0, bool useCurrentGroup = true, bool showScanAxis = true)
        {
            LayoutItemDispositionScan tfmSideScanNode = CreateScanNode();

            // Same scan-axis toggle as the top view. The side view's second axis is volumetric
            // depth, vertical and inverted.
            LayoutAxisConfiguration axisConfiguration = CreateAxisConfiguration(AxisType.Scan, OrientationType.Horizontal, createCursors: true, showRuler: true, showZoom: true, showGateIndicators: true);
            axisConfiguration.ShowRuler = showScanAxis; //not default value
            axisConfiguration.Zoom.Show = showScanAxis;

            tfmSideScanNode.TotalFocusingMethodScrollingScanDescriptor = new LayoutTotalFocusingMethodScrollingScanDescriptor
            {
                ScanID = scanId,
                Name = "TFMSideScanNode",
                ProjectionType = TotalFocusingMethodProjectionType.Side,
                ShowPalette = showPalette,
                PaletteType = PaletteType.TFMAmplitude,
                GraphicConfig = new LayoutScanGraphicConfiguration
                {
                    AxesConfiguration = new List<LayoutAxisConfiguration>
                    {
                        axisConfiguration,
                        CreateAxisConfiguration(AxisType.VolumetricDepth, OrientationType.Vertical, createCursors: true, invertDirection: true, showRuler: true, showZoom: true, showGateIndicators: true)
                    },
                    RotationAngle = 0
                },
                DataDescriptor = CreateDataDescriptor(groupId, useCurrentGroup),
            };

            return tfmSideScanNode;
        }

        /// <summary>
        /// Creates the readings node.
        /// </summary>
        /// <param name="nbReadings">
        /// Number of readings. If not set or is set to zero, then the space for the readings is left as undefined.
        /// To have more reading in vertical space some extra space is needed.
        /// </param>
        /// <param name="useSmallReadingSize">Use small reading size. (Fit a little bit more readings in the same vertical space).</param>
        private static LayoutItemDispositionScan CreateReadingsNode(int nbReadings = 0, bool useSmallReadingSize = false)
        {
            // The width is pinned to 140 pixels by equal minimum and maximum. The height keeps
            // proportion 1 unless a reading count sets a minimum. ScanType.Readings makes
            // CreateCustomScanNode set ShowReadings.
            var readingsNode = CreateCustomScanNode(DefaultReadingsNodeId /* Not important, arbitrarily selected to an constant value*/, "ReadingsNode", ScanType.Readings, minWidth: 140, maxWidth: 140, heightProportion: 1);
            if (nbReadings > 0)
            {
                // Each reading reserves 55 pixels in small size or 90 otherwise, so 4 small
                // readings need 220 pixels and 5 normal ones 450. Zero or negative counts leave
                // the minimum at 0.
                readingsNode.Height.MinimumPixels = nbReadings * (useSmallReadingSize ? 55 : 90);
            }
            return readingsNode;
        }

        /// <summary>
        /// Creates a node that display the indication table.
        /// </summary>
        private static LayoutItemDispositionScan CreateIndicationTableNode()
        {
            // The height is fixed at 120 pixels by equal minimum and maximum, and the width keeps
            // proportion 1 with no limits. ShowReadings stays false because the default
            // ScanType.Custom is used.
            var indicationTableNode = CreateCustomScanNode(DefaultIndicationTableNodeId /* Not important, arbitrarily selected to an constant value*/, "IndicationTableNode", heightProportion: 1, minHeight: 120, maxHeight: 120);
            return indicationTableNode;
        }

        /// <summary>
        /// Creates a node to be considered as a spacer.
        /// </summary>
        /// <param name="nodeId">Node id.</param>
        /// <param name="vertical">Flag value indicating if spacer is vertical (<c>true</c>) or horizontal (<c>false</c>).</param>
        /// <param name="size">Spacer size.</param>
        private static LayoutItemDispositionScan CreateSpacerNode(int nodeId, bool vertical, int size)
        {
            // true maps to Vertical and false to Horizontal. The helpers pass false for horizontal
            // stacks and isVertical for rotated ones.
            OrientationType orientation = vertical ? OrientationType.Vertical : OrientationType.Horizontal;
            return CreateSpacerNode(nodeId, orientation, size);
        }

        /// <summary>
        /// Creates a node to be considered as a spacer.
        /// </summary>
        /// <param name="nodeId">Node id.</param>
        /// <param name="orientation">Spacer orientation.</param>
        /// <param name="size">Spacer size.</param>
        private static LayoutItemDispositionScan CreateSpacerNode(int nodeId, OrientationType orientation, int size)
        {
            // The name encodes the ID, orientation and size; for example, nodeId 1100, Vertical
            // and size 3 give "SpacerNode1100_Vertical_3px". It also becomes the custom node's
            // Name.
            var scanExplain = $"SpacerNode{nodeId}_{orientation}_{size}px";
            var spacerNode = CreateCustomScanNode(nodeId, scanExplain);
            // Only the dimension along the split is pinned, by equal minimum and maximum pixels.
            // The other dimension keeps proportion 1 with no limits.
            switch (orientation)
            {
                case OrientationType.Vertical:     // width is dimension size
                    spacerNode.Width.MinimumPixels = size;
                    spacerNode.Width.MaximumPixels = size;
                    break;
                case OrientationType.Horizontal:   // height is dimension size
                    spacerNode.Height.MinimumPixels = size;
                    spacerNode.Height.MaximumPixels = size;
                    break;
                default:
                    // Any OrientationType value other than Vertical or Horizontal throws
                    // NotSupportedException.
                    throw new NotSupportedException($"Invalid or unsupported orientation '{orientation}'.");
            }

            return spacerNode;
        }

        /// <summary>
        /// Creates the split node.
        /// </summary>
        private static LayoutItemDispositionSplit CreateSplitNode(OrientationType orientation)
        {
            // Both child lists start empty rather than null, so callers can call Add immediately.
            // Width and height proportions start at 1, with no pixel limits set.
            return new LayoutItemDispositionSplit
            {
                Orientation = orientation,
                Width = new LayoutItemDimension
                {
                    LayoutProportion = 1
                },
                Height = new LayoutItemDimension
                {
                    LayoutProportion = 1
                },
                SplitterChildNodes = new List<LayoutItemDispositionSplit>(),
                ScanChildNodes = new List<LayoutItemDispositionScan>()
            };
        }

        /// <summary>
        /// Creates a splitter node that includes the two specified nodes.
        /// </summary>
        /// <param name="orientation">Orientation.</param>
        /// <param name="split1">Node 1.</param>
        /// <param name="split2">Node 2.</param>
        private static LayoutItemDispositionSplit CreateSplitNode(OrientationType orientation, LayoutItemDispositionSplit split1, LayoutItemDispositionSplit split2)
        {
            // Children are added in argument order, split1 first.
            var node = CreateSplitNode(orientation);
            node.SplitterChildNodes.Add(split1);
            node.SplitterChildNodes.Add(split2);

            return node;
        }

        /// <summary>
        /// Creates the node.
        /// </summary>
        /// <param name="widthProportion">Width proportion.</param>
        /// <param name="minWidth">Width minimum value (in pixels).</param>
        /// <param name="maxWidth">Width maximum value (in pixels).</param>
        /// <param name="heightProportion">Height proportion.</param>
        /// <param name="minHeight">Height minimum value (in pixels).</param>
        /// <param name="maxHeight">Height maximum value (in pixels).</param>
        private static LayoutItemDispositionScan CreateScanNode(double widthProportion = 1, int minWidth = 0, int maxWidth = 0, double heightProportion = 1, int minHeight = 0, int maxHeight = 0)
        {
            // Minimum and maximum pixels default to 0 and proportions to 1 for every node built
            // here; the callers change them afterwards as needed.
            return new LayoutItemDispositionScan
            {
                Width = new LayoutItemDimension
                {
                    LayoutProportion = widthProportion,
                    MinimumPixels = minWidth,
                    MaximumPixels = maxWidth
                },
                Height = new LayoutItemDimension
                {
                    LayoutProportion = heightProportion,
                    MinimumPixels = minHeight,
                    MaximumPixels = maxHeight
                }
            };
        }

        /// <summary>
        /// Creates a custom scan node.
        /// </summary>
        /// <param name="scanId">Scan identifier.</param>
        /// <param name="scanName">Scan name.</param>
        /// <param name="scanType">Scan type.</param>
        /// <param name="widthProportion">Width proportion.</param>
        /// <param name="minWidth">Width minimum value (in pixels).</param>
        /// <param name="maxWidth">Width maximum value (in pixels).</param>
        /// <param name="heightProportion">Height proportion.</param>
        /// <param name="minHeight">Height minimum value (in pixels).</param>
        /// <param name="maxHeight">Height maximum value (in pixels).</param>
        private static LayoutItemDispositionScan CreateCustomScanNode(int scanId, string scanName, ScanType scanType = ScanType.Custom, double widthProportion = 1, int minWidth = 0, int maxWidth = 0, double heightProportion = 1, int minHeight = 0, int maxHeight = 0)
        {
            LayoutItemDispositionScan scanNode = CreateScanNode(widthProportion, minWidth, maxWidth, heightProportion, minHeight, maxHeight);
            scanNode.CustomScanDescriptor = new LayoutCustomScanDescriptor
            {
                ShowReadings = scanType == ScanType.Readings,
                ScanID = scanId,
                Name = scanName
            };
            return scanNode;
        }

        /// <summary>
        /// Creates the data descriptor.
        /// </summary>
        private static LayoutScanDataDescriptor CreateDataDescriptor(int groupId, bool useCurrentGroup)
        {
            // Patch, context and gate IDs are set to Int32.MaxValue, the data type is amplitude,
            // and IsMultiGroup starts as false. Builders that need a multi-group view must set
            // IsMultiGroup themselves.
            return new LayoutScanDataDescriptor
            {
                PatchId = Int32.MaxValue,
                GroupId = groupId,
                ContextId = Int32.MaxValue,
                GateId = Int32.MaxValue,
                DataType = Setup.Layout.Scan.Descriptors.DataType.Amplitude,
                UseCurrentGroup = useCurrentGroup,
                IsMultiGroup = false
            };
        }

        /// <summary>
        /// Creates the axis configuration.
        /// </summary>
        /// <param name="axisType">Axis type.</param>
        /// <param name="orientation">Axis orientation.</param>
        /// <param name="createCursors">if set to <c>true</c> then axis cursors are created.</param>
        /// <param name="invertDirection">if set to <c>true</c> then the axis direction is inverted.</param>
        /// <param name="showGateIndicators">Flag value indicating if gate indicators are shown on axis or not.</param>
        private static LayoutAxisConfiguration CreateAxisConfiguration(AxisType axisType, OrientationType orientation, bool createCursors = true, bool invertDirection = false, bool showZoom = true, bool showRuler = true, bool showGateIndicators = true)
        {
            // Each axis gets its own new list, so cursors are never shared between axes. The list
            // stays empty when createCursors is false.
            var cursors = new List<LayoutItemCursor>();
            if (createCursors)
            {
                // The Measure cursor is added first and the Reference cursor second, and both are
                // visible.
                cursors.Add(new LayoutItemCursor
                {
                    Type = CursorType.Measure,
                    Show = true,
                });
                cursors.Add(new LayoutItemCursor
                {
                    Type = CursorType.Reference,
                    Show = true,
                });
            }

            // Zoom is always enabled, with ratio 100 and start 0; only whether it is shown varies.
            return new LayoutAxisConfiguration
            {
                Type = axisType,
                AxisOrientation = orientation,
                ShowRuler = showRuler,
                ShowGateIndicators = showGateIndicators,
                Invert = invertDirection,
                Zoom = new LayoutItemZoom
                {
                    Enable = true,
                    Ratio = 100,
                    Show = showZoom, // this value defines if the values can be modified or not.
                    Start = 0
                },
                Cursors = cursors
            };
        }

        /// <summary>
        /// Creates the layout with four scans.
        /// </summary>
        /// <param name="layoutName">Layout name.</param>
        /// <param name="topLeftScan">Top left scan.</param>
        /// <param name="topRightScan">Top right scan.</param>
        /// <param name="bottomLeftScan">Bottom left scan.</param>
        /// <param name="bottomRightScan">Bottom right scan.</param>
        private static LayoutDisposition CreateLayoutWithFourScans(string layoutName, LayoutItemDispositionScan topLeftScan, LayoutItemDispositionScan topRightScan, 
                                       LayoutItemDispositionScan bottomLeftScan, LayoutItemDispositionScan  bottomRightScan)
        {
            // Vertical splitter
            var topSplitter = CreateSplitNode(OrientationType.Vertical);
            // The top row holds the first two arguments side by side.
            topSplitter.ScanChildNodes.Add(topLeftScan);
            topSplitter.ScanChildNodes.Add(topRightScan);

            var bottomSplitter = CreateSplitNode(OrientationType.Vertical);
            bottomSplitter.ScanChildNodes.Add(bottomLeftScan);
            bottomSplitter.ScanChildNodes.Add(bottomRightScan);

            // Horizontal splitter
            var mainSplitter = CreateSplitNode(OrientationType.Horizontal);
            // The top row is stacked above the bottom row, with equal default proportions.
            mainSplitter.SplitterChildNodes.Add(topSplitter);
            mainSplitter.SplitterChildNodes.Add(bottomSplitter);

            return new LayoutDisposition
            {
                DebugName = layoutName,
                Split = mainSplitter
            };
        }

        /// <summary>
        /// Creates the disposition with vertical split.
        /// </summary>
        /// <param name="debugName">The debug name.</param>
        /// <param name="showBottomPart">Flag value indicating if the bottom part is shown or not.</param>
        /// <param name="topPart">Top part.</param>
        /// <param name="bottomPart">Bottom part.</param>
        private static LayoutDisposition CreateDispositionWithVerticalSplit(string debugName, bool showBottomPart, Func<LayoutItemDispositionScan> topPart, Func<LayoutItemDispositionScan> bottomPart)
        {
            // Exactly one of splitNode and scanNode ends up non-null, so the disposition has
            // either a Split root or a Scan root, never both.
            LayoutItemDispositionSplit splitNode = null;
            LayoutItemDispositionScan scanNode = null;

            // topPart is always called, while bottomPart is called only when the bottom part is
            // shown.
            LayoutItemDispositionScan aScanNode = topPart();
            if (showBottomPart)
            {
                LayoutItemDispositionScan indicationTableNode = bottomPart();
                // The split is Horizontal, so the top part is stacked above the bottom part.
                splitNode = CreateSplitNode(OrientationType.Horizontal);
                splitNode.ScanChildNodes.Add(aScanNode);
                splitNode.ScanChildNodes.Add(indicationTableNode);
            }
            else
            {
                scanNode = aScanNode;
            }

            return new LayoutDisposition
            {
                DebugName = debugName,
                Split = splitNode,
                Scan = scanNode
            };
        }

        /// <summary>
        /// Add multiple S-scan nodes
        /// </summary>
        /// <param name="groupIds">List of groupIds</param>
        /// <param name="rootNode">Node we want to add the S-scans to</param>
        /// <param name="scanWidthProportion">Width proportion of scan</param>
        /// <param name="scanId">scan id to start numbering on</param>
        /// <remarks>must increment the scanId to set id at the right number</remarks>
        private static void AddMultipleSscan(IEnumerable<uint> groupIds, LayoutItemDispositionSplit rootNode, double scanWidthProportion, ref int scanId)
        {
            // One S-scan per group, in enumeration order. There are no spacers, so each S-scan
            // takes exactly one ID from the counter, and an empty sequence adds nothing and leaves
            // scanId unchanged.
            foreach(uint groupId in groupIds)
            {
                // The arguments are rotation 0, ultrasound ruler on, the given width proportion,
                // palette off, the group ID and useCurrentGroup false. GroupId and UseCurrentGroup
                // are written again below, and IsMultiGroup is switched on.
                LayoutItemDispositionScan sScanNode = CreateSScanNode(scanId++, 0, showUltrasoundAxisRuler: true, scanWidthProportion, false, (int)groupId, false);
                sScanNode.SScanDescriptor.DataDescriptor.GroupId = (int)groupId;
                sScanNode.SScanDescriptor.DataDescriptor.UseCurrentGroup = false;
                sScanNode.SScanDescriptor.DataDescriptor.IsMultiGroup = true;
                rootNode.ScanChildNodes.Add(sScanNode);
            }
        }

        /// <summary>
        /// Add multiple A-scan nodes
        /// </summary>
        /// <param name="groupIds">List of groupIds</param>
        /// <param name="rootNode">Node we want to add the A-scans to</param>
        /// <param name="scanId">scan Id to start numbering on</param>
        private static void AddMultipleAscan(IReadOnlyCollection<uint> groupIds, LayoutItemDispositionSplit rootNode, ref int scanId)
        {
            // scanCount is 1-based because it is incremented first, so the node where it equals
            // scanTotal belongs to the last group.
            int scanCount = 0;
            int scanTotal = groupIds.Count;

            foreach (uint groupId in groupIds)
            {
                scanCount++;

                // Only the last A-scan shows its amplitude axis ruler and zoom, and only it is
                // marked IsMultiLastNode.
                bool showPosition = scanCount == scanTotal;
                // The positional 90 is the rotation. With useCurrentGroup false, CreateAScanNode
                // starts from group 0, and the real group is written a few lines below.
                LayoutItemDispositionScan aScanNode = CreateAScanNode(scanId++, 90, showReferenceAmplitudeIndicators: true, showTimeCorrectedGainCurve: true, showAmplitudeAxis: showPosition,
                                                                      useCurrentGroup: false);

                // Height is preset and doesn't need to be changed.

                // Last node must set the property['IsMultiLastNode'].
                aScanNode.Height.IsMultiLastNode = showPosition;

                aScanNode.AScanDescriptor.DataDescriptor.GroupId = (int)groupId;
                aScanNode.AScanDescriptor.DataDescriptor.UseCurrentGroup = false;
                aScanNode.AScanDescriptor.DataDescriptor.IsMultiGroup = true;

                rootNode.ScanChildNodes.Add(aScanNode);

                //Add spacer in between
                if (scanCount < groupIds.Count)
                {
                    // A horizontal 2-pixel spacer between consecutive A-scans takes the next ID
                    // from the counter. For 3 groups starting at 3, the IDs run A 3, spacer 4, A
                    // 5, spacer 6, A 7.
                    LayoutItemDispositionScan spacerNode = CreateSpacerNode(scanId++, false, 2);
                    rootNode.ScanChildNodes.Add(spacerNode);
                }
            }
        }

        /// <summary>
        /// Add multiple B-scan nodes
        /// </summary>
        /// <param name="groupIds">List of groupIds</param>
        /// <param name="rootNode">Node we want to add the B-scans to</param>
        /// <param name="scanWidthProportion">Width proportion of scan</param>
        /// <param name="scanId">scan Id to start numbering on</param>
        /// <param name="isVertical">Rotate B-SCAN vertically (True) or horizontally (False)</param>
        private static void AddMultipleBscans(IReadOnlyCollection<uint> groupIds, LayoutItemDispositionSplit rootNode, double scanWidthProportion,
                                              ref int scanId, bool isVertical, bool showScanAxis, bool invertUltrasoundRulerDirection, bool showPalette, bool showUltrasoundAxis)
        {
            int scanCount = 0;
            // For vertical (rotated) B-scans scanTotal is 1, so the first B-scan is the one that
            // can show the scan axis; for horizontal stacks it is the last.
            int scanTotal = isVertical? 1 : groupIds.Count;
            // Vertical B-scans are rotated by 270, while horizontal ones stay at 0.
            var rotationAngle = isVertical ? 270 : 0;

            foreach (uint groupId in groupIds)
            {
                scanCount++;

                bool showScanAxisOfGroup = showScanAxis && scanCount == scanTotal;
                // In the positional arguments, showUltrasoundAxis drives both the ultrasound ruler
                // and the ultrasound zoom, and showScanAxisOfGroup sets the scan/index ruler and
                // zoom. widthProportion 1 is then overwritten below on whichever dimension is
                // chosen.
                LayoutItemDispositionScan bScanNode = CreateBScanNode(scanId++, showUltrasoundAxis, invertUltrasoundRulerDirection, showUltrasoundAxis, showScanAxisOfGroup, widthProportion: 1, showPalette: showPalette, rotationAngle: rotationAngle);
                // The proportion goes on the dimension along the split: Width for vertical
                // B-scans, Height for horizontal ones. The other dimension keeps 1.
                var dimension = isVertical ? bScanNode.Width : bScanNode.Height;
                dimension.LayoutProportion = scanWidthProportion;

                // Last node must set the property['IsMultiLastNode'].
                if (showScanAxisOfGroup)
                {
                    dimension.IsMultiLastNode = true;
                }

                bScanNode.BScanDescriptor.DataDescriptor.GroupId = (int)groupId;
                bScanNode.BScanDescriptor.DataDescriptor.UseCurrentGroup = false;
                bScanNode.BScanDescriptor.DataDescriptor.IsMultiGroup = true;

                rootNode.ScanChildNodes.Add(bScanNode);

                //Add spacer in between
                if (scanCount < groupIds.Count)
                {
                    // The spacer's orientation follows isVertical, and it takes the next ID. For a
                    // horizontal stack of 2 groups starting at 0, that gives B-scan 0, spacer 1,
                    // B-scan 2.
                    LayoutItemDispositionScan spacerNode = CreateSpacerNode(scanId++, isVertical, 2);
                    rootNode.ScanChildNodes.Add(spacerNode);
                }
            }
        }

        /// <summary>
        /// Add multiple B-scan & CScan nodes
        /// </summary>
        /// <param name="groupInfos">List of groupIds</param>
        /// <param name="rootNode">Node we want to add the B-scans to</param>
        /// <param name="scanWidthProportion">Width proportion of scan</param>
        /// <param name="scanId">scan Id to start numbering on</param>
        /// <param name="isVertical">Rotate B-SCAN vertically (True) or horizontally (False)</param>
        private static void AddMultipleCouplingAndBScans(IReadOnlyCollection<(uint groupId, bool isCscan)> groupInfos, LayoutItemDispositionSplit rootNode, double scanWidthProportion,
                                                          ref int scanId, bool isVertical, bool showScanAxis, bool invertUltrasoundRulerDirection, bool showPalette, bool showUltrasoundAxis)
        {
            int scanCount = 0;
            // Same rule as in AddMultipleBscans: when vertical only the first entry can show the
            // scan axis, and when horizontal only the last.
            int scanTotal = isVertical? 1 : groupInfos.Count;
            var rotationAngle = isVertical ? 270 : 0;

            foreach ((uint groupId, bool isCscan) in groupInfos)
            {
                scanCount++;

                bool showScanAxisOfGroup = showScanAxis && scanCount == scanTotal;

                LayoutItemDispositionScan scanNode;
                if (isCscan)
                {
                    // C-scan entries get palette off, data source 0, and the scan-axis flag as
                    // showHorizontalAxis, with the same rotation and IsVertical as the B-scans.
                    scanNode = CreateCScanNode(scanId++, false, PaletteType.Amplitude, (int)groupId, false, 0, showScanAxisOfGroup, rotationAngle, isVertical);
                    scanNode.CScanDescriptor.DataDescriptor.GroupId = (int)groupId;
                    scanNode.CScanDescriptor.DataDescriptor.UseCurrentGroup = false;
                    scanNode.CScanDescriptor.DataDescriptor.IsMultiGroup = true;
                }
                else
                {
                    scanNode = CreateBScanNode(scanId++, showUltrasoundAxis, invertUltrasoundRulerDirection, showUltrasoundAxis, showScanAxisOfGroup, widthProportion: 1,
                                               showPalette: showPalette, rotationAngle: rotationAngle);
                    scanNode.BScanDescriptor.DataDescriptor.GroupId = (int)groupId;
                    scanNode.BScanDescriptor.DataDescriptor.UseCurrentGroup = false;
                    scanNode.BScanDescriptor.DataDescriptor.IsMultiGroup = true;
                }

                var dimension = isVertical ? scanNode.Width : scanNode.Height;
                dimension.LayoutProportion = scanWidthProportion;
                // Only C-scan entries are capped, at CouplingCheckCScanMaximumPixels along the
                // split direction. B-scans get no pixel maximum.
                if (isCscan)
                {
                    dimension.MaximumPixels = CouplingCheckCScanMaximumPixels;
                }

                // Last node must set the property['IsMultiLastNode'].
                if (showScanAxisOfGroup)
                {
                    dimension.IsMultiLastNode = true;
                }

                rootNode.ScanChildNodes.Add(scanNode);

                //Add spacer in between
                if (scanCount < groupInfos.Count)
                {
                    // Same spacer rule as in AddMultipleBscans: one between consecutive entries,
                    // each taking an ID from the counter.
                    LayoutItemDispositionScan spacerNode = CreateSpacerNode(scanId++, isVertical, 2);
                    rootNode.ScanChildNodes.Add(spacerNode);
                }
            }
        }

        /// <summary>
        /// Add multiple C-scan nodes
        /// </summary>
        /// <param name="groupInfos">List of groupIds</param>
        /// <param name="rootNode">Node we want to add the C-scans to</param>
        /// <param name="scanProportion">Width or Height proportion of scan (depends of orientation)</param>
        /// <param name="scanId">scan Id to start numbering on</param>
        /// <param name="isVertical">Rotate C-SCAN vertically (True) or horizontally (False)</param>
        private static void AddMultipleCscan(IReadOnlyCollection<(uint groupId, bool isCscan)> groupInfos, LayoutItemDispositionSplit rootNode, double scanProportion,
                                             ref int scanId, bool isVertical, bool showScanAxis)
        {
            int scanCount = 0;
            // When vertical, scanTotal is 1, so only the first C-scan can show the scan axis; when
            // horizontal, only the last.
            int scanTotal = isVertical? 1 : groupInfos.Count;
            var rotationAngle = isVertical ? 270 : 0;

            foreach ((uint groupId, bool isCscan) in groupInfos)
            {
                scanCount++;
                bool showScanAxisOfGroup = showScanAxis && scanCount == scanTotal;

                // The positional arguments are palette off, amplitude palette type, the group,
                // useCurrentGroup false, data source 0, the scan-axis flag, rotation and
                // IsVertical.
                var scanNode = CreateCScanNode(scanId++, false, PaletteType.Amplitude, (int)groupId, false, 0, showScanAxisOfGroup, rotationAngle, isVertical);
                var dimension = isVertical ? scanNode.Width : scanNode.Height;
                dimension.LayoutProportion = scanProportion;
                // Here isCscan only caps the size, at 30 pixels; every entry becomes a C-scan
                // either way.
                if (isCscan)
                {
                    dimension.MaximumPixels = CouplingCheckCScanMaximumPixels;
                }

                // Last node must set the property['IsMultiLastNode'].
                if (showScanAxisOfGroup)
                {
                    dimension.IsMultiLastNode = true;
                }

                scanNode.CScanDescriptor.DataDescriptor.GroupId = (int) groupId;
                scanNode.CScanDescriptor.DataDescriptor.UseCurrentGroup = false;
                scanNode.CScanDescriptor.DataDescriptor.IsMultiGroup = true;
                rootNode.ScanChildNodes.Add(scanNode);

                //Add spacer in between
                if (!showScanAxisOfGroup && !isVertical)
                {
                    // In horizontal stacks, a 2-pixel spacer follows every C-scan that does not
                    // show the scan axis: all but the last when showScanAxis is true, or all of
                    // them when it is false. Spacer IDs are DefaultSpacerNodeStartId plus the
                    // counter, which spacers do not advance, so after C-scan 0 the spacer ID is
                    // 1101.
                    LayoutItemDispositionScan spacerNode = CreateSpacerNode(DefaultSpacerNodeStartId + scanId, OrientationType.Horizontal, 2);
                    rootNode.ScanChildNodes.Add(spacerNode);
                }
                else if (isVertical)
                {
                    // In vertical stacks, a spacer follows every C-scan, including the one that
                    // shows the scan axis.
                    LayoutItemDispositionScan spacerNode = CreateSpacerNode(DefaultSpacerNodeStartId + scanId, OrientationType.Vertical, 2);
                    rootNode.ScanChildNodes.Add(spacerNode);
                }
            }
        }

        /// <summary>
        /// Add multiple TFM top nodes
        /// </summary>
        /// <param name="groupIds">List of groupIds</param>
        /// <param name="rootNode">Node we want to add the TFM nodes to</param>
        /// <param name="scanWidthProportion">Width proportion of scan</param>
        /// <param name="scanId">scan Id to start numbering on</param>
        private static void AddMultipleTfmTop(IReadOnlyCollection<uint> groupIds, LayoutItemDispositionSplit rootNode, double scanWidthProportion, ref int scanId)
        {
            int scanCount = 0;
            // Set to true only when the last group is reached, so every earlier top view hides its
            // scan axis ruler and zoom.
            bool showAxisRuler = false;

            foreach (uint groupId in groupIds)
            {
                scanCount++;
                if (scanCount == groupIds.Count)
                {
                    showAxisRuler = true;
                }
                // The positional (int)groupId fills the groupId parameter. The width proportion is
                // overwritten with scanWidthProportion, and the group settings are written again
                // with IsMultiGroup on.
                LayoutItemDispositionScan tfmTopScanNode = CreateTotalFocusingMethodTopScanNode(scanId++, showPalette: false, (int)groupId, useCurrentGroup: false, showScanAxis: showAxisRuler);
                tfmTopScanNode.Width.LayoutProportion = scanWidthProportion;
                tfmTopScanNode.TotalFocusingMethodScrollingScanDescriptor.DataDescriptor.GroupId = (int)groupId;
                tfmTopScanNode.TotalFocusingMethodScrollingScanDescriptor.DataDescriptor.UseCurrentGroup = false;
                tfmTopScanNode.TotalFocusingMethodScrollingScanDescriptor.DataDescriptor.IsMultiGroup = true;
                rootNode.ScanChildNodes.Add(tfmTopScanNode);

                //Add spacer in between
                if (scanCount < groupIds.Count)
                {
                    // Horizontal 2-pixel spacer between consecutive top views, taking the next ID
                    // from the counter.
                    LayoutItemDispositionScan spacerNode = CreateSpacerNode(scanId++, false, 2);
                    rootNode.ScanChildNodes.Add(spacerNode);
                }
            }
        }

        /// <summary>
        /// Add multiple TFM side nodes
        /// </summary>
        /// <param name="groupIds">List of groupIds</param>
        /// <param name="rootNode">Node we want to add the TFM nodes to</param>
        /// <param name="scanWidthProportion">Width proportion of scan</param>
        /// <param name="scanId">scan Id to start numbering on</param>
        private static void AddMultipleTfmSide(IReadOnlyCollection<uint> groupIds, LayoutItemDispositionSplit rootNode, double scanWidthProportion, ref int scanId)
        {
            int scanCount = 0;
            // Same rule as in AddMultipleTfmTop: the scan axis is shown only on the last side
            // view.
            bool showAxisRuler = false;
            foreach (uint groupId in groupIds)
            {
                scanCount++;
                if (scanCount == groupIds.Count)
                {
                    showAxisRuler = true;
                }
                // Same overwrite pattern as the top views: width proportion, group ID,
                // useCurrentGroup false and IsMultiGroup on.
                LayoutItemDispositionScan tfmSideScanNode = CreateTotalFocusingMethodSideScanNode(scanId++, showPalette: false, (int)groupId, useCurrentGroup: false, showScanAxis: showAxisRuler);
                tfmSideScanNode.Width.LayoutProportion = scanWidthProportion;
                tfmSideScanNode.TotalFocusingMethodScrollingScanDescriptor.DataDescriptor.GroupId = (int)groupId;
                tfmSideScanNode.TotalFocusingMethodScrollingScanDescriptor.DataDescriptor.UseCurrentGroup = false;
                tfmSideScanNode.TotalFocusingMethodScrollingScanDescriptor.DataDescriptor.IsMultiGroup = true;
                rootNode.ScanChildNodes.Add(tfmSideScanNode);

                //Add spacer in between
                if (scanCount < groupIds.Count)
                {
                    // Horizontal 2-pixel spacer between consecutive side views, taking the next ID
                    // from the counter.
                    LayoutItemDispositionScan spacerNode = CreateSpacerNode(scanId++, false, 2);
                    rootNode.ScanChildNodes.Add(spacerNode);
                }
            }
        }
    }
}
