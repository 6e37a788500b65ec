namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// Interface of the UltrasoundAxisBufferResizer class
    /// </summary>
    internal interface IUltrasoundAxisBufferResizer
    {
        /// <summary>
        /// Change the Source A-Scan.
        /// </summary>
        void ChangeSourceAScan(IAScan aScan);
    }
}
