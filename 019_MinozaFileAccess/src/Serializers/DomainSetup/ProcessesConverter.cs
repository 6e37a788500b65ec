/*
 * Turns the first device setup's context groups into domain processes, plain groups first and then
 * full matrix capture groups, each with one copy of the group's soft gain per context setup.
 */
using Minoza.Domain.Setup.Process;
using System.Collections.Generic;
using Minoza.BusinessCore.Setup;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    public static class ProcessesConverter
    {
        public static List<Domain.Setup.Process.Process> ConvertProcesses(BusinessSetup businessSetup)
        {
            List<Domain.Setup.Process.Process> processes = new List<Domain.Setup.Process.Process>();

            // Only the device at index 0 is read.
            foreach (var cgs in businessSetup.DeviceSetups[0].ContextGroupSetups)
            {
                processes.Add(ConvertProcess(cgs.ID, cgs.ContextSetups.Count, cgs.SoftGain));
            }

            foreach (var cgs in businessSetup.DeviceSetups[0].FullMatrixCaptureTechnology.ContextGroupSetups)
            {
                processes.Add(ConvertProcess((uint)cgs.Identifier, cgs.ContextSetups.Count, cgs.SoftGain));
            }

            return processes;
        }
        public static Domain.Setup.Process.Process ConvertProcess(uint id, int count, double softGain)
        {

            var gains = new List<double>();

            // Count 3 with soft gain 1.5 gives [1.5, 1.5, 1.5]; a zero or negative count gives an
            // empty list.
            for (int i = 0; i < count; i++)
            {
                gains.Add(softGain);
            }

            // The group id becomes both the process id and the input data group id.
            return new Domain.Setup.Process.Process() { id = id, inputDataGroupId = id, analysisBeamGain = new AnalysisGain() { gains = gains } };
        }
    }
}
