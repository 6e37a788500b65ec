/*
 * Mirrors a list of groups into a zoom-and-pan linker collection, so that each group's Zooms
 * object is added to every linker while the group is present and removed once it is gone. The
 * constructor subscribes to the list's CollectionChanged event and then runs one synchronization.
 * Every later change runs the same synchronization. _mappedZooms holds the Zooms instances already
 * handed to the linkers, and each pass compares it by reference against the current groups.
 * Dispose detaches from the list and also disposes the linker collection.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    /// <summary>
    /// Used to keep <see cref="IZoomAndPanLinkerCollection"/> updated with instances of <see cref="IInternalGroup"/> from a <see cref="IObservableReadOnlyList{IInternalGroup}"/>.
    /// </summary>
    internal sealed class GroupsZoomPanLinkerCollectionSynchronizer : IDisposable
    {
        private readonly IZoomAndPanLinkerCollection _linkersCollection;
        /// <summary>
        /// Zooms instances currently added to the linker collection, kept so each synchronization
        /// can work out what changed.
        /// </summary>
        private readonly List<IZooms> _mappedZooms;
        /// <summary>
        /// Dispose sets this to null and uses null as the sign that disposal has already happened.
        /// </summary>
        private IObservableReadOnlyList<IInternalGroup> _groupCollection;

        /// <summary>
        /// Creates a new instance of <see cref="GroupsZoomPanLinkerCollectionSynchronizer"/>
        /// </summary>
        /// <param name="groupCollection"></param>
        /// <param name="linkersCollection"></param>
        public GroupsZoomPanLinkerCollectionSynchronizer(IObservableReadOnlyList<IInternalGroup> groupCollection, IZoomAndPanLinkerCollection linkersCollection)
        {
            groupCollection.ThrowIfNull(nameof(groupCollection));
            linkersCollection.ThrowIfNull(nameof(linkersCollection));

            _groupCollection = groupCollection;
            _linkersCollection = linkersCollection;

            _mappedZooms = new List<IZooms>();
            Subscribe();
            // Runs after subscribing so that groups already in the list at construction are linked
            // without waiting for a change.
            SynchronizeLinkers();
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void Dispose()
        {
            // A second Dispose finds the list already null and returns without touching the linker
            // collection it already disposed.
            if (_groupCollection == null)
            {
                return;
            }

            Unsubscribe();
            _groupCollection = null;
            _linkersCollection.Dispose();
            _mappedZooms.Clear();
        }

        private void Subscribe()
        {
            _groupCollection.CollectionChanged += OnGroupCollectionChanged;
        }

        private void Unsubscribe()
        {
            _groupCollection.CollectionChanged -= OnGroupCollectionChanged;
        }

        private void OnGroupCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The event arguments are ignored, so every kind of change rebuilds the comparison
            // from the full list.
            SynchronizeLinkers();
        }

        private void SynchronizeLinkers()
        {
            // With no groups, every linker drops its zooms and _mappedZooms is emptied to match.
            if (_groupCollection.Count == 0)
            {
                _linkersCollection.ClearZooms();
                _mappedZooms.Clear();
                return;
            }

            IEnumerable<IZooms> groupZooms = GetAllZooms();
            // Example: with mapped {A, B} and the groups now holding {B, C}, the removed set is
            // {A}. The added pass then compares against the updated mapped {B} and yields {C}.
            IEnumerable<IZooms> removedZooms = GetInstancesNotInSourceList(groupZooms, _mappedZooms);
            // Removals run first and both results are built as lists beforehand, so editing
            // _mappedZooms inside the loops does not disturb the enumeration.
            RemoveZooms(removedZooms);
            IEnumerable<IZooms> addedZooms = GetInstancesNotInSourceList(_mappedZooms, groupZooms);
            AddLinkers(addedZooms);
        }

        private IEnumerable<IZooms> GetAllZooms()
        {
            var zooms = new List<IZooms>(_groupCollection.Count);
            foreach (IInternalGroup group in _groupCollection)
            {
                zooms.Add(group.Zooms);
            }
            return zooms;
        }

        private static IEnumerable<IZooms> GetInstancesNotInSourceList(IEnumerable<IZooms> sourceZooms, IEnumerable<IZooms> otherZooms)
        {
            var zooms = new List<IZooms>();
            foreach (IZooms otherZoom in otherZooms)
            {
                // Matching is by reference, so an equal but distinct Zooms instance counts as new.
                if (sourceZooms.Any(sourceZoom => ReferenceEquals(otherZoom, sourceZoom)))
                {
                    continue;
                }
                zooms.Add(otherZoom);
            }
            return zooms;
        }

        #region Remove 

        private void RemoveZooms(IEnumerable<IZooms> zoomsCollection)
        {
            foreach (IZooms zooms in zoomsCollection)
            {
                RemoveZooms(zooms);
            }
        }

        private void RemoveZooms(IZooms zooms)
        {
            // The linker collection drops the instance before the local record does, which keeps
            // the two in step.
            _linkersCollection.RemoveZooms(zooms);
            _mappedZooms.Remove(zooms);
        }

        #endregion Remove 

        #region Add

        private void AddLinkers(IEnumerable<IZooms> zoomsCollection)
        {
            foreach (IZooms zooms in zoomsCollection)
            {
                AddLinkers(zooms);
            }
        }

        private void AddLinkers(IZooms zooms)
        {
            _linkersCollection.AddZooms(zooms);
            _mappedZooms.Add(zooms);
        }

        #endregion Add
    }

}
