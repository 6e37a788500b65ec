/*
 * Delegate with the same signature as GetConnectorTypeHandler, mapping a group identifier to a
 * Technology.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming
{
    public delegate Technology GetGroupTypeHandler(GroupIdentifier groupId);
}
