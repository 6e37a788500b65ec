/*
 * Value-type key pairing a group ID with a row ID.
 */
namespace Minoza.BusinessCore
{
    internal struct RowIdentifier
    {
        public uint GroupId { get; set; }
        public uint RowId { get; set; }
    }
}
