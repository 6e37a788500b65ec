/*
 * Runs a WMI query and yields each ManagementObject result wrapped in a proxy; as an iterator, the
 * query runs only when enumeration starts, and again for each new enumeration.
 */
using System.Collections.Generic;
using System.Management;
using System.Linq;

namespace Minoza.Model.Tool.GlobalWrapper
{
    public sealed class ManagementObjectSearcherProxy : IManagementObjectSearcher
    {
        public IEnumerable<IManagementObject> Get(string queryString)
        {
            var searcher = new ManagementObjectSearcher(queryString);

            foreach (var drive in searcher.Get().OfType<ManagementObject>())
            {
                var managementObjectProxy = new ManagementObjectProxy(drive);
                yield return managementObjectProxy;
            }
        }
    }
}
