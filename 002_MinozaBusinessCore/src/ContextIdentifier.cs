/*
 * Value-type key pairing a group ID with a context ID.
 */
namespace Minoza.BusinessCore
{
    public struct ContextIdentifier
    {
        public uint GroupId { get; set; }
        public uint ContextId { get; set; }
    }
}
