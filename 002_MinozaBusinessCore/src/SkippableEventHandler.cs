/*
 * Wraps an event handler so it can be muted: Skip sets a flag and returns a disposer that restores
 * the earlier value, so nested scopes disposed in reverse order stay muted until the outermost
 * ends. HandleEvent forwards only while not skipping.
 */
using System;
using BaseUtil.Net.Disposable;

namespace Minoza.BusinessCore
{
    public class SkippableEventHandler<TEventArgs>
    {
        private bool _skipping;

        private readonly EventHandler<TEventArgs> _target;

        public SkippableEventHandler(EventHandler<TEventArgs> target)
        {
            _target = target;
        }

        public DelegatedDisposer Skip()
        {
            var wasSkipping = _skipping;
            _skipping = true;
            return new DelegatedDisposer(() => _skipping = wasSkipping);
        }

        public void HandleEvent(object sender, TEventArgs arg)
        {
            if (!_skipping)
            {
                _target?.Invoke(sender, arg);
            }
        }
    }
}
