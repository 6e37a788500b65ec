namespace Minoza.Model.Tool
{
    /// <summary>
    /// A simple state restorer mechanism.
    /// </summary>
    internal interface IStateRestorer
    {
        /// <summary>
        /// Restore the state.
        /// </summary>
        void Restore();
    }
}
