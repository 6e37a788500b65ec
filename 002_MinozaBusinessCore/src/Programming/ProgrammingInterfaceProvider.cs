/*
 * Builds the programming interface used to program one acquisition group, choosing between the
 * conventional and phased-array configurations of the ultrasound data producer. Both overloads
 * first turn the group's ProgrammingIndex into data layer context ids through the context adapter,
 * then pass those ids to the chosen configuration's GetProgrammer. When Statistics.IsEnabled, the
 * programmer is wrapped in TimedProgramming; otherwise it is returned as it is. The two delegates
 * given to the constructor decide the branch, so they must answer for every group that reaches
 * this class.
 */
using System.Collections.Generic;

using HALServiceGatewayBridge;

using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming
{
    internal class ProgrammingInterfaceProvider
    {
        private readonly IUltrasoundDataProducer _ultrasoundDataProducer;
        private readonly BusinessGroupToDataLayerContextAdapter _toDataLayerContextAdapter;
        private readonly GetConnectorTypeHandler _getConnectorType;
        private readonly GetGroupTypeHandler _getGroupType;

        public ProgrammingInterfaceProvider(
            IUltrasoundDataProducer ultrasoundDataProducer,
            BusinessGroupToDataLayerContextAdapter toDataLayerContextAdapter,
            GetConnectorTypeHandler getConnectorType,
            GetGroupTypeHandler getGroupType)
        {
            _ultrasoundDataProducer = ultrasoundDataProducer;
            _toDataLayerContextAdapter = toDataLayerContextAdapter;
            _getConnectorType = getConnectorType;
            _getGroupType = getGroupType;
        }

        /// <summary>
        /// Programs every data layer context mapped to the group. The conventional configuration is
        /// used only when both the group type and the connector type are ConventionalUltrasound;
        /// any other combination, such as a conventional group on a phased-array connector, goes to
        /// the phased-array configuration.
        /// </summary>
        public virtual IProgramming GetProgrammingInterface(GroupIdentifier groupId)
        {
            var dataLayerIds = GetDataLayerContextIdList(groupId);

            if (_getGroupType(groupId) == Technology.ConventionalUltrasound && _getConnectorType(groupId) == Technology.ConventionalUltrasound)
            {
                if (Statistics.IsEnabled)
                {
                    return new TimedProgramming(_ultrasoundDataProducer.Configuration.ConventionalConfig.GetProgrammer(dataLayerIds));
                }

                return _ultrasoundDataProducer.Configuration.ConventionalConfig.GetProgrammer(dataLayerIds);
            }
            else
            {
                if (Statistics.IsEnabled)
                {
                    return new TimedProgramming(_ultrasoundDataProducer.Configuration.PhasedArrayConfig.GetProgrammer(dataLayerIds));
                }

                return _ultrasoundDataProducer.Configuration.PhasedArrayConfig.GetProgrammer(dataLayerIds);
            }
        }
        /// <summary>
        /// Programs one context of the group. contextId is an offset from the group's first data
        /// layer context, so the programmer receives a one-entry list. The same branch rule as the
        /// other overload picks the configuration.
        /// </summary>
        public virtual IProgramming GetProgrammingInterface(GroupIdentifier groupId, uint contextId)
        {

            if (_getGroupType(groupId) == Technology.ConventionalUltrasound && _getConnectorType(groupId) == Technology.ConventionalUltrasound)
            {
                if (Statistics.IsEnabled)
                {
                    return new TimedProgramming(_ultrasoundDataProducer.Configuration.ConventionalConfig.GetProgrammer(new List<ushort>() { (ushort)GetDataLayerContextIdOfGroup(groupId, contextId) }));
                }

                return _ultrasoundDataProducer.Configuration.ConventionalConfig.GetProgrammer(new List<ushort>() { (ushort)GetDataLayerContextIdOfGroup(groupId, contextId) });
            }
            else
            {
                if (Statistics.IsEnabled)
                {
                    return new TimedProgramming(_ultrasoundDataProducer.Configuration.PhasedArrayConfig.GetProgrammer(new List<ushort>() { (ushort)GetDataLayerContextIdOfGroup(groupId, contextId) }));
                }

                return _ultrasoundDataProducer.Configuration.PhasedArrayConfig.GetProgrammer(new List<ushort>() { (ushort)GetDataLayerContextIdOfGroup(groupId, contextId) });
            }
        }


        /// <summary>
        /// Expands the adapter's first and last ids into an inclusive list. For first 4 and last 6
        /// the loop adds 4, 5 and 6, giving three entries.
        /// </summary>
        public List<ushort> GetDataLayerContextIdList(GroupIdentifier groupId)
        {
            uint firstToDataLayerContextId;
            uint lastToDataLayerContextId;
            _toDataLayerContextAdapter.BusinessGroupToDataLayerContextFirstAndLast((int)groupId.ProgrammingIndex, out firstToDataLayerContextId, out lastToDataLayerContextId);
            var dataLayerIds = new List<ushort>();
            for (ushort index = (ushort)firstToDataLayerContextId; index < (lastToDataLayerContextId + 1); index++)
            {
                dataLayerIds.Add(index);
            }
            return dataLayerIds;
        }

        /// <summary>
        /// Maps a group-relative context to an absolute data layer id by adding it to the group's
        /// first id. For first 4 and contextId 2 the result is 6.
        /// </summary>
        public uint GetDataLayerContextIdOfGroup(GroupIdentifier groupId, uint contextId)
        {
            uint firstToDataLayerContextId;
            uint lastToDataLayerContextId;
            _toDataLayerContextAdapter.BusinessGroupToDataLayerContextFirstAndLast((int)groupId.ProgrammingIndex, out firstToDataLayerContextId, out lastToDataLayerContextId);
            return firstToDataLayerContextId + contextId;
        }
    }
}
