/*
 * Graph node holding a value and lists of its incoming and outgoing neighbours. Edges are added
 * only through ConnectEdges, which records each link on both ends so the two lists stay in step.
 * Adding an edge rejects a self-link and an edge opposite to an existing direct link, judged from
 * the immediate neighbour lists only.
 */
using System.Collections.Generic;

namespace Minoza.DataComponent.GraphTheory
{
   public sealed class Vertex<T>
   {
      private readonly T _payload;
      private readonly List<Vertex<T>> _incomingEdges;
      private readonly List<Vertex<T>> _outgoingEdges;

      public Vertex ( T value )
      {
         _payload = value;
         _incomingEdges = new List<Vertex<T>>();
         _outgoingEdges = new List<Vertex<T>>();
      }

      public T Value => _payload;
      public bool IsRoot => _incomingEdges.Count == 0;
      public bool IsEnd => _outgoingEdges.Count == 0;
      public IReadOnlyList<Vertex<T>> IncomingEdges => _incomingEdges;
      public IReadOnlyList<Vertex<T>> OutgoingEdges => _outgoingEdges;

      internal static void ConnectEdges ( Vertex<T> source, Vertex<T> destination )
      {
         // Since both lists are filled only here, the two cycle checks test the same condition, so
         // a rejected edge fails on this first call before either list changes. Connecting the
         // same pair twice adds the edge twice.
         source.AddOutgoingEdge( destination );
         destination.AddIncomingEdge( source );
      }

      private void AddIncomingEdge ( Vertex<T> vertex )
      {
         if( vertex == this )
            throw new System.ArgumentException( "A vertex can not point to itself!" );
         // Mirrors the check in AddOutgoingEdge, seen from the destination's side.
         if( _outgoingEdges.Contains( vertex ) )
            throw new System.NotSupportedException( "Cyclic references is not supported" );
         _incomingEdges.Add( vertex );
      }

      private void AddOutgoingEdge ( Vertex<T> vertex )
      {
         if( vertex == this )
            throw new System.ArgumentException( "A vertex can not point to itself!" );
         // Example: after A→B, ConnectEdges(B, A) finds A in B's incoming list and throws
         // NotSupportedException.
         if( _incomingEdges.Contains( vertex ) )
            throw new System.NotSupportedException( "Cyclic references is not supported" );
         _outgoingEdges.Add( vertex );
      }
   }
}
