using System.Collections.Generic;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool
{
    /// <summary>
    ///     Represents a <see cref="IStateRestorer" /> that restores all it's children restorers when <see cref="Restore" />
    ///     is called.
    /// </summary>
    /// <seealso cref="List{IStateRestorer}" />
    /// <seealso cref="IStateRestorer" />
    internal class StateRestorerComposite : List<IStateRestorer>, IStateRestorer
    {
        /// <summary>
        ///     Calls <see cref="IStateRestorer.Restore" /> on its children.
        /// </summary>
        public void Restore()
        {
            foreach (var restorer in this)
            {
                // Null entries in the list are skipped rather than throwing.
                restorer?.Restore();
            }
        }
    }
}
