// Stand-in for the ZeroMQ binding clrzmq4 (namespace ZeroMQ): a socket. The messaging itself is
// done by NetMQ, the managed port of ZeroMQ, so a request really travels over TCP.
using System;
using NetMQ;
using NetMQ.Sockets;

namespace ZeroMQ
{
    public sealed class ZSocket : IDisposable
    {
        private static readonly TimeSpan Infinite = TimeSpan.FromMilliseconds(-1);

        private readonly NetMQSocket _socket;

        public ZSocket(ZContext context, ZSocketType socketType)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            switch (socketType)
            {
                case ZSocketType.REQ:
                    _socket = new RequestSocket();
                    break;
                default:
                    throw new NotSupportedException(socketType.ToString());
            }
        }

        /// <summary>
        /// How long a receive waits for a message; a negative value waits for ever, as the binding
        /// does by default.
        /// </summary>
        public TimeSpan ReceiveTimeout { get; set; } = Infinite;

        public void Connect(string endpoint)
        {
            _socket.Connect(endpoint);
        }

        public void Disconnect(string endpoint)
        {
            _socket.Disconnect(endpoint);
        }

        public bool SendFrame(ZFrame frame, ZSocketFlags flags, out ZError error)
        {
            TimeSpan timeout = (flags & ZSocketFlags.DontWait) != 0 ? TimeSpan.Zero : Infinite;
            bool sent = _socket.TrySendFrame(timeout, frame.Data);
            frame.Dispose();
            error = sent ? null : ZError.EAGAIN;
            return sent;
        }

        public ZFrame ReceiveFrame(ZSocketFlags flags, out ZError error)
        {
            TimeSpan timeout = (flags & ZSocketFlags.DontWait) != 0 ? TimeSpan.Zero : ReceiveTimeout;
            if (_socket.TryReceiveFrameBytes(timeout, out byte[] data))
            {
                error = null;
                return new ZFrame(data);
            }

            error = ZError.EAGAIN;
            return null;
        }

        public void Dispose()
        {
            _socket.Dispose();
        }
    }
}
