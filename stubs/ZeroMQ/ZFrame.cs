// Stand-in for the ZeroMQ binding clrzmq4 (namespace ZeroMQ): one message frame, text in UTF-8.
using System;
using System.Text;

namespace ZeroMQ
{
    public sealed class ZFrame : IDisposable
    {
        internal ZFrame(byte[] data)
        {
            Data = data ?? new byte[0];
        }

        public ZFrame(string text)
            : this(text == null ? null : Encoding.UTF8.GetBytes(text))
        {
        }

        internal byte[] Data { get; }

        public string ReadString()
        {
            return Encoding.UTF8.GetString(Data);
        }

        public void Dispose()
        {
        }
    }
}
