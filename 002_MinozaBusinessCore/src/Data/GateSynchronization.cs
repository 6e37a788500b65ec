/*
 * Holds gate windows and absolute timing values for one synchronization: a private window list,
 * filled through AddRange, emptied through Clear and exposed read-only, plus settable crossing,
 * A-scan and I-window positions.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    internal sealed class GateSynchronization : IGateSynchronization
    {
        // Attributes
        private readonly List<GateWindow> _gateWindows = new List<GateWindow>();

        // Properties
        public IReadOnlyList<IGateWindow> GateWindows => _gateWindows;

        public float AbsoluteICrossingPosition { get; set; }

        public float AbsoluteICrossingPositionInSeconds { get; set; }

        public float AbsoluteAscanStartInSeconds { get; set; }

        public float AbsoluteAscanRangeInSeconds { get; set; }

        public float AbsoluteIStartPositionInSeconds { get; set; }

        public float AbsoluteIEndPositionInSeconds { get; set; }

        /// <summary>
        /// Derived on each read rather than stored, so it always matches start and end; e.g. start
        /// 2.0e-6 and end 5.0e-6 give 3.0e-6.
        /// </summary>
        public float AbsoluteIRangeInSeconds { get => AbsoluteIEndPositionInSeconds - AbsoluteIStartPositionInSeconds; }

        // Constructors
        public GateSynchronization() {}

        public GateSynchronization(GateSynchronization other)
        {
            // Copies the list but not the windows: both instances then share the same GateWindow
            // objects, so limits set through one are seen through the other.
            _gateWindows.AddRange(other._gateWindows);
            AbsoluteICrossingPosition = other.AbsoluteICrossingPosition;
            AbsoluteICrossingPositionInSeconds = other.AbsoluteICrossingPositionInSeconds;
            AbsoluteAscanStartInSeconds = other.AbsoluteAscanStartInSeconds;
            AbsoluteAscanRangeInSeconds = other.AbsoluteAscanRangeInSeconds;
            AbsoluteIStartPositionInSeconds = other.AbsoluteIStartPositionInSeconds;
            AbsoluteIEndPositionInSeconds = other.AbsoluteIEndPositionInSeconds;
        }

        // Methods
        public void AddRange(IEnumerable<GateWindow> gateWindows)
        {
            _gateWindows.AddRange(gateWindows);
        }

        public void Clear()
        {
            _gateWindows.Clear();
        }
    }
}
