/*
 * Measures how long each programming-interface lookup of the base provider takes and adds the time
 * to the shared Statistics instance, with group-only lookups and group-plus-context lookups
 * counted separately. Both overrides restart the one stopwatch, call the base lookup, record the
 * elapsed time, then return the base result unchanged.
 */
using System.Diagnostics;
using HALServiceGatewayBridge;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Utils;

namespace Minoza.BusinessCore.Diagnostic
{
    internal class TimedProgrammingInterfaceProvider : ProgrammingInterfaceProvider
    {
        /// <summary>
        /// A single stopwatch for the instance, reused by both overrides; Restart sets it to zero
        /// and starts it again on each call.
        /// </summary>
        private readonly Stopwatch _watch;

        /// <summary>
        /// construct the timed programming interface provider instance
        /// </summary>
        /// <param name="ultrasoundDataProducer"> the ultrasound data producer</param>
        /// <param name="toDataLayerContextAdapter"> the context adapter</param>
        /// <param name="getConnectorType">the connector type getter</param>
        /// <param name="getGroupType">the group type getter</param>
        public TimedProgrammingInterfaceProvider(
            IUltrasoundDataProducer ultrasoundDataProducer,
            BusinessGroupToDataLayerContextAdapter toDataLayerContextAdapter,
            GetConnectorTypeHandler getConnectorType,
            GetGroupTypeHandler getGroupType)
            : base(
            ultrasoundDataProducer,
            toDataLayerContextAdapter,
            getConnectorType,
            getGroupType
            )
        {
            _watch = new Stopwatch();
        }

        public override IProgramming GetProgrammingInterface(GroupIdentifier groupId)
        {
            _watch.Restart();
            var result = base.GetProgrammingInterface(groupId);
            // Elapsed is read only after the base call returns, so a base call that throws records
            // nothing.
            Statistics.Instance.AddGetProgrammingInterfaceGroup(_watch.Elapsed);

            return result;
        }

        public override IProgramming GetProgrammingInterface(GroupIdentifier groupId, uint contextId)
        {
            _watch.Restart();
            var result = base.GetProgrammingInterface(groupId, contextId);
            // Recorded under the context counter, kept apart from the group-only timing above.
            Statistics.Instance.AddGetProgrammingInterfaceContext(_watch.Elapsed);

            return result;
        }
    }
}
