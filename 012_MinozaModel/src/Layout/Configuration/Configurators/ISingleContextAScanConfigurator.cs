/*
 * An A-scan configurator for a single context whose A-scan synchronization type can be set.
 */
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal partial interface ISingleContextAScanConfigurator : IConfigurator
    {
        void SetAScanSynchronization(AScanSynchronizationType aScanSynchronization);
    }
}
