/*
 * Copies the identity, version, compatibility and type of one hardware bridge component into
 * get-only properties when constructed, so later reads do not go back to the bridge.
 */
namespace Minoza.BusinessCore.PlatformAccess
{
    using Minoza.Model.PlatformAccess;

    /// <summary>
    /// Component and its version info.
    /// </summary>
    public class ComponentInfo : IComponentInfo
    {
        public ulong Id { get; }

        public string Name { get; }

        public string Version { get; }

        public string Compatibility { get; }

        public AboutComponentType ComponentType { get; }

        public ComponentInfo(global::HALServiceGatewayBridge.IComponentInfo component)
        {
            Id = component.Id;
            Name = component.Name;
            Version = component.Version;
            Compatibility = component.Compatibility;
            // The bridge's component type is cast by its numeric value, so both enums must keep
            // matching underlying values.
            ComponentType = (AboutComponentType)component.ComponentType;
        }
    }
}
