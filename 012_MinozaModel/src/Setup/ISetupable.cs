namespace Minoza.Model.Setup
{
    /// <summary>
    /// Something that can be extracted and applied with setup settings.
    /// </summary>
    /// <typeparam name="T">The settings type.</typeparam>
    internal interface ISetupable<T>
    {
        /// <summary>
        /// Extracts a setup from the system.
        /// </summary>
        /// <returns>The extracted setup.</returns>
        T ExtractSetup();

        /// <summary>
        /// Applies the specified setup to the system.
        /// </summary>
        void ApplySetup(T newSetup);

        /// <summary>
        /// Compares the given setup with the current state of the system.
        /// </summary>
        bool CompareSetup(T setupToCompare);
    }
}
