/*
 * Configures a multi-context C-scan envelope: the source gate, the contexts, a data type with an
 * optional echo type, A-scan synchronization and an optional gate event type. It can also clear
 * the envelope and register a cycle data handler that returns a group data accessor. The aliases
 * fix DataType and GateEventType to the model's own types.
 */
using Minoza.DataComponent;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;
using System.Collections.Generic;
using GateId = Minoza.Model.UltrasoundTechnology.Gate.GateID;
using DataType = Minoza.Model.Data.DataType;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    interface IMultiContextCScanEnvelopeConfigurator
    {
        Boolean IsConfigurationApplied { get; }
        void SetSourceGate(GateId gateId);
        void SetContexts(IEnumerable<UInt32> contextIds);
        void SetDataType(DataType dataType, EchoType? echoType = null);
        void SetAScanSynchronization(AScanSynchronizationType aScanSynchronization);
        void ClearEnvelope();
        /// <summary>
        /// Accepts null, unlike ITotalFocusingMethodScanDataConfigurator.SetGateEventType.
        /// </summary>
        void SetGateEventType(GateEventType? gateEventType);

        IGroupDataAccessor RegisterCycleDataHandler(BusinessCore.Pipeline.DataConfiguration.BusinessCycleDataHandler dataHandler);
    }
}
