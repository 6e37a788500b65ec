/*
 * Extends CallResult with a typed value. BuildFromJsonWithValue takes the code and message from a
 * JSON reply and attaches the value the caller supplies.
 */
namespace Minoza.Model.Services
{
    using Newtonsoft.Json.Linq;

    public class CallResult<T> : CallResult
    {
        public CallResult(CallResult result, T value)
            : base(result.Code, result.Message, result.Name)
        {
            this.Code = result.Code;
            this.Message = result.Message;
            this.Name = result.Name;
            this.Value = value;
        }

        public T Value { get; set; }

        /// <summary>
        /// The value is attached whatever the code, so an error result still carries it.
        /// </summary>
        public static CallResult<T> BuildFromJsonWithValue(JObject json, T value)
        {
            return new CallResult<T>(BuildFromJson(json), value);
        }
    }
}
