/*
 * Forwards diagnostic messages to one process-wide IMailbox set through SetMailbox, and drops
 * every send silently while none is set. Caller attributes fill in the sending file path and line
 * number.
 */
using System;
using System.Runtime.CompilerServices;
using Minoza.DataComponent.Diagnostic;

namespace Minoza.DataLayerToolbox.Diagnostic
{
    public static class Mailbox
    {
        private static IMailbox _mailbox;

        /// <summary>
        /// Replaces any mailbox set earlier, so later sends go only to the new one.
        /// </summary>
        public static void SetMailbox(IMailbox mailbox)
        {
            _mailbox = mailbox;
        }

        public static void ResetMailbox()
        {
            _mailbox = null;
        }

        public static void SendMail(LevelEnum level,
                                    string what,
                                    string threadName = "",
                                    [CallerFilePath] string filePath = "",
                                    [CallerLineNumber] int lineNumber = 0)
        {
            _mailbox?.SendMail(level, what, threadName, filePath, lineNumber);
        }

        public static void SendMail(Exception e,
                                    string threadName = "",
                                    [CallerFilePath] string filePath = "",
                                    [CallerLineNumber] int lineNumber = 0)
        {
            // An exception becomes two Error mails: first its message alone, then its full
            // ToString text with type and stack trace.
            _mailbox?.SendMail(LevelEnum.Error, e.Message, threadName, filePath, lineNumber);
            _mailbox?.SendMail(LevelEnum.Error, e.ToString(), threadName, filePath, lineNumber);
        }
    }
}
