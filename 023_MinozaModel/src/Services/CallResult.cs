namespace Minoza.Model.Services
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Carries a numeric result code with a message and a name. All are settable.
    /// </summary>
    public class CallResult
    {
        public CallResult(int code, string message, string name)
        {
            this.Code = code;
            this.Message = message;
            this.Name = name;
        }

        public int Code { get; set; }

        public string Message { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Reads a JSON-RPC style reply: an "error" object gives its code and message; any other
        /// reply is a success, code 0.
        /// </summary>
        public static CallResult BuildFromJson(JObject json)
        {
            JToken error = json["error"];
            if (error == null)
            {
                return new CallResult(0, string.Empty, null);
            }

            return new CallResult((int)error["code"], (string)error["message"], null);
        }
    }
}
