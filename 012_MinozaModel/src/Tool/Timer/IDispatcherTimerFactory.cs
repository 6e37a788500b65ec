/*
 * Creates a new dispatcher timer that uses the given interval.
 */
using System;

namespace Minoza.Model.Tool.Timer
{
    public interface IDispatcherTimerFactory
    {
        IDispatcherTimer CreateNew(TimeSpan interval);
    }
}
