/*
 * Empty type whose only member is a parameterless constructor, so instances carry no data.
 */
namespace Minoza.Domain.Setup.Probe
{
    public class TransducerConventional
    {
        public TransducerConventional()
        {
        }
    }
}
