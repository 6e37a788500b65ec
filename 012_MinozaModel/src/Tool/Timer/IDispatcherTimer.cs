/*
 * Timer abstraction that raises Tick and can be started, stopped and restarted.
 */
using System;

namespace Minoza.Model.Tool.Timer
{
    public interface IDispatcherTimer
    {
        event EventHandler Tick;

        void Start();
        void Stop();
        void Restart();
    }
}
