using System;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// Internal layout that follows current group changes. Disposable.
    /// </summary>
    public interface IInternalLayout : ILayout, IDisposable
    {
        void ChangeCurrentGroup();
    }
}
