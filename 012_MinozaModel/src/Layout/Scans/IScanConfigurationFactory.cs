/*
 * Creates typed scan configurations without a group, for a given group id, or for the current
 * group.
 */
namespace Minoza.Model.Layout.Scans
{
    internal interface IScanConfigurationFactory
    {
        T CreateNoGroup<T>() where T : IScanConfiguration;

        T Create<T>(uint targetGroupId) where T : IScanConfiguration;

        T CreateForCurrentGroup<T>(out uint currentGroupId) where T : IScanConfiguration;
    }
}
