/*
 * Presents the TFM context groups held in a ContextGroupList as a uint-keyed dictionary. Every
 * call filters the list by type again, so nothing is cached. Lookups, ContainsKey, Remove, Keys
 * and CopyTo treat a key as a position among the TFM groups, while enumeration pairs each group
 * with its ID. Adds, removals and replacements go to the underlying list, and that list's change
 * notifications are re-raised unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    [System.Obsolete("This is temporary used for backward-compatiblity, do not use it in new code")]
    internal class TotalFocusingMethodGroupListProxy : ITotalFocusingMethodContextGroupCollection
    {
        private readonly ContextGroupList _contextGroupList;

        public TotalFocusingMethodGroupListProxy(ContextGroupList groupList)
        {
            // Each change in the underlying list is forwarded with its original sender and
            // arguments, including changes to groups of other types.
            groupList.CollectionChanged += (sender, e) => CollectionChanged?.Invoke(sender, e);
            _contextGroupList = groupList;
        }

        #region Index based dictionary operations

        #region IEnumerable<KeyValuePair<uint, ITotalFocusingMethodContextGroup>>

        public IEnumerator<KeyValuePair<uint, ITotalFocusingMethodContextGroup>> GetEnumerator()
        {
            // Unlike the position-based members, enumeration keys each group by its ID.
            return _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>().Select(
                group => new KeyValuePair<uint, ITotalFocusingMethodContextGroup>(group.ID, group)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IDictionary<uint, ITotalFocusingMethodContextGroup>

        public void Add(KeyValuePair<uint, ITotalFocusingMethodContextGroup> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            // The matching groups are copied into a list first, so removals don't alter the
            // sequence being iterated. They are then removed by ID, last to first.
            foreach (
                var tfmGroup in
                    _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>().Reverse().ToList())
            {
                _contextGroupList.InternalRemoveGroup(tfmGroup.ID);
            }
        }

        public bool Contains(KeyValuePair<uint, ITotalFocusingMethodContextGroup> item)
        {
            // Compares the group at position key with the given value by reference. A position
            // past the end yields null, which matches only a null value.
            return _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>().Skip((int) item.Key).FirstOrDefault() == item.Value;
        }

        public void CopyTo(KeyValuePair<uint, ITotalFocusingMethodContextGroup>[] array, int arrayIndex)
        {
            int i = 0;
            foreach (var item in _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>())
            {
                // The keys written here are positions 0, 1, 2 and so on, not group IDs.
                array[arrayIndex + i] = new KeyValuePair<uint, ITotalFocusingMethodContextGroup>((uint) i, item);
                i++;
            }
        }

        public bool Remove(KeyValuePair<uint, ITotalFocusingMethodContextGroup> item)
        {
            return Remove(item.Key);
        }

        public int Count
        {
            // Counted again from the filtered list on every read.
            get { return _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>().Count(); }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool ContainsKey(uint key)
        {
            // With three TFM groups the valid keys are 0, 1 and 2, whatever the groups' IDs are.
            return key < Count;
        }

        public void Add(uint key, ITotalFocusingMethodContextGroup value)
        {
            // The key is ignored. The group is appended to the underlying list and takes the next
            // position.
            _contextGroupList.Add(value);
        }

        public bool Remove(uint key)
        {
            // Key 1 selects the second TFM group, which is then removed by its own ID.
            var tfmGroup = _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>().Skip((int) key).FirstOrDefault();
            if (tfmGroup != null)
            {
                _contextGroupList.InternalRemoveGroup(tfmGroup.ID);
                return true;
            }
            return false;
        }

        public bool TryGetValue(uint key, out ITotalFocusingMethodContextGroup value)
        {
            value = _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>().Skip((int)key).FirstOrDefault();
            return value != null;
        }

        public ITotalFocusingMethodContextGroup this[uint key]
        {
            get
            {
                var contextGroup = _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>().Skip((int) key).FirstOrDefault();
                if (contextGroup == null)
                {
                    throw new KeyNotFoundException($"No such key {key}");
                }

                return contextGroup;
            }
            // Assigning by position is not supported. Replacement goes through Swap(sourceGroup,
            // newGroup).
            set { throw new System.NotSupportedException(); }
        }

        public ICollection<uint> Keys
        {
            // Positions 0 to Count - 1, built as a new list on each access.
            get { return Enumerable.Range(0, Count).Select(index => (uint)index).ToList(); }
        }

        public ICollection<ITotalFocusingMethodContextGroup> Values
        {
            get { return _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>().ToList(); }
        }

        #endregion

        #endregion

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void Swap(IEnumerable<KeyValuePair<uint, ITotalFocusingMethodContextGroup>> items)
        {
            throw new System.NotSupportedException();
        }

        public void AddRange(IEnumerable<KeyValuePair<uint, ITotalFocusingMethodContextGroup>> items)
        {
            throw new System.NotSupportedException();
        }

        public bool ContainsValue(ITotalFocusingMethodContextGroup value)
        {
            // Searches the whole underlying list, not only the filtered TFM groups.
            return _contextGroupList.Contains(value);
        }

        public void Swap(ITotalFocusingMethodContextGroup sourceGroup, ITotalFocusingMethodContextGroup newGroup)
        {
            // The group is replaced in the underlying list by the source group's ID.
            _contextGroupList.ReplaceGroup(sourceGroup.ID, newGroup);
        }
    }
}
