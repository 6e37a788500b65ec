/*
 * Holds up to four optional callbacks, one each for start, end, resolution and count changes, and
 * runs the matching one when its Invoke method is called.
 */
using System;

namespace Minoza.BusinessCore.Mechanical
{
    internal sealed class AxisChangeListener
    {
        private readonly Action _startChangedHandler;
        private readonly Action _endChangedHandler;
        private readonly Action _resolutionChangedHandler;
        private readonly Action _countChangedHandler;

        /// <summary>
        /// Any handler may be null, and its Invoke method then does nothing, so a caller can
        /// register only the changes it cares about.
        /// </summary>
        public AxisChangeListener(Action startChangedHandler = null, Action endChangedHandler = null, Action resolutionChangedHandler = null, Action countChangedHandler = null)
        {
            _startChangedHandler = startChangedHandler;
            _endChangedHandler = endChangedHandler;
            _resolutionChangedHandler = resolutionChangedHandler;
            _countChangedHandler = countChangedHandler;
        }

        public void InvokeStartChanged()
        {
            _startChangedHandler?.Invoke();
        }

        public void InvokeEndChanged()
        {
            _endChangedHandler?.Invoke();
        }

        public void InvokeResolutionChanged()
        {
            _resolutionChangedHandler?.Invoke();
        }

        public void InvokeCountChanged()
        {
            _countChangedHandler?.Invoke();
        }
    }
}
