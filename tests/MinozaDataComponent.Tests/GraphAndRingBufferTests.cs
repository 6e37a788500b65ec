/*
 * Tests a directed multigraph and a fixed-capacity ring buffer through their public behaviour
 * only. The graph test builds a diamond A→B, A→C, B→D, C→D and records the visit order through an
 * IVisitor. The second test shows that a duplicate edge is stored twice and that a back edge to
 * the root is refused without leaving half an edge behind. The ring buffer test covers both of its
 * full-buffer modes.
 */
using System.Collections.Generic;
using Minoza.DataComponent.Diagnostic;
using Minoza.DataComponent.GraphTheory;
using Xunit;

namespace Minoza.DataComponent.Tests
{
    public class GraphAndRingBufferTests
    {
        /// <summary>
        /// Records each visited vertex value in call order, so a traversal order can be asserted as
        /// a list.
        /// </summary>
        private class Recorder : IVisitor<string>
        {
            public readonly List<string> Visited = new List<string>();
            public void Visit(Vertex<string> vertex) => Visited.Add(vertex.Value);
        }

        private class Item
        {
            public int Value;
        }

        [Fact]
        public void BreadthAndDepthFirstVisitEachVertexOnce()
        {
            var graph = new DirectedMultiGraph<string>("A");
            var b = new Vertex<string>("B");
            var c = new Vertex<string>("C");
            var d = new Vertex<string>("D");
            graph.AddEdge(graph.Root, b);
            graph.AddEdge(graph.Root, c);
            graph.AddEdge(b, d);
            graph.AddEdge(c, d);

            var breadth = new Recorder();
            graph.BreadthFirstTraversal(breadth);
            // D is reachable from both B and C yet appears once; breadth-first visits both
            // children of A before reaching D.
            Assert.Equal(new[] { "A", "B", "C", "D" }, breadth.Visited);

            var depth = new Recorder();
            graph.DepthFirstTraversal(depth);
            // Depth-first follows A→B→D to the end before backing up to C, and D is not visited a
            // second time from C.
            Assert.Equal(new[] { "A", "B", "D", "C" }, depth.Visited);

            Assert.True(graph.HasEdge(c, d));
            // Four edges, one for each AddEdge call, with none merged.
            Assert.Equal(4, graph.Edges.Count);
        }

        [Fact]
        public void RepeatedEdgeIsKeptOnBothEnds_BackEdgeIsRefusedLeavingBothVertices()
        {
            var graph = new DirectedMultiGraph<string>("Src");
            var filter = new Vertex<string>("Filter");
            graph.AddEdge(graph.Root, filter);
            graph.AddEdge(graph.Root, filter);
            // Adding the same edge twice keeps two entries in the root's outgoing list and two in
            // the filter's incoming list.
            Assert.Equal(new[] { filter, filter }, graph.Root.OutgoingEdges);
            Assert.Equal(new[] { graph.Root, graph.Root }, filter.IncomingEdges);

            // Filter→Root would close a cycle; after the throw, both adjacency lists are exactly
            // as they were before the call.
            Assert.Throws<System.NotSupportedException>(() => graph.AddEdge(filter, graph.Root));
            Assert.Empty(filter.OutgoingEdges);
            Assert.Empty(graph.Root.IncomingEdges);
            Assert.Equal(2, graph.Root.OutgoingEdges.Count);
            Assert.Equal(2, filter.IncomingEdges.Count);
        }

        [Fact]
        public void RingBufferReusesOldestOrStopsWhenFull()
        {
            // GetNext hands out a slot to fill in place; with capacity 2 the third call reuses the
            // oldest slot, so writing 1, 2, 3 leaves 2 at the front and 3 at the back.
            var ring = new RingBuffer<Item>(2, RingBuffer.BufferMode.OverwriteOldestWhenFull);
            ring.GetNext().Value = 1;
            ring.GetNext().Value = 2;
            ring.GetNext().Value = 3;
            Assert.Equal(2, ring.Count);
            Assert.Equal(2, ring.Front().Value);
            Assert.Equal(3, ring.Back().Value);

            var stopping = new RingBuffer<Item>(1, RingBuffer.BufferMode.StopAddingWhenFull);
            Assert.NotNull(stopping.GetNext());
            // In stop mode a full buffer returns null instead of a slot, and PopFront frees the
            // one taken slot.
            Assert.Null(stopping.GetNext());
            stopping.PopFront();
            Assert.True(stopping.IsEmpty);
        }
    }
}
