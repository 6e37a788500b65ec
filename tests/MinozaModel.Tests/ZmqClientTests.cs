/*
 * Drives ZmqClient against a NetMQ reply socket on a random local port. In the first test, a
 * background task answers three requests in strict turn, as a reply socket requires, and records
 * what it received. This lets the plain request, the parsed command and the error reply be checked
 * along with the JSON the client sent. The second test leaves the server silent and checks that
 * each call turns the client's timeout into an error result or an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Minoza.Model.Services;
using NetMQ;
using NetMQ.Sockets;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MinozaModel.Tests
{
    public class ZmqClientTests
    {
        [Fact]
        public async Task RequestAndCommandsTravelToAReplySocket()
        {
            using (var server = new ResponseSocket())
            {
                int port = server.BindRandomPort("tcp://127.0.0.1");
                var received = new List<string>();
                // The server receives and replies in lockstep, and each reply is shaped for the
                // call the client makes next.
                Task serving = Task.Run(() =>
                {
                    received.Add(server.ReceiveFrameString());
                    server.SendFrame("{\"pong\":1}");
                    received.Add(server.ReceiveFrameString());
                    server.SendFrame("{\"jsonrpc\":\"2.0\",\"id\":1,\"result\":{\"temperature\":42}}");
                    received.Add(server.ReceiveFrameString());
                    server.SendFrame("{\"jsonrpc\":\"2.0\",\"id\":1,\"error\":{\"code\":-32601,\"message\":\"Method not found\"}}");
                });

                var client = new ZmqClient { EndPoint = $"tcp://127.0.0.1:{port}", TimeoutDelay = TimeSpan.FromSeconds(10) };
                client.Connect();

                // SendRequest returns the reply parsed as JSON.
                Assert.Equal(1, (int)client.SendRequest("ping")["pong"]);

                // A reply with a result gives code 0 and the parser's value; an error reply gives
                // its code and message.
                CallResult<int> temperature = client.SendCommand("GetTemperature", json => (int)json["result"]["temperature"]);
                Assert.Equal(0, temperature.Code);
                Assert.Equal(42, temperature.Value);

                CallResult gain = client.CreateAndSendCommand("SetGain", new KeyValuePair<string, object>("gain", 12.5));
                Assert.Equal(-32601, gain.Code);
                Assert.Equal("Method not found", gain.Message);

                // Awaiting the server task before reading received ensures all three messages were
                // recorded, since the list is filled on the server's thread.
                await serving;
                client.Dispose();

                Assert.Equal("ping", received[0]);
                JObject command = JObject.Parse(received[1]);
                Assert.Equal("GetTemperature", (string)command["method"]);
                // A command sent without parameters carries a params object with a single null
                // "none" entry.
                Assert.Equal(JTokenType.Null, command["params"]["none"].Type);
                Assert.Equal(12.5, (double)JObject.Parse(received[2])["params"]["gain"]);
            }
        }

        [Fact]
        public async Task UnansweredRequestGivesTheClientTimeoutError()
        {
            using (var server = new ResponseSocket())
            {
                int port = server.BindRandomPort("tcp://127.0.0.1");
                var client = new ZmqClient { EndPoint = $"tcp://127.0.0.1:{port}", TimeoutDelay = TimeSpan.FromMilliseconds(200) };
                client.Connect();

                // With no reply within the 200 ms timeout, SendRequest returns an error object
                // with the message EAGAIN and a non-zero code instead of throwing.
                JObject reply = client.SendRequest("ping");
                Assert.Equal("EAGAIN", (string)reply["error"]["message"]);
                Assert.NotEqual(0, (int)reply["error"]["code"]);

                // SendCommand turns the same timeout into a non-zero code and leaves the value at
                // its default, 0.
                CallResult<int> result = client.SendCommand("GetTemperature", json => 1);
                Assert.NotEqual(0, result.Code);
                Assert.Equal(0, result.Value);

                // ExecuteCommandAsync raises the failed result as an InvalidOperationException
                // whose message contains the error.
                var error = await Assert.ThrowsAsync<InvalidOperationException>(
                    () => client.ExecuteCommandAsync(() => client.CreateAndSendCommand("Stop", default)));
                Assert.Contains("EAGAIN", error.Message);
                client.Dispose();
            }
        }
    }
}
