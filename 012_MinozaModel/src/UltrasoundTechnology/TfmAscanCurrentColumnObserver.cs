/*
 * Tracks the computation-zone column nearest to the current position value and publishes it. The
 * constructor subscribes to position changes and computes the initial index without raising an
 * event. Each position change recomputes the index and raises ColumnChanged with it.
 * UpdateCurrentColumnIndex does the same from the stored position without waiting for a change.
 */
using System;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Position;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Class that observer and provide <see cref="int">column</see> of A-scan selected for TFM. 
    /// The column is based on position.
    /// </summary>
    internal sealed class TfmAScanCurrentColumnObserver : ICurrentColumnUpdater
    {
        #region ICurrentColumnObserver

        public event EventHandler<ColumnChangedEventArgs> ColumnChanged;

        public int CurrentColumnIndex { get; private set; }
        #endregion ICurrentColumnObserver


        public TfmAScanCurrentColumnObserver(IComputationZone computationZone, Position.Position position)
        {
            computationZone.ThrowIfNull();
            position.ThrowIfNull();

            _computationZone = computationZone;
            _position        = position;

            _position.PositionChanged += OnPositionChanged;
            // No handler can be attached yet, so the initial index is set silently.
            UpdateColumnIndexAtCursorPosition(_position.Value);
        }

        public double CurrentIndexPosition => _position.Value;

        #region IDisposable implementation
        /// <summary>
        /// Detaching stops the position from calling into this object after disposal.
        /// </summary>
        public void Dispose()
        {
            _position.PositionChanged -= OnPositionChanged;
        }
        #endregion IDisposable implementation

        public void UpdateCurrentColumnIndex()
        {
            UpdateColumnIndexAtCursorPosition(_position.Value);
            RaiseColumnChanged();
        }

        private void OnPositionChanged(object sender, double e)
        {
            // The event argument is used instead of reading _position again.
            UpdateColumnIndexAtCursorPosition(e);
            RaiseColumnChanged();
        }

        private void UpdateColumnIndexAtCursorPosition(double indexPosition)
        {
            CurrentColumnIndex = _computationZone.FindNearestColumnIndex(indexPosition);
        }

        private void RaiseColumnChanged()
        {
            // A new args object is created on each raise, holding the index as it is at that
            // moment.
            ColumnChanged?.Invoke(this, new ColumnChangedEventArgs()
                                        {
                                            ColumnIndex = CurrentColumnIndex
                                        });
        }

        #region Private fields

        private readonly IComputationZone _computationZone;

        private readonly Position.Position _position;
        #endregion Private fields
    }

    /// <summary>
    /// Carries the nearest column index computed at the time of the raise.
    /// </summary>
    internal class ColumnChangedEventArgs : EventArgs
    {
        public int ColumnIndex { get; set; }
    }
}
