namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Wrapper over ManagementObject.
    /// </summary>
    public interface IManagementObject : IManagementBaseObject
    {
        /// <summary>
        /// Used to retrieve the relative path of the ManagementPath object.
        /// </summary>
        string RelativePath { get; }
    }
}
