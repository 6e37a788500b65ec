// Stand-in for the ZeroMQ binding clrzmq4 (namespace ZeroMQ): socket kinds and send/receive flags.
using System;

namespace ZeroMQ
{
    public enum ZSocketType
    {
        REQ = 3
    }

    [Flags]
    public enum ZSocketFlags
    {
        None = 0,
        DontWait = 1
    }
}
