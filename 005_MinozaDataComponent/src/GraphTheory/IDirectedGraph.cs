using System.Collections.Generic;

namespace Minoza.DataComponent.GraphTheory
{
    /// <summary>
    /// Receives the vertices of a graph as a traversal reaches them.
    /// </summary>
    public interface IVisitor<T>
    {
        void Visit(Vertex<T> vertex);
    }

    /// <summary>
    /// A directed graph grown from a root vertex.
    /// </summary>
    public interface IDirectedGraph<T>
    {
        Vertex<T> Root { get; }
        IReadOnlyCollection<Vertex<T>> Vertices { get; }
        IReadOnlyCollection<Edge<T>> Edges { get; }

        void AddEdge(Vertex<T> from, Vertex<T> to);
        bool HasEdge(Vertex<T> from, Vertex<T> to);
        bool HasVertex(Vertex<T> vertex);
        void CombineGraphAtVertex(IDirectedGraph<T> subgraph, Vertex<T> connectAtVertex);

        void BreadthFirstTraversal(IVisitor<T> visitor);
        void DepthFirstTraversal(IVisitor<T> visitor);
        void FreedomOrderTraversal(IVisitor<T> visitor);
    }
}
