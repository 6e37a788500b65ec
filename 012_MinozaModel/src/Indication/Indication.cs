namespace Minoza.Model.Indication
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One recorded indication: its identifier, the group it was recorded on and the readings
    /// copied at that moment. The entries are owned by the indication and disposed with it.
    /// </summary>
    internal sealed class Indication : IIndication, IDisposable
    {
        private readonly List<IndicationEntry> _entries;
        private bool _isDisposed;

        public IndicationIdentifier Identifier { get; }

        public IGroupInformation GroupInformation { get; }

        public IReadOnlyList<IIndicationEntry> Entries => _entries;

        public Indication(IndicationIdentifier identifier, IGroupInformation groupInformation, IEnumerable<IndicationEntry> entries)
        {
            Identifier = identifier;
            GroupInformation = groupInformation ?? throw new ArgumentNullException(nameof(groupInformation));
            _entries = new List<IndicationEntry>(entries ?? throw new ArgumentNullException(nameof(entries)));
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            foreach (var entry in _entries)
            {
                entry.Dispose();
            }

            _entries.Clear();
        }
    }
}
