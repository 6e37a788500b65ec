namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Keeps the pulsers and receivers of all total focusing method context groups aligned with one
    /// group's full matrix capture settings, then completes the context group update.
    /// </summary>
    internal interface ITFMGroupsSynchronizer
    {
        /// <summary>
        /// Updates all non clear context groups to the contexts's input settings's number of pulsers 
        /// by copying them from the input contexts's settings. 
        /// Pulsers are added from the head or deleted from the tail.
        /// </summary>
        /// <param name="fmcSettings">FMC settings to propagate.</param>
        void SynchronizePulsers(IFullMatrixCaptureSettings fmcSettings);

        /// <summary>
        /// Updates all non clear context groups to the contexts's input settings's number of receivers 
        /// by copying them from the input contexts's settings. 
        /// Receivers are added from the head or deleted from the tail.
        /// </summary>
        /// <param name="fmcSettings">FMC settings to propagate.</param>
        void SynchronizeReceivers(IFullMatrixCaptureSettings fmcSettings);

        /// <summary>
        ///     Returns the maximum pulser count after the contexts group are updated,
        ///     with the given context operation trigger.
        /// </summary>
        /// <param name="fmcSettings">The FMC settings.</param>
        /// <returns>The maximum pulser count.</returns>
        int GetGroupsMinimumPulserCount(IFullMatrixCaptureSettings fmcSettings);

        /// <summary>
        /// Finalize the contexts the contexts group 
        /// following the context operation that triggered the update.
        /// </summary>
        /// <param name="shouldCombineSettings">True if we should combine settings (Use default or restore last contexts combination)</param>
        /// <param name="clearData">False to optimize TCG</param>
        /// <param name="updateDataArea">Tells if DataArea must be updated.</param>
        void FinalizeContextGroupsUpdate(bool shouldCombineSettings, bool clearData, bool updateDataArea);
    }
}
