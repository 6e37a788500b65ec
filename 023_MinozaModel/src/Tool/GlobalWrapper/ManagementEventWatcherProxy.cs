/*
 * Starts a WMI event watcher for a query and hands each arriving event's TargetInstance, wrapped
 * in a ManagementBaseObjectProxy, to the caller's handler; the returned IDisposable ends the
 * watch.
 */
using System;
using System.Management;

namespace Minoza.Model.Tool.GlobalWrapper
{
    public sealed class ManagementEventWatcherProxy : IManagementEventWatcher
    {
        private class DisposableManagementEventWatcher : IDisposable
        {
            private readonly ManagementEventWatcher _managementEventWatcher;
            private readonly EventArrivedEventHandler _subscribedHandler;
            public DisposableManagementEventWatcher(ManagementEventWatcher managementEventWatcher, EventArrivedEventHandler subscribedHandler)
            {
                _managementEventWatcher = managementEventWatcher;
                _subscribedHandler = subscribedHandler;
            }

            public void Dispose()
            {
                // The handler is detached before Stop and Dispose so no further events reach it;
                // delegates made from the same local function and closure compare equal, so this
                // removes the one added.
                _managementEventWatcher.EventArrived -= _subscribedHandler;
                _managementEventWatcher.Stop();
                _managementEventWatcher.Dispose();
            }
        }

        public IDisposable StartWatching(string eventQueryString, Action<IManagementBaseObject> handler)
        {
            void OnEventArrived(object sender, EventArrivedEventArgs e)
            {
                // Expects the event to carry a TargetInstance property, as instance creation,
                // deletion and modification events do; the handler runs on the thread that raises
                // EventArrived.
                var target = new ManagementBaseObjectProxy((ManagementBaseObject)e.NewEvent["TargetInstance"]);
                handler(target);
            }

            var disposableManagementEventWatcher = new ManagementEventWatcher(eventQueryString);
            disposableManagementEventWatcher.EventArrived += OnEventArrived;
            disposableManagementEventWatcher.Start();
            return new DisposableManagementEventWatcher(disposableManagementEventWatcher, OnEventArrived);
        }
    }
}
