/*
 * Turns a LayoutRoot description into a LayoutTree by recursively mapping each layout split to a
 * SplitNode and each layout area to either a CustomNode or a ScanNode that carries a scan made by
 * the factory matching its scan type. Build drives the whole path: it builds the nodes depth
 * first, rejects duplicate area identifiers, and, when the root is a split, rewrites the root's
 * dimensions before walking every split to fill in children's unset maximum sizes. The zoom
 * command, playback manager, cursor callback and sequences helper given to the constructor are
 * passed to the scan factories, and Layout must be assigned before Build runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Disposition.Descriptors;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Builders
{
    /// <summary>
    /// Represents a tree builder.
    /// </summary>
    internal class LayoutTreeBuilder
    {
        #region Constants

        /// <summary>
        /// The default maximum pixels value.
        /// </summary>
        private const int DefaultMaximumPixels = int.MaxValue;

        #endregion

        #region Fields

        /// <summary>
        /// The zoom command.
        /// </summary>
        private readonly IZoomCommand _zoomCommand;

        /// <summary>
        /// The playback command manager.
        /// </summary>
        private readonly IPlaybackCommandManager _playbackCommandManager;

        /// <summary>
        /// The callback to know if cursors must be displayed.
        /// </summary>
        private readonly Func<bool> _showCursors;

        /// <summary>
        /// The application sequences helper.
        /// </summary>
        private readonly ApplicationSequencesHelper _applicationSequencesHelper;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the layout to be built. 
        /// </summary>
        public LayoutRoot Layout { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutTreeBuilder"/> class.
        /// </summary>
        /// <param name="zoomCommand">The zoom command.</param>
        /// <param name="playbackCommandManager">The playback command manager.</param>
        /// <param name="showCursors">The callback to know if the cursors must be shown on scans.</param>
        /// <param name="applicationSequencesHelper">The helper to access application sequences.</param>
        public LayoutTreeBuilder(
            IZoomCommand zoomCommand,
            IPlaybackCommandManager playbackCommandManager,
            Func<bool> showCursors,
            ApplicationSequencesHelper applicationSequencesHelper = null)
        {
            // Only the zoom command is checked here; the playback manager and cursor callback are
            // stored as given and only reach the scan factories that take them.
            if (zoomCommand == null)
            {
                throw new ArgumentNullException("zoomCommand");
            }

            _zoomCommand = zoomCommand;
            _playbackCommandManager = playbackCommandManager;
            _showCursors = showCursors;
            // Stays null when omitted, and is only passed to the scan plan factory.
            _applicationSequencesHelper = applicationSequencesHelper;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Create a tree.
        /// </summary>
        /// <returns>The created tree.</returns>
        public LayoutTree Build()
        {
            // Layout is dereferenced here, so Build fails with a NullReferenceException if the
            // Layout property was never set.
            var rootNode = BuildNode(Layout.Root);
            // Runs after the whole tree is built, so every scan has already been created by its
            // factory before a duplicate identifier is reported.
            ValidateUniqueIds(rootNode);

            // A root that is a single area keeps its dimensions exactly as described, and none of
            // the later adjustments run.
            if (rootNode.NodeType == NodeType.Split)
            {
                // Must run before the recursive pass, because that pass reads the root's
                // LayoutProportion values, which this step may replace with those of
                // Dimension.Fill.
                MakeSureRootSplittersTakeAllAvailableSpace((SplitNode)rootNode);
                ScaleChildrenProportionRecursive((SplitNode)rootNode);
            }

            var rootTree = new LayoutTree { LayoutName = Layout.DebugName, RootNode = rootNode };
            return rootTree;
        }

        /// <summary>
        /// Build a node.
        /// </summary>
        /// <param name="layoutArea">The layout area.</param>
        /// <returns>The built node.</returns>
        private TreeNode BuildNode(LayoutNode layoutArea)
        {
            // Recursion happens through BuildSplit calling back into this method, so the tree
            // depth follows the nesting of the layout description.
            switch (layoutArea.NodeType)
            {
                case NodeType.Area:
                    return BuildRegion((LayoutArea)layoutArea);
                case NodeType.Split:
                    return BuildSplit((LayoutSplit)layoutArea);
                default:
                    // Reached for any node type other than Area or Split.
                    throw new InvalidOperationException(string.Format("Invalid area type ({0}).", layoutArea.NodeType));
            }
        }

        /// <summary>
        /// Builds a SplitNode.
        /// </summary>
        /// <param name="layoutSplit">The layout split.</param>
        /// <returns>The node.</returns>
        private SplitNode BuildSplit(LayoutSplit layoutSplit)
        {
            // The child count given here matches the number of AssignArea calls below, which use
            // indexes 0 to count minus one in description order.
            var splitNode = new SplitNode(layoutSplit.Orientation, layoutSplit.ChildNodes.Count)
            {
                Height = layoutSplit.Height,
                Width = layoutSplit.Width
            };

            int splitterCanMoveIndex = 0;
            foreach (LayoutNode childRegion in layoutSplit.ChildNodes)
            {
                TreeNode node = BuildNode(childRegion);
                // For example, a split with three children assigns them to indexes 0, 1 and 2, in
                // the order they appear in ChildNodes.
                splitNode.AssignArea(splitterCanMoveIndex++, node);
            }

            return splitNode;
        }

        /// <summary>
        /// Builds a node of NodeType ScanNode.
        /// </summary>
        /// <param name="layoutRegion">The layout region.</param>
        /// <returns>The node.</returns>
        private AreaNode BuildRegion(LayoutArea layoutRegion)
        {
            if (layoutRegion.ScanDescriptor == null)
            {
                // Every area, custom or scan, needs a descriptor, because both its identifier and
                // its name come from it.
                throw new InvalidOperationException("A layout region must have a scan descriptor.");
            }

            AreaNode areaNode;
            // Custom and Readings areas get a plain node with no scan attached, and the
            // description's Selected flag is not copied to them.
            if (layoutRegion.ScanDescriptor.Type == ScanType.Custom || layoutRegion.ScanDescriptor.Type == ScanType.Readings)
            {
                areaNode = new CustomNode(layoutRegion.ScanDescriptor.Type)
                {
                    Id = layoutRegion.ScanDescriptor.ScanId,
                    Name = layoutRegion.ScanDescriptor.Name,
                    Height = layoutRegion.Height,
                    Width = layoutRegion.Width,
                };
            }
            else
            {
                // Height and Width are set in the initializer before AssignScan runs, because the
                // scan plan factory reads them from the node.
                var scanNode = new ScanNode(layoutRegion.ScanDescriptor.Type)
                {
                    Id = layoutRegion.ScanDescriptor.ScanId,
                    Name = layoutRegion.ScanDescriptor.Name,
                    Height = layoutRegion.Height,
                    Width = layoutRegion.Width,
                    Selected = layoutRegion.Selected
                };
                AssignScan(scanNode, layoutRegion.ScanDescriptor);

                areaNode = scanNode;
            }

            return areaNode;
        }

        /// <summary>
        /// Assign a scan to a scan node.
        /// </summary>
        /// <param name="scanNode">The scan node.</param>
        /// <param name="scanDescriptor">Unified description parameters of scan.</param>
        private void AssignScan(ScanNode scanNode, LayoutScanDescriptor scanDescriptor)
        {
            // Each case casts the descriptor to the subtype matching its Type, so a descriptor
            // whose Type disagrees with its class throws InvalidCastException. Every case also
            // copies the graphic rotation angle onto the node before creating the scan.
            switch (scanDescriptor.Type)
            {
                case ScanType.A:
                {
                    var descriptor = (LayoutAScanDescriptor)scanDescriptor;
                    scanNode.RotationAngle = descriptor.GraphicConfiguration.RotationAngle;
                    AScan scan = AScanFactory.Create(_showCursors, descriptor, _zoomCommand);
                    scanNode.AssignScan(scan);
                    break;
                }

                case ScanType.B:
                {
                    var descriptor = (LayoutBScanDescriptor)scanDescriptor;
                    scanNode.RotationAngle = descriptor.GraphicConfiguration.RotationAngle;
                    BScan scan = BScanFactory.Create(_showCursors, descriptor, _zoomCommand);
                    scanNode.AssignScan(scan);
                    break;
                }

                case ScanType.C:
                {
                    var descriptor = (LayoutCScanDescriptor)scanDescriptor;
                    scanNode.RotationAngle = descriptor.GraphicConfiguration.RotationAngle;
                    // C scans and TFM end scans are the only ones that also receive the playback
                    // command manager.
                    CScan scan = CScanFactory.Create(_showCursors, descriptor, _zoomCommand, _playbackCommandManager);
                    scanNode.AssignScan(scan);
                    break;
                }

                case ScanType.S:
                {
                    var descriptor = (LayoutSScanDescriptor)scanDescriptor;
                    scanNode.RotationAngle = descriptor.GraphicConfiguration.RotationAngle;
                    SScan scan = SScanFactory.Create(_showCursors, descriptor, _zoomCommand);
                    scanNode.AssignScan(scan);
                    break;
                }

                case ScanType.TotalFocusingMethodA:
                {
                    var descriptor = (LayoutTotalFocusingMethodAScanDescriptor)scanDescriptor;
                    scanNode.RotationAngle = descriptor.GraphicConfiguration.RotationAngle;
                    TFMAscan scan = TFMAscanFactory.Create(_showCursors, descriptor, _zoomCommand);
                    scanNode.AssignScan(scan);
                    break;
                }

                case ScanType.TotalFocusingMethodEnd:
                {
                    var descriptor = (LayoutTotalFocusingMethodEndScanDescriptor)scanDescriptor;
                    scanNode.RotationAngle = descriptor.GraphicConfiguration.RotationAngle;
                    TotalFocusingMethodEndScan scan = TFMEndScanFactory.Create(_showCursors, descriptor, _zoomCommand, _playbackCommandManager);
                    scanNode.AssignScan(scan);
                    break;
                }

                // Top and side views share one descriptor type and the same scrolling scan
                // factory.
                case ScanType.TotalFocusingMethodTop:
                case ScanType.TotalFocusingMethodSide:
                {
                    var descriptor = (LayoutTotalFocusingMethodScrollingScanDescriptor)scanDescriptor;
                    scanNode.RotationAngle = descriptor.GraphicConfiguration.RotationAngle;
                    TotalFocusingMethodScrollingScan scan = TFMScrollingScanFactory.Create(_showCursors, descriptor, _zoomCommand);
                    scanNode.AssignScan(scan);
                    break;
                }

                case ScanType.ScanPlan:
                {
                    var descriptor = (LayoutScanPlanDescriptor)scanDescriptor;
                    scanNode.RotationAngle = descriptor.GraphicConfiguration.RotationAngle;
                    // The scan plan is the only scan sized from the node's dimensions and the only
                    // one given the application sequences helper.
                    ScanPlan scan = ScanPlanFactory.Create(descriptor, scanNode.Height, scanNode.Width, _zoomCommand, _applicationSequencesHelper);
                    scanNode.AssignScan(scan);
                    break;
                }

                case ScanType.Envelope:
                {
                    var descriptor = (LayoutEnvelopeScanDescriptor)scanDescriptor;
                    scanNode.RotationAngle = descriptor.GraphicConfiguration.RotationAngle;
                    // The envelope scan is built from its descriptor alone, with no cursors, zoom
                    // or playback.
                    EnvelopeScan scan = EnvelopeScanFactory.Create(descriptor);
                    scanNode.AssignScan(scan);
                    break;
                }

                default:
                    // Custom and Readings never get here because BuildRegion sends them to
                    // CustomNode, so this catches only types with no case above.
                    throw new NotSupportedException(string.Format("Invalid or unsupported scan type '{0}'.", scanDescriptor.Type));
            }
        }

        /// <summary>
        /// Ensure that the root splitter takes all available space by setting every dimension to fill.
        /// </summary>
        /// <param name="splitNode">Node of nodeType SplitNode.</param>
        private static void MakeSureRootSplittersTakeAllAvailableSpace(SplitNode splitNode)
        {
            // A non-vertical split gets a height whose minimum and maximum are the sums of its
            // children's heights, while a vertical split gets Dimension.Fill. For example,
            // children with minimums 100 and 150 give 250; children with maximums int.MaxValue and
            // int.MaxValue clamp to int.MaxValue; if all maximums are 0 the sum is 0 and becomes
            // DefaultMaximumPixels.
            splitNode.Height = splitNode.Orientation != Orientation.Vertical ?
                new Dimension
                    {
                        LayoutProportion = splitNode.Height.LayoutProportion,
                        MinimumPixels = UncheckedSum(splitNode.Children.Select(treeNode => treeNode.Height.MinimumPixels)),
                        MaximumPixels = NonZeroOrDefault(UncheckedSum(splitNode.Children.Select(treeNode => treeNode.Height.MaximumPixels)), DefaultMaximumPixels),
                        HasSharedRuler = splitNode.Height.HasSharedRuler
                    } :
                Dimension.Fill;

            // Mirrors the height rule: a non-horizontal split sums its children's widths, and a
            // horizontal split gets Dimension.Fill, so each orientation sums one axis and fills
            // the other.
            splitNode.Width = splitNode.Orientation != Orientation.Horizontal ?
                new Dimension
                {
                    LayoutProportion = splitNode.Width.LayoutProportion,
                    MinimumPixels = UncheckedSum(splitNode.Children.Select(treeNode => treeNode.Width.MinimumPixels)),
                    MaximumPixels = NonZeroOrDefault(UncheckedSum(splitNode.Children.Select(treeNode => treeNode.Width.MaximumPixels)), DefaultMaximumPixels),
                    HasSharedRuler = splitNode.Width.HasSharedRuler
                } :
                Dimension.Fill;
        }

        /// <summary>
        /// Scale the children proportion recursively.
        /// </summary>
        /// <param name="splitNode">Node of nodeType SplitNode.</param>
        private static void ScaleChildrenProportionRecursive(ISplitNode splitNode)
        {
            // Visits every child of every split, whether or not the parent's proportions are
            // positive, because the recursive call below is outside both checks.
            foreach (var treeNode in splitNode.Children.Cast<TreeNode>())
            {
                // A child's width is rebuilt only when the parent's width has a positive
                // proportion. LayoutProportion and HasSharedRuler are carried over, and a
                // MaximumPixels of 0 becomes int.MaxValue.
                if (splitNode.Width.LayoutProportion > 0)
                {
                    treeNode.Width = new Dimension(treeNode.Width)
                    {
                        LayoutProportion = treeNode.Width.LayoutProportion,
                        MaximumPixels = NonZeroOrDefault(treeNode.Width.MaximumPixels, DefaultMaximumPixels),
                        HasSharedRuler = treeNode.Width.HasSharedRuler
                    };
                }

                // Same rule for height, checked on its own, so a child may have one axis rebuilt
                // and the other left as it was.
                if (splitNode.Height.LayoutProportion > 0)
                {
                    treeNode.Height = new Dimension(treeNode.Height)
                    {
                        LayoutProportion = treeNode.Height.LayoutProportion,
                        MaximumPixels = NonZeroOrDefault(treeNode.Height.MaximumPixels, DefaultMaximumPixels),
                        HasSharedRuler = treeNode.Height.HasSharedRuler
                    };
                }

                if (treeNode.NodeType == NodeType.Split)
                {
                    ScaleChildrenProportionRecursive((SplitNode)treeNode);
                }
            }
        }

        /// <summary>
        /// Yields nodes lazily in pre-order: the node itself, then each child's subtree in order. A
        /// null node yields nothing.
        /// </summary>
        private static IEnumerable<ITreeNode> FlatEnumerate(ITreeNode node)
        {
            if (node == null)
            {
                yield break;
            }

            yield return node;
            if (node.NodeType == NodeType.Split)
            {
                // Each level of nesting adds one enumerator to the chain, so a node at depth d
                // passes through d nested iterators.
                foreach (ITreeNode childNode in ((ISplitNode)node).Children.SelectMany(FlatEnumerate))
                {
                    yield return childNode;
                }
            }
        }

        /// <summary>
        /// Only nodes whose NodeType is Area are checked, so split node identifiers are never
        /// compared.
        /// </summary>
        private static void ValidateUniqueIds(ITreeNode rootNode)
        {
            var ids = new HashSet<int>();
            foreach (ITreeNode childNode in FlatEnumerate(rootNode).Where(et => et.NodeType == NodeType.Area))
            {
                bool result = ids.Add(childNode.Id);
                if (!result)
                {
                    // The first repeated identifier in pre-order stops the check, so only one
                    // duplicate is ever reported.
                    throw new InvalidOperationException(string.Format("All regions must have unique identifiers (duplicate: {0}).", childNode.Id));
                }
            }
        }

        /// <summary>
        /// Treats 0 as an unset value; any other value, negative ones included, is returned
        /// unchanged.
        /// </summary>
        private static int NonZeroOrDefault(int value, int defaultValue)
        {
            return value != 0 ? value : defaultValue;
        }

        /// <summary>
        /// Adds the values in a long and clamps once at the end, so a sum such as int.MaxValue + 5
        /// returns int.MaxValue instead of throwing. An empty sequence returns 0.
        /// </summary>
        private static int UncheckedSum(IEnumerable<int> sequence, int minValue = int.MinValue, int maxValue = int.MaxValue)
        {
            long result = 0;

            // Do not use "LINQ" Sum() method as it does not support int sums overflows.
            foreach (int value in sequence)
            {
                result += value;
            }

            // The clamp is applied only to the final total, so a negative value can offset an
            // intermediate total that went past int.MaxValue.
            return (int)Math.Max(minValue, Math.Min(maxValue, result));
        }

        #endregion
    }
}
