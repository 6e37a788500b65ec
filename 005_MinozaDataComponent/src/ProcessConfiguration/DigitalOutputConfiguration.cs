/*
 * Groups the coupling-check and overrun-check parameters of the digital output, building the
 * coupling check from the given context ids. Description and validation both hand off to the two
 * parameter objects. Clone works only on the thread that created the instance and returns a copy
 * whose parameter objects are their own clones.
 */
using Minoza.DataComponent.ProcessConfiguration.DigitalOutput;
using System.Collections.Generic;
using System;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class DigitalOutputConfiguration : IConfiguration<DigitalOutputConfiguration>
    {
        private readonly ThreadIdWatcher _watcher;

        public CouplingCheckParam CouplingCheckParam { get; private set; }

        public OverrunCheckParam OverrunCheckParam { get; private set; }

        public DigitalOutputConfiguration(ISwappableIdCollection contextIds)
        {
            _watcher = new ThreadIdWatcher();
            CouplingCheckParam = new CouplingCheckParam(contextIds);
            OverrunCheckParam = new OverrunCheckParam();
        }

        public DigitalOutputConfiguration Clone()
        {
            ValidateThread();
            // The constructor first builds fresh parameters from the same context ids, then the
            // initializer replaces both with clones, so the copy shares neither parameter object
            // with this instance.
            return new DigitalOutputConfiguration(CouplingCheckParam.ContextIds)
            {
                CouplingCheckParam = CouplingCheckParam.Clone(),
                OverrunCheckParam = OverrunCheckParam.Clone()
            };
        }

        public ISerializableDescription GetDescription()
        {
            var nodeName = "DigitalOutputConfiguration";

            List<ISerializableDescription> serializableDescriptions = new List<ISerializableDescription>
            {
                CouplingCheckParam.GetDescription(),
                OverrunCheckParam.GetDescription()
            };

            // Null leaves: the node carries only the two child descriptions.
            return new SerializableDescription(nodeName, null, serializableDescriptions);
        }

        public void Validate()
        {
            // Coupling is checked before overrun, so an exception here stops the overrun check
            // from running.
            CouplingCheckParam.Validate();
            OverrunCheckParam.Validate();
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }
    }
}
