namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// This interface is used on elements that are a kind of setup provider.
    /// Internally, a setup provider can be a concrete element that represents a setup,
    /// or an element that controls setup provider using a kind of "filtering" mechanism
    /// which will use setup providor to transform them into a single setup by merging them
    /// into a single one.
    /// This cannot be made public since many Setup types are duplicates of model descirptors, and change
    /// could break binary compatibility without warning
    /// </summary>
    /// <typeparam name="T">Type of the setup being provided</typeparam>
    internal interface ISetupable<T>
    {
        /// <summary>
        /// Returns a snapshot of the current state; that snapshot can later be passed to
        /// CompareSetupAndRaise or ApplySetup.
        /// </summary>
        T ExtractSetup();

        /// <summary>
        /// Compares the current state with a backup from ExtractSetup and raises notifications for
        /// the differences.
        /// </summary>
        void CompareSetupAndRaise(T backup);

        void ApplySetup(T newSetup);
    }
}
