using System;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology.Gate;
using CScanDataType = Minoza.DataComponent.CScanDataType;

namespace Minoza.BusinessCore.Pipeline.Configuration
{
    internal static class GateConfigurationToCScanDataTypeConverter
    {
        public static CScanDataType Convert(DataType dataType, GateEventType? optionalGateEventType, bool isSynchroOnGateI)
        {
            if (dataType == DataType.Amplitude)
            {
                return CScanDataType.None;
            }

            // Peak gates give amplitude percentage; any other or missing event type gives time of
            // flight.
            if (optionalGateEventType == GateEventType.Peak)
            {
                return isSynchroOnGateI ? CScanDataType.PercentageSynchronizedOnGateI : CScanDataType.PercentageOnGateI;
            }

            return isSynchroOnGateI ? CScanDataType.TOFSynchronizedOnGateI : CScanDataType.TOFOnGateI;
        }
        
    }
}
