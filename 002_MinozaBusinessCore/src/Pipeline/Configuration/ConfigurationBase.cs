/*
 * Base for pipeline configurations; subclasses set the protected Type to tag their kind.
 */
namespace Minoza.BusinessCore.Pipeline.Configuration
{
    public abstract class ConfigurationBase
    {
        public enum ConfigurationType
        {
            PhasedArray,
            TotalFocusingMethod
        }

        public ConfigurationType Type { get; protected set; }
    }
}
