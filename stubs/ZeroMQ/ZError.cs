// Stand-in for the ZeroMQ binding clrzmq4 (namespace ZeroMQ): the error a send or a receive gives
// back instead of throwing.
namespace ZeroMQ
{
    public sealed class ZError
    {
        /// <summary>
        /// The operation could not be done now: nothing could be queued without waiting, or no
        /// message came before the receive time-out.
        /// </summary>
        public static readonly ZError EAGAIN = new ZError("EAGAIN");

        private ZError(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
