using System;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Carries the context group that was added.
    /// </summary>
    internal class GroupAddedEventArgs : EventArgs
    {
        public GroupAddedEventArgs(IContextGroup group)
        {
            Group = group;
        }

        public IContextGroup Group { get; }
    }
}
