namespace Minoza.Model.Events
{
    using System;

    /// <summary>
    /// Event arguments to CurrentContextChanged event.
    /// </summary>
    public class CurrentContextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 1-based, Whole and positive ID of current context.
        /// </summary>
        public uint ContextID;

        /// <summary>
        /// Initializes a new instance of the CurrentContextChangedEventArgs class.
        /// </summary>
        /// <param name="contextID">1-based, Whole and positive ID of current context.</param>
        public CurrentContextChangedEventArgs(uint contextID)
        {
            // The value is stored as given; a zero passed in is kept, even though the field is
            // documented as 1-based.
            this.ContextID = contextID;
        }
    }
}
