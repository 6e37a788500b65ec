/*
 * Stores a directed graph grown from a fixed root, keeping a vertex set and a map from each source
 * vertex to its distinct targets, alongside links held on the vertices themselves. AddEdge and
 * CombineGraphAtVertex grow both structures and clear the cached edge list, which the Edges getter
 * rebuilds from the map on the next read. The three traversals start at the root and follow each
 * vertex's OutgoingEdges, using a visited set per call so each reachable vertex reaches the
 * visitor at most once.
 */
namespace Minoza.DataComponent.GraphTheory
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents a <see cref="IDirectedGraph{T}"/> with a root and zero or more edges between each
    /// <see cref="Vertex{T}"/>.
    /// </summary>
    /// <typeparam name="T">The type of the vertex data.</typeparam>
    public sealed class DirectedMultiGraph<T> : IDirectedGraph<T>
    {
        /// <summary>
        /// Holds the root plus every endpoint added through AddEdge or CombineGraphAtVertex;
        /// HasVertex answers from this set.
        /// </summary>
        private readonly HashSet<Vertex<T>> _vertices;
        /// <summary>
        /// Maps a source vertex to its distinct targets; HasEdge and the edge cache read it, but
        /// the traversals do not.
        /// </summary>
        private readonly MultiMap<Vertex<T>> _adjacencyList;
        private readonly Vertex<T> _root;

        /// <summary>
        /// Null means stale: each mutation sets it to null and CreateCachedEdges refills it lazily.
        /// </summary>
        private List<Edge<T>> _edgesCached;

        /// <inheritdoc/>
        public Vertex<T> Root
        {
            get { return _root; }
        }

        /// <inheritdoc/>
        public IReadOnlyCollection<Vertex<T>> Vertices
        {
            get { return _vertices; }
        }

        /// <inheritdoc/>
        public IReadOnlyCollection<Edge<T>> Edges
        {
            get
            {
                // Rebuilds only if a mutation cleared the cache, so repeated reads with no change
                // in between return the same list instance.
                CreateCachedEdges();
                return _edgesCached;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectedMultiGraph{T}"/> class.
        /// </summary>
        /// <param name="root">The root vertex.</param>
        public DirectedMultiGraph(Vertex<T> root)
        {
            _adjacencyList = new MultiMap<Vertex<T>>();
            _vertices = new HashSet<Vertex<T>>();
            _root = root;
            _vertices.Add(root);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectedMultiGraph{T}"/> class.
        /// </summary>
        /// <param name="root">The root unique id.</param>
        public DirectedMultiGraph(T root)
            : this(new Vertex<T>(root))
        {
        }

        /// <summary>
        /// Adds an edge that goes from one <see cref="Vertex{T}"/> to another.
        /// </summary>
        /// <param name="from">The vertex where the edge originates.</param>
        /// <param name="to">The vertex where the edge terminates.</param>
        public void AddEdge(Vertex<T> from, Vertex<T> to)
        {
            // Invalidate the cached list of edges
            _edgesCached = null;

            // Links the two vertices themselves; the traversals later follow these links rather
            // than the adjacency map.
            Vertex<T>.ConnectEdges(from, to);

            _vertices.Add(from);
            _vertices.Add(to);

            // Adding the same pair twice leaves a single target entry, since MultiMap.Add skips a
            // value already listed for the key.
            _adjacencyList.Add(from, to);
        }

        /// <inheritdoc/>
        public bool HasEdge(Vertex<T> from, Vertex<T> to)
        {
            // A vertex with no recorded outgoing edge has no map entry, so a failed lookup means
            // there is no edge.
            if (_adjacencyList.TryGetValue(from, out var edges) == false)
            {
                return false;
            }

            return edges.Contains(to);
        }

        /// <inheritdoc/>
        public bool HasVertex(Vertex<T> vertex)
        {
            return _vertices.Contains(vertex);
        }

        /// <inheritdoc/>
        public void CombineGraphAtVertex(IDirectedGraph<T> subgraph, Vertex<T> connectAtVertex)
        {
            if (subgraph == null)
            {
                throw new ArgumentNullException(nameof(subgraph));
            }

            // The attachment point must already be in this graph, otherwise the subgraph root
            // would hang from an unknown vertex.
            if (HasVertex(connectAtVertex) == false)
            {
                throw new ArgumentException(nameof(connectAtVertex));
            }

            // Ensure the cached edges are invalidated
            _edgesCached = null;

            // Connect the graphs
            AddEdge(connectAtVertex, subgraph.Root);

            // Update maps
            foreach (var edge in subgraph.Edges)
            {
                // Subgraph edges go straight into the set and map without passing through AddEdge,
                // so ConnectEdges is not called for them.
                _vertices.Add(edge.From);
                _vertices.Add(edge.To);
                _adjacencyList.Add(edge.From, edge.To);
            }
        }

        /// <inheritdoc/>
        public void BreadthFirstTraversal(IVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            var visited = new HashSet<Vertex<T>>();
            var queue = new Queue<Vertex<T>>();

            // The root is marked and visited before the loop, so it is reported even when it has
            // no outgoing edges.
            queue.Enqueue(_root);
            visited.Add(_root);
            visitor.Visit(_root);

            while (queue.Count != 0)
            {
                var vertex = queue.Dequeue();

                foreach (var outgoingEdge in vertex.OutgoingEdges)
                {
                    // HashSet.Add returns false for a vertex already seen, which skips it and
                    // stops cycles from looping forever.
                    if (visited.Add(outgoingEdge))
                    {
                        visitor.Visit(outgoingEdge);
                        queue.Enqueue(outgoingEdge);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public void DepthFirstTraversal(IVisitor<T> visitor)
        {
            var visited = new HashSet<Vertex<T>>();
            DepthFirstTraversalRecursion(_root, visited, visitor);
        }

        /// <inheritdoc/>
        public void FreedomOrderTraversal(IVisitor<T> visitor)
        {
            var visited = new HashSet<Vertex<T>>();
            var nodeAccessCount = new MultiMap<Vertex<T>>();
            // Records, per vertex, which distinct visited predecessors have reached it.
            FreedomOrderTraversalRecursion(_root, visited, nodeAccessCount, visitor);
        }

        private void DepthFirstTraversalRecursion(Vertex<T> vertex, HashSet<Vertex<T>> visited, IVisitor<T> visitor)
        {
            // Marking before visiting means a vertex reached again through another path or through
            // a cycle is ignored.
            if (visited.Add(vertex))
            {
                visitor.Visit(vertex);

                foreach (var neighbour in vertex.OutgoingEdges)
                {
                    DepthFirstTraversalRecursion(neighbour, visited, visitor);
                }
            }
        }

        private void FreedomOrderTraversalRecursion(Vertex<T> vertex, HashSet<Vertex<T>> visited, MultiMap<Vertex<T>> vertexAccessCount, IVisitor<T> visitor)
        {
            if (visited.Add(vertex))
            {
                visitor.Visit(vertex);

                foreach (var neighbour in vertex.OutgoingEdges)
                {
                    // A neighbour is entered only when its count of distinct visited predecessors
                    // equals its IncomingEdges.Count. For example, if C has edges in from A and B,
                    // visiting A makes the count 1 and skips C, then visiting B makes it 2 and
                    // enters C. A vertex whose count never reaches that total is never visited.
                    if (vertexAccessCount.Add(neighbour, vertex) == neighbour.IncomingEdges.Count)
                    {
                        FreedomOrderTraversalRecursion(neighbour, visited, vertexAccessCount, visitor);
                    }
                }
            }
        }

        private void CreateCachedEdges()
        {
            if (_edgesCached != null)
            {
                // Already cached
                return;
            }

            // Expands each source key into one Edge per target, so the list holds one entry per
            // distinct pair in the map.
            _edgesCached = new List<Edge<T>>();
            foreach (var fromVertex in _adjacencyList.Keys)
            {
                var toVertices = _adjacencyList[fromVertex];
                foreach (var toVertex in toVertices)
                {
                    _edgesCached.Add(new Edge<T> { From = fromVertex, To = toVertex });
                }
            }
        }

        /// <summary>
        /// Keys and values share one type; each key maps to a list of values that holds no
        /// duplicates.
        /// </summary>
        private class MultiMap<V>
        {
            public IEnumerable<V> Keys
            {
                get { return _dictionary.Keys; }
            }

            /// <summary>
            /// Returns how many distinct values the key holds after the call, which
            /// FreedomOrderTraversalRecursion compares with incoming edge counts.
            /// </summary>
            public int Add(V key, V value)
            {
                if (_dictionary.TryGetValue(key, out var list))
                {
                    if (list.Contains(value) == false)
                    {
                        list.Add(value);
                    }
                }
                else
                {
                    list = new List<V> { value };
                    _dictionary[key] = list;
                }

                return list.Count;
            }

            /// <summary>
            /// Gets the <see cref="List{V}"/> with the specified value.
            /// </summary>
            /// <param name="key">The key.</param>
            /// <returns>The list of values.</returns>
            public List<V> this[V key]
            {
                get
                {
                    // Throws KeyNotFoundException for a key never added; CreateCachedEdges only
                    // passes keys taken from Keys.
                    return _dictionary[key];
                }
            }

            public bool TryGetValue(V key, out List<V> value)
            {
                return _dictionary.TryGetValue(key, out value);
            }

            private readonly Dictionary<V, List<V>> _dictionary = new Dictionary<V, List<V>>();
        }
    }
}
