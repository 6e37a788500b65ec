/*
 * Emulates the scan deck's lights and button in memory. Each light setter queues its property
 * update and the following LightChanged event onto the dispatcher passed to the constructor, so
 * subscribers are notified on that dispatcher's thread. The button triggers restart a shared
 * stopwatch and record whether the press was long. The read methods report a pulse only for the
 * matching press kind, and only while the elapsed time is within ButtonClickPulseDurationInMs.
 */
using System;
using System.Diagnostics;
using System.Windows.Threading;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Emulator singleton to be used to emulate the hydra's scan deck lights and button
    /// </summary>
    public class HydraScanDeckEmulator : IHydraScanDeckEmulator
    {
        private readonly Dispatcher _mainThreadDispatcher;

        public bool BlueLightOn { get; private set; }
        public bool GreenLightOn { get; private set; }
        public bool YellowScanLightOn { get; private set; }
        public bool YellowIndexLightOn { get; private set; }
        public bool RedLightOn { get; private set; }

        /// <summary>
        /// A trigger starts this stopwatch and nothing stops it, so a pulse ends only by running
        /// out of time. Before the first trigger IsRunning is false, and both reads return false.
        /// </summary>
        private readonly Stopwatch _watch = new Stopwatch();
        /// <summary>
        /// Guards _watch and _longPress together, so a read never pairs a fresh restart with the
        /// previous press kind.
        /// </summary>
        private readonly object _lock = new object();
        private bool _longPress;

        public int ButtonClickPulseDurationInMs { get; set; } = 250;

        public HydraScanDeckEmulator(Dispatcher mainThreadDispatcher)
        {
            _mainThreadDispatcher = mainThreadDispatcher;
        }

        public event EventHandler LightChanged;

        public void SetBlueLight(bool on)
        {
            // InvokeAsync returns at once, so the property still holds its old value until the
            // dispatcher runs the queued action.
            _mainThreadDispatcher.InvokeAsync(() =>
            {
                BlueLightOn = on;
                LightChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        public void SetGreenLight(bool on)
        {
            _mainThreadDispatcher.InvokeAsync(() =>
            {
                GreenLightOn = on;
                LightChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        public void SetRedLight(bool on)
        {
            _mainThreadDispatcher.InvokeAsync(() =>
            {
                RedLightOn = on;
                LightChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        public void SetYellowScanLight(bool on)
        {
            _mainThreadDispatcher.InvokeAsync(() =>
            {
                YellowScanLightOn = on;
                LightChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        public void SetYellowIndexLight(bool on)
        {
            _mainThreadDispatcher.InvokeAsync(() =>
            {
                YellowIndexLightOn = on;
                LightChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        public void TriggerButtonShortPressPulse()
        {
            lock (_lock)
            {
                _watch.Restart();
                _longPress = false;
            }
        }

        public void TriggerButtonLongPressPulse()
        {
            lock (_lock)
            {
                _watch.Restart();
                _longPress = true;
            }
        }

        public bool ReadButtonShortPressPulse()
        {
            return ReadButtonPulse(false);
        }

        public bool ReadButtonLongPressPulse()
        {
            return ReadButtonPulse(true);
        }

        /// <summary>
        /// Reading does not consume the pulse, so repeated reads within the window all return true.
        /// Example with the default 250 ms: after TriggerButtonLongPressPulse,
        /// ReadButtonLongPressPulse returns true at 100 ms and false at 300 ms.
        /// ReadButtonShortPressPulse returns false throughout because the press kinds differ.
        /// </summary>
        private bool ReadButtonPulse(bool longPress)
        {
            lock (_lock)
            {
                if (longPress != _longPress)
                {
                    return false;
                }

                return _watch.IsRunning && _watch.ElapsedMilliseconds <= ButtonClickPulseDurationInMs;
            }
        }
    }
}
