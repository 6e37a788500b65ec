namespace Minoza.DataComponent.GraphTheory
{
    /// <summary>
    /// A connection between two <see cref="Vertex{T}"/> in a <see cref="IDirectedGraph{T}"/>.
    /// </summary>
    /// <typeparam name="T">The type of the vertex data.</typeparam>
    public class Edge<T>
    {
        /// <summary>
        /// Gets the <see cref="Vertex{T}"/> where this edge begins.
        /// </summary>
        public Vertex<T> From { get; internal set; }

        /// <summary>
        /// Gets the <see cref="Vertex{T}"/> where this edge terminates.
        /// </summary>
        public Vertex<T> To { get; internal set; }
    }
}
