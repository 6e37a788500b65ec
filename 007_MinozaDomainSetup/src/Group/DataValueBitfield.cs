/*
 * Has no properties; Status refers to it as its data value.
 */
namespace Minoza.Domain.Setup.Group
{
    public class DataValueBitfield
    {
    }
}
