/*
 * Maps contexts to and from one-based VPA numbers by ordering them by beam primary offset. The
 * ordered list is rebuilt on construction and on each UpdateContexts call, and both lookups use
 * that snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.UltrasoundTechnology
{
    public class VpaConverter
    {
        private List<IContext> _orderedContextsList;

        internal VpaConverter(IEnumerable<IContext> contexts)
        {
            SortContextsList(contexts);
        }

        internal void UpdateContexts(IEnumerable<IContext> contexts)
        {
            SortContextsList(contexts);
        }

        /// <summary>
        /// Gets a context from it's VPA
        /// </summary>
        internal IContext VpaToContext ( int vpa )
        {
            // One-based: vpa 1 returns the first context, and 0 or a value above the count makes
            // the List indexer throw.
            return _orderedContextsList[vpa-1];
        }

        /// <summary>
        /// Gets the VPA from a context
        /// </summary>
        internal int ContextToVpa ( IContext searchedContext )
        {
            // index is incremented for each visited element, so at a match it equals the one-based
            // position, e.g. a match on the third context returns 3.
            int index = 0;
            if ( _orderedContextsList.FirstOrDefault(context => (index++, searchedContext.ID == context.ID).Item2) == null )
            {
                throw new ArgumentException("Unable to find index of specified context");
            }
            return index;
        }

        private void SortContextsList ( IEnumerable<IContext> contexts )
        {
            // OrderBy is stable, so contexts with equal offsets keep their input order.
            _orderedContextsList = contexts.OrderBy ( c => c.BeamPositioning.BeamPrimaryOffset ).ToList ();
        }
    }
}
