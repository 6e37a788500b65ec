using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// Passes the "no data" notices of a group on to the publishers registered for that group: an
    /// empty cycle to every one, no data in the box to those that handle it.
    /// </summary>
    /// <remarks>
    ///     This class is thread-safe; the publishers are called outside the lock.
    /// </remarks>
    public sealed class EmptyCyclePublisher
    {
        private readonly object _lock = new object();
        private readonly Dictionary<uint, List<IEmptyCyclePublisher>> _publishersByGroup = new Dictionary<uint, List<IEmptyCyclePublisher>>();

        public void Add(uint groupId, IEmptyCyclePublisher publisher)
        {
            lock (_lock)
            {
                if (!_publishersByGroup.TryGetValue(groupId, out var publishers))
                {
                    publishers = new List<IEmptyCyclePublisher>();
                    _publishersByGroup.Add(groupId, publishers);
                }

                publishers.Add(publisher);
            }
        }

        public void Remove(uint groupId, IEmptyCyclePublisher publisher)
        {
            lock (_lock)
            {
                if (_publishersByGroup.TryGetValue(groupId, out var publishers))
                    publishers.Remove(publisher);
            }
        }

        /// <summary>
        /// A cycle of the group arrived without data.
        /// </summary>
        public void Publish(uint groupId)
        {
            foreach (var publisher in GetPublishers(groupId))
                publisher.PublishEmptyCycle();
        }

        /// <summary>
        /// The box of the group has no data.
        /// </summary>
        public void PublishInBox(uint groupId)
        {
            foreach (var publisher in GetPublishers(groupId).OfType<INoDataInBoxPublisher>())
                publisher.PublishNoDataInBox();
        }

        private IReadOnlyList<IEmptyCyclePublisher> GetPublishers(uint groupId)
        {
            lock (_lock)
            {
                return _publishersByGroup.TryGetValue(groupId, out var publishers)
                    ? publishers.ToList()
                    : new List<IEmptyCyclePublisher>();
            }
        }
    }
}
