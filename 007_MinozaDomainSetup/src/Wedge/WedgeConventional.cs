/*
 * Empty type whose only member is a parameterless constructor, so instances carry no data.
 */
namespace Minoza.Domain.Setup.Wedge
{
    public class WedgeConventional
    {
        public WedgeConventional()
        {
        }
    }
}
