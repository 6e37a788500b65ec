/*
 * Delegate that maps a group identifier to a Technology value.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming
{
    public delegate Technology GetConnectorTypeHandler(GroupIdentifier groupId);
}
