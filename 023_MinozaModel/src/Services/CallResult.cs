namespace Minoza.Model.Services
{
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
    }
}
