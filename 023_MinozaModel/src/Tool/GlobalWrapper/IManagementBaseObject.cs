using System.Management;

namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Wrapper over ManagementBaseObject.
    /// </summary>
    public interface IManagementBaseObject
    {
        /// <summary>
        /// Wrapper over ManagementObject.GetPropertyValue.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        object GetPropertyValue(string propertyName);
    }
}
