/*
 * Wraps a WMI ManagementBaseObject behind IManagementBaseObject, passing property lookups by name
 * straight to it, so an unknown name behaves as it does on the wrapped object.
 */
using System.Management;

namespace Minoza.Model.Tool.GlobalWrapper
{
    internal class ManagementBaseObjectProxy : IManagementBaseObject
    {
        private readonly ManagementBaseObject _managementBaseObject;

        public ManagementBaseObjectProxy(ManagementBaseObject managementBaseObject)
        {
            _managementBaseObject = managementBaseObject;
        }

        public object GetPropertyValue(string propertyName)
        {
            return _managementBaseObject.GetPropertyValue(propertyName);
        }
    }
}
