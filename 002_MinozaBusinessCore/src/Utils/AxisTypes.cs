namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Dimensions of a data-layer position: the scan axis comes first.
    /// </summary>
    internal enum AxisTypes
    {
        ScanAxis = 0,
    }
}
