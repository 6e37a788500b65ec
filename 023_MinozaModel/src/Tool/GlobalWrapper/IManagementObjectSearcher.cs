using System.Collections.Generic;
using System.Management;

namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Wrapper over ManagementObject.
    /// </summary>
    public interface IManagementObjectSearcher
    {
        /// <summary>
        /// Invokes the Get method of the ManagementObjectSearcher object to retrieve a collection of management objects based on the ObjectQuery and the ManagementScope.
        /// </summary>
        /// <param name="queryString">Query to execute.</param>
        IEnumerable<IManagementObject> Get(string queryString);
    }
}
