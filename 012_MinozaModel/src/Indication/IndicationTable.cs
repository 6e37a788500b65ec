namespace Minoza.Model.Indication
{
    using System;
    using System.Linq;
    using BaseUtil.Net.Collections;

    /// <summary>
    /// The indications recorded on the data, in recording order. Identifiers start at 1 and are
    /// not reused after a removal; Clear starts again at 1.
    /// </summary>
    internal sealed class IndicationTable : IIndicationTable, IDisposable
    {
        private readonly IndicationFactory _indicationFactory;
        private readonly LocalObservableList<Indication> _indications = new LocalObservableList<Indication>();
        private IndicationIdentifier _lastIdentifier = new IndicationIdentifier(0, "No indication");
        private bool _isDisposed;

        public IObservableReadOnlyList<IIndication> Indications => _indications;

        public IndicationTable(IndicationFactory indicationFactory)
        {
            _indicationFactory = indicationFactory ?? throw new ArgumentNullException(nameof(indicationFactory));
        }

        /// <summary>
        /// Records an indication on the current group.
        /// </summary>
        public IIndication Add()
        {
            return Add(_indicationFactory.Create(NextIdentifier()));
        }

        /// <summary>
        /// Records an indication on the given group.
        /// </summary>
        public IIndication Add(uint groupIdentifier)
        {
            return Add(_indicationFactory.Create(NextIdentifier(), groupIdentifier));
        }

        public bool Remove(IndicationIdentifier identifier)
        {
            ThrowIfDisposed();
            var indication = _indications.FirstOrDefault(candidate => candidate.Identifier == identifier);
            if (indication == null)
            {
                return false;
            }

            _indications.Remove(indication);
            indication.Dispose();
            return true;
        }

        /// <summary>
        /// Removes every indication, for example when new data is started.
        /// </summary>
        public void Clear()
        {
            ThrowIfDisposed();
            var indications = _indications.ToList();
            _indications.Clear();
            foreach (var indication in indications)
            {
                indication.Dispose();
            }

            _lastIdentifier = new IndicationIdentifier(0, "No indication");
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            Clear();
            _isDisposed = true;
            _indications.Dispose();
        }

        /// <summary>
        /// The identifier is taken once the indication is made, so a refused one takes no number.
        /// </summary>
        private Indication Add(Indication indication)
        {
            _lastIdentifier = indication.Identifier;
            _indications.Add(indication);
            return indication;
        }

        private IndicationIdentifier NextIdentifier()
        {
            ThrowIfDisposed();
            return IndicationIdentifier.Increment(_lastIdentifier);
        }

        private void ThrowIfDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(IndicationTable));
            }
        }
    }
}
