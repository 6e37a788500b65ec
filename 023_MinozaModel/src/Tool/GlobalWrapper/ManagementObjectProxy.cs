/*
 * Adds the WMI object's relative path to ManagementBaseObjectProxy, passing the same object to the
 * base so property lookups and RelativePath read one instance.
 */
using System.Management;

namespace Minoza.Model.Tool.GlobalWrapper
{

    internal sealed class ManagementObjectProxy : ManagementBaseObjectProxy, IManagementObject
    {
        private readonly ManagementObject _managementObject;
        public string RelativePath => _managementObject.Path.RelativePath;

        public ManagementObjectProxy(ManagementObject managementObject)
            : base(managementObject)
        {
            _managementObject = managementObject;
        }
    };

}
