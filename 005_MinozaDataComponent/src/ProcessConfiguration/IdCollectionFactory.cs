/*
 * Builds collections of unique unsigned ids. Values are gathered into a private hash set with Add
 * or AddRange, then passed to a read-only or a swappable collection. The static helpers run that
 * sequence on a fresh factory for a single value, a sequence or an inclusive range. A factory can
 * keep adding after creating a collection, or be cleared and reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class IdCollectionFactory
    {
        /// <summary>
        /// The set drops duplicates, so Count reports distinct ids, not how many were added.
        /// </summary>
        private readonly HashSet<uint> _ids;

        public int Count => _ids.Count;

        public static IReadOnlyIdCollection CreateReadOnlyIdCollection(uint onlyValue)
        {
            IdCollectionFactory factory = new IdCollectionFactory();
            factory.Add(onlyValue);
            return factory.CreateReadOnlyIdCollection();
        }

        public static IReadOnlyIdCollection CreateReadOnlyIdCollection(IEnumerable<uint> ids)
        {
            IdCollectionFactory factory = new IdCollectionFactory();
            factory.Add(ids);
            return factory.CreateReadOnlyIdCollection();
        }

        public static IReadOnlyIdCollection CreateReadOnlyIdCollectionFromTo(uint from, uint to)
        {
            IdCollectionFactory factory = new IdCollectionFactory();
            factory.AddRange(from, to);
            return factory.CreateReadOnlyIdCollection();
        }

        public static ISwappableIdCollection CreateSwappableIdCollection(uint onlyValue)
        {
            IdCollectionFactory factory = new IdCollectionFactory();
            factory.Add(onlyValue);
            return factory.CreateSwappableIdCollection();
        }

        public static ISwappableIdCollection CreateSwappableIdCollection(IEnumerable<uint> ids)
        {
            IdCollectionFactory factory = new IdCollectionFactory();
            factory.Add(ids);
            return factory.CreateSwappableIdCollection();
        }

        public static ISwappableIdCollection CreateSwappableIdCollectionFromTo(uint from, uint to)
        {
            IdCollectionFactory factory = new IdCollectionFactory();
            factory.AddRange(from, to);
            return factory.CreateSwappableIdCollection();
        }

        public IdCollectionFactory()
        {
            _ids = new HashSet<uint>();
        }

        public void Add(uint id)
        {
            _ids.Add(id);
        }

        /// <summary>
        /// UnionWith skips ids already present, so adding 1, 2, 2 to a factory holding 2 leaves {1,
        /// 2}.
        /// </summary>
        public void Add(IEnumerable<uint> ids)
        {
            _ids.UnionWith(ids);
        }

        public void AddRange(uint from, uint to)
        {
            // The range is inclusive at both ends: AddRange(3, 5) adds 3, 4 and 5, AddRange(7, 7)
            // adds just 7, and AddRange(5, 3) throws.
            if (from > to)
            {
                throw new ArgumentException($"Invalid range.");
            }

            // The loop leaves once i reaches to, so a range ending at uint.MaxValue ends there
            // too. Ranges as long as 0..1_000_000 also add that many entries one at a time.
            for (uint i = from; i <= to; i++)
            {
                _ids.Add(i);
                if (i == to)
                {
                    break;
                }
            }
        }

        public bool Contains(uint id)
        {
            return (_ids.Contains(id));
        }
        
        public void Clear()
        {
            _ids.Clear();
        }

        public ISwappableIdCollection CreateSwappableIdCollection()
        {
            return new SwappableIdCollection(_ids);
        }

        public IReadOnlyIdCollection CreateReadOnlyIdCollection()
        {
            return new ReadOnlyIdCollection(_ids);
        }

        public override string ToString()
        {
            // Ids appear in the set's enumeration order, for example [3,4,5] followed by a
            // trailing space.
            return $"[{string.Join(",", _ids)}] ";
        }
    }
}
