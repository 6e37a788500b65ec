using System;

namespace Minoza.Model.Layout.Axes
{
    /// <summary>
    /// An axis indicator that its owning collection disposes.
    /// </summary>
    internal interface IInternalAxisIndicator : IAxisIndicator, IDisposable
    {
    }
}
