namespace Minoza.DataComponent.Diagnostic
{
    public enum LevelEnum
    {
        Debug,
        Info,
        Warning,
        Error,
    }

    /// <summary>
    /// Receives the diagnostic messages of the data component.
    /// </summary>
    public interface IMailbox
    {
        void SendMail(LevelEnum level, string what, string threadName, string filePath, int lineNumber);
    }
}
