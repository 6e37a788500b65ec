using System.Collections.Generic;
using BaseUtil.Net.Utilities;

namespace Minoza.Model.Tool
{
    /// <summary>
    ///     Represents a strongly typed list of <see cref="PropertyChangeActionTrigger" />.
    /// </summary>
    /// <seealso cref="List{PropertyChangeActionTrigger}" />
    internal class PropertyChangedActionTriggerCollection : List<PropertyChangeActionTrigger>
    {
        /// <summary>
        ///     Stop listening to all <see cref="PropertyChangeActionTrigger" />
        /// </summary>
        public void StopAllListening()
        {
            // Disposing a trigger is how it stops listening; the triggers stay in the list
            // afterwards.
            foreach (var trigger in this)
            {
                trigger.Dispose();
            }
        }

        /// <summary>
        ///     Clear and stop listening to all <see cref="PropertyChangeActionTrigger" />.
        /// </summary>
        public void ClearAndStopAllListening()
        {
            // Dispose first, then clear; clearing first would drop the triggers without ever
            // disposing them.
            StopAllListening();
            Clear();
        }
    }
}
