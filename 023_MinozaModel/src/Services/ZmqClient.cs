/*
 * Sends JSON-RPC 2.0 requests over a ZeroMQ REQ socket and turns the replies into JObject or
 * CallResult values. SendCommand and CreateAndSendCommand build the message with GetCommandMessage
 * and pass it to SendRequest. ExecuteCommandAsync runs a call on the thread pool and throws when
 * its code is non-zero. Connect must run before the first request. A failed send or receive
 * replaces the socket with a newly connected one and returns an error reply rather than throwing.
 */
namespace Minoza.Model.Services
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Newtonsoft.Json.Linq;

    using ZeroMQ;

    using ZFrame = ZeroMQ.ZFrame;

    /// <summary>
    /// Object that manages sending commands through ZMQ sockets.
    /// </summary>
    public class ZmqClient : IDisposable
    {
        private readonly TimeSpan TwoMinutes = TimeSpan.FromMinutes(2.0);
        private readonly ZContext _context;
        /// <summary>
        /// Not readonly because ErrorConnection swaps in a new socket after a failure; a REQ socket
        /// must strictly alternate send and receive, so one that failed mid-exchange cannot be
        /// reused.
        /// </summary>
        private ZSocket _requester;

        /// <summary>
        /// How long SendRequest waits for a reply; it is given to the socket when it connects.
        /// </summary>
        public TimeSpan TimeoutDelay { get; set; }

        public string EndPoint { get; set; } = "tcp://127.0.0.1:1220";

		public ZmqClient()
        {
            this._context = new ZContext();
            this._requester = new ZSocket(this._context, ZSocketType.REQ);
            TimeoutDelay = TwoMinutes;
        }

        public void Dispose()
        {
            this._requester.Disconnect(EndPoint);
            this._requester.Dispose();
        }

        public void Connect()
        {
            // The timeout is copied to the socket here, so a later change to TimeoutDelay only
            // takes effect on the next Connect, including the reconnect after an error.
            this._requester.ReceiveTimeout = this.TimeoutDelay;
            this._requester.Connect(this.EndPoint);
        }

        public async Task ExecuteCommandAsync(Func<CallResult> func)
        {
            CallResult result = await Task.Run(func);
            if (result.Code != 0)
            {
                // The delegate's method name goes into the exception text; any non-zero Code
                // counts as a failure.
                this.RaiseException(func.Method.Name, result);
            }
        }

        public JObject SendRequest(string command = null, object commandArgument = null)
        {
            try
            {
                // Errors from both the send and the receive are rethrown so the catch below
                // handles them the same way.
                this._requester.SendFrame(new ZFrame(command), ZSocketFlags.DontWait, out ZError error);
                if (error != null)
                {
                    throw new Exception(error.Name);
                }

                ZFrame reply = this._requester.ReceiveFrame(ZSocketFlags.None, out error);
                if (error != null)
                {
                    throw new Exception(error.Name);
                }

                return JObject.Parse(reply.ReadString());
            }
            catch (Exception e)
            {
                Console.WriteLine("ZmqClient: An exception occured while sending/receiving a command: " + e.Message);
                this.ErrorConnection();

                // The returned object has the shape of a JSON-RPC error reply, with the
                // exception's HResult as code.
                return new JObject(
                    new JProperty(
                        "error",
                        new JObject(
                            new JProperty("code", e.HResult),
                            new JProperty("message", e.Message))));
            }
        }

        public CallResult<T> SendCommand<T>(string commandName, Func<JObject, T> resultValueGetter)
        {
            JObject json = this.SendRequest(this.GetCommandMessage(commandName));
            var result = CallResult<T>.BuildFromJsonWithValue(json, default(T));
            // The value getter only runs on a successful reply; otherwise Value stays default(T).
            if (result.Code == 0)
            {
                result.Value = resultValueGetter(json);
            }

            return result;
        }

        public CallResult CreateAndSendCommand(string commandName, KeyValuePair<string, object> parameter)
        {
            JObject json = this.SendRequest(this.GetCommandMessage(commandName, parameter));
            return CallResult.BuildFromJson(json);
        }

        private void ErrorConnection()
        {
            this._requester.Disconnect(this.EndPoint);
            this._requester.Dispose();
            this._requester = new ZSocket(this._context, ZSocketType.REQ);
            this.Connect();
        }

        private void RaiseException(string commandName, CallResult result)
        {
            throw new InvalidOperationException($"Error on calling {commandName}, Code : {result.Code}, Message : {result.Message}");
        }

        private string GetCommandMessage(string commandName, KeyValuePair<string, object> parameter = new KeyValuePair<string, object>())
        {
            // A missing argument, including the default pair, becomes the entry "none": null, so
            // method "x" with no parameter gives params {"none": null}; a string array is sent as
            // a JSON array.
            if (parameter.Value == null)
            {
                parameter = new KeyValuePair<string, object>("none", null);
            }

            var paramObject = parameter.Value is string[] ? new JArray(parameter.Value as string[]) : parameter.Value;
            return new JObject(
                new JProperty("jsonrpc", "2.0"),
                new JProperty("id", 1),
                new JProperty("method", commandName),
                new JProperty("params", new JObject(new JProperty(parameter.Key, paramObject)))).ToString();
        }
    }
}
