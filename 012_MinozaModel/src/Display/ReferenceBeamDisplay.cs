/*
 * Keeps a separate show-beam-spread flag for each group, keyed by group ID, and exposes the flag
 * for the currently selected group. The map is seeded from the groups present at construction. It
 * is then kept in step with the group collection's change events until Dispose unsubscribes and
 * empties it. Each flag is an in-memory bool that starts false, and lookups for an unknown group,
 * or with no selection, return null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using BaseUtil.Net;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Tool;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Display
{
    /// <summary>
    /// Setting and enabling the RBS for each group.
    /// </summary>
    internal sealed class ReferenceBeamDisplay : IDisposable
    {
        private readonly IInternalGroups _groupCollection;
        /// <summary>
        /// Keyed by group ID; because entries go in through Dictionary.Add, a group whose ID is
        /// already present throws ArgumentException, both while seeding and on Add events.
        /// </summary>
        private readonly Dictionary<uint, SimpleValueProperty<bool>> _showBeamSpreadByGroup;

        /// <summary>
        /// Indicates whether the beam spread should be displayed for the currently selected group.
        /// </summary>
        public IValueProperty<bool> ShowBeamSpread
        {
            get
            {
                // Resolved on every read, so a caller that caches the returned property keeps the
                // old group's flag after the selection changes.
                return GetPropertyForCurrentGroup();
            }
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceBeamDisplay"/> class.
        /// </summary>
        public ReferenceBeamDisplay(IInternalGroups groupCollection)
        {
            _groupCollection = groupCollection ?? throw new ArgumentNullException(nameof(groupCollection));

            _showBeamSpreadByGroup = InitializeShowBeamSpreadByGroup();

            _groupCollection.CollectionChanged += OnGroupCollectionChanged;
        }

        /// <summary>
        /// Releases all resources used by the current instance of the <see cref="ReferenceBeamDisplay"/> class.
        /// </summary>
        public void Dispose()
        {
            _groupCollection.CollectionChanged -= OnGroupCollectionChanged;
            _showBeamSpreadByGroup.Clear();
        }

        /// <summary>
        /// Returns the SimpleValueProperty instance by the specified group identifier.
        /// </summary>
        /// <param name="groupId">The identifier of group</param>
        public SimpleValueProperty<bool> GetShowBeamSpreadByGroup(uint groupId)
        {
            SimpleValueProperty<bool> result;
            // An ID missing from the map, including any group still present after a Reset, yields
            // null rather than an exception.
            if (!_showBeamSpreadByGroup.TryGetValue(groupId, out result))
            {
                return null;
            }

            return result;
        }

        private SimpleValueProperty<bool> GetPropertyForCurrentGroup()
        {
            var group = _groupCollection.CurrentSelection.Value;
            if (group == null)
            {
                return null;
            }

            return GetShowBeamSpreadByGroup(group.ID);
        }

        private Dictionary<uint, SimpleValueProperty<bool>> InitializeShowBeamSpreadByGroup()
        {
            var result = new Dictionary<uint, SimpleValueProperty<bool>>();

            foreach (var group in _groupCollection)
            {
                result.Add(group.ID, CreateShowBeamSpreadProperty());
            }

            return result;
        }

        private static SimpleValueProperty<bool> CreateShowBeamSpreadProperty()
        {
            // Each call captures its own local variable, so every group's flag is independent; the
            // default getter reports false, matching the start value.
            var showBeamSpread = false;

            Func<bool> get = () => showBeamSpread;
            Action<bool> set =
                value =>
                {
                    showBeamSpread = value;
                };
            Func<bool> getDefault = () => false;
            return new SimpleValueProperty<bool>(get, set, getDefault);
        }

        private void OnGroupCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset empties the map without reseeding it from the collection, so flags exist
                // only for groups added afterward.
                _showBeamSpreadByGroup.Clear();
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only the first new item is read, so other items in a multi-item event get no
                // entry; items that are not IGroup are ignored.
                var group = e.NewItems[0] as IGroup;
                if (group != null)
                {
                    _showBeamSpreadByGroup.Add(group.ID, CreateShowBeamSpreadProperty());
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var group = e.OldItems[0] as IGroup;
                if (group != null)
                {
                    // Removing an absent ID does nothing, and Move and Replace actions match none
                    // of these branches, so they leave the map unchanged.
                    _showBeamSpreadByGroup.Remove(group.ID);
                }
            }
        }
    }
}
