// Stand-in for the ZeroMQ binding clrzmq4 (namespace ZeroMQ): the context. NetMQ needs none, so it
// holds nothing; it is kept so that sockets are made as the binding makes them.
using System;

namespace ZeroMQ
{
    public sealed class ZContext : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
