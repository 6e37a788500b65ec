namespace Minoza.BusinessCore.Setup.Enums
{
    /// <summary>
    /// SingleMatrixArray is last at 6, after SingleElement at 4 and DualElement at 5, so it stays
    /// there.
    /// </summary>
    public enum ProbeConfigurationType
    {
        SingleLinearArray,
        DualLinearArray,
        DualLinearCorrosion,
        DualMatrixArray,
        SingleElement,
        DualElement,
        SingleMatrixArray,
        /// <summary>No configuration (the model's counterpart, which the setup conversion pairs by name).</summary>
        None
    }
}
