/*
 * Turns the contexts of a context group into a swappable id collection of data component context
 * ids, converting ids through the supplied converter. The two group kinds take different routes:
 * the phased-array kind is treated as one span given by its end ids, while every key of the total
 * focusing method kind is converted one by one.
 */
using System.Linq;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.DataComponent.ProcessConfiguration;

namespace Minoza.BusinessCore.Extensions
{
    internal static class ContextGroupExtensions
    {
        public static ISwappableIdCollection CreateDataComponentContextIdSet(this IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter)
        {
            var contextCollection = phasedArrayConventionalContextGroup.ContextCollection;

            // Only the first and last ids are converted, and AddRange supplies everything between
            // them, so the converted ids are taken as one contiguous span.
            var firstDataComponentContextId = contextIdConverter.ToDataComponent(phasedArrayConventionalContextGroup, contextCollection.FirstContextId);
            var lastDataComponentContextId = contextIdConverter.ToDataComponent(phasedArrayConventionalContextGroup, contextCollection.LastContextId);
            
            var idCollectionFactory = new IdCollectionFactory();
            idCollectionFactory.AddRange(firstDataComponentContextId, lastDataComponentContextId);

            return idCollectionFactory.CreateSwappableIdCollection();
        }

        public static ISwappableIdCollection CreateDataComponentContextIdSet(this ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, IContextIdConverter contextIdConverter)
        {
            // Keys are sorted ascending before conversion, so keys {5, 2, 9} are converted and
            // added in the order 2, 5, 9. ToList runs every conversion before Add is called.
            var sortedIds = totalFocusingMethodContextGroup.ContextCollection.Keys.OrderBy(key => key);
            var dataComponentIds = sortedIds.Select(
                    contextId => contextIdConverter.ToDataComponent(totalFocusingMethodContextGroup, contextId))
                .ToList();

            var idCollectionFactory = new IdCollectionFactory();
            idCollectionFactory.Add(dataComponentIds);

            return idCollectionFactory.CreateSwappableIdCollection();
        }
    }
}
