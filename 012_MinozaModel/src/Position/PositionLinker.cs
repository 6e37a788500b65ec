/*
 * Makes a list of Position objects behave as one value. Reads come from the first position, and a
 * write sets every position and then asks each one to raise its PositionChanged. Each position's
 * PositionChanged is forwarded as ChildPositionChangedFromAnExternalSet, except while the linker
 * itself is triggering those notifications. Swapping the list moves the subscriptions from the old
 * positions to the new ones.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value;

namespace Minoza.Model.Position
{
    /// <summary>
    /// This class will send position changed only the first time.
    /// Then it will notify to each position of the list what was the latest value asked to internal positions.
    /// </summary>
    internal sealed class PositionLinker : IValueAccessor<double>, IDisposable
    {
        /// <summary>
        /// Never empty once constructed, because SetPositionList rejects empty lists; FirstPosition
        /// relies on that.
        /// </summary>
        private IReadOnlyList<Position> _positionsToLink;
        private bool _settingChildren;

        /// <summary>
        /// Take the first position of the list...
        /// </summary>
        private Position FirstPosition
        {
            get
            {
                return _positionsToLink[0];
            }
        }

        public event EventHandler<double> ChildPositionChangedFromAnExternalSet;

        public double Value
        {
            get { return GetPositionValue(); }
            set { SetPositionValue(value); }
        }

        public PositionLinker(IReadOnlyList<Position> positionsToLink)
        {
            SetPositionList(positionsToLink);
        }

        public void SetPositionList(IReadOnlyList<Position> positionsToLink)
        {
            positionsToLink.ThrowIfNull("positionsToLink");

            if (positionsToLink.Count < 1)
                throw new ArgumentException("PositionLinker : The list given in parameter must have at least one position in it");

            // Unsubscribes from the old list before replacing it; otherwise the old positions
            // would keep forwarding their events.
            UnregisterToPositions();

            _positionsToLink = positionsToLink;

            RegisterToPositions();
        }

        public void Dispose()
        {
            UnregisterToPositions();
        }

        private void UnregisterToPositions()
        {
            if (_positionsToLink == null)
                return;

            foreach (Position position in _positionsToLink)
            {
                position.PositionChanged -= OnChildPositionChanged;
            }
        }

        private void RegisterToPositions()
        {
            foreach (Position position in _positionsToLink)
            {
                position.PositionChanged += OnChildPositionChanged;
            }
        }

        private double GetPositionValue()
        {
            return FirstPosition.Value;
        }

        private void SetPositionValue(double value)
        {
            // Every position gets the same value; the first one is what Value returns afterwards.
            foreach (Position position in _positionsToLink)
            {
                position.Value = value;
            }

            // The flag is set only around TriggerPositionNotify; events raised during the Value
            // assignments above are forwarded as usual.
            _settingChildren = true;
            TriggerPositionNotify();
            _settingChildren = false;
        }

        private void TriggerPositionNotify()
        {
            foreach (Position position in _positionsToLink)
            {
                position.TriggerPositionChanged();
            }
        }

        private void OnChildPositionChanged(object sender, double e)
        {
            // Notifications raised by this linker's own write are dropped here; with three
            // positions, one write produces three PositionChanged events and none of them is
            // forwarded.
            if (_settingChildren)
                return;

            ChildPositionChangedFromAnExternalSet?.Invoke(this, e);
        }
    }
}
