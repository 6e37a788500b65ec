/*
 * A publisher whose Publish call does nothing, shared through a single static instance.
 */
namespace Minoza.BusinessCore.Data.Process
{
    internal class NullDataPublisher : IDataPublisher
    {
        internal static NullDataPublisher Instance = new NullDataPublisher();

        public void Publish()
        { }
    }
}
