/*
 * Holds a caller's member name, source file path and line number as read-only values. Instance
 * gets them from the compiler's caller-info attributes, so a bare CallerContext.Instance() call
 * records its own call site without the caller passing anything.
 */
using System.Runtime.CompilerServices;

namespace Minoza.DiagnosticFoundation
{
    public sealed class CallerContext
    {
        private readonly string _memberName;
        private readonly string _filePath;
        private readonly int _lineNumber;

        public string CallerMemberName
        {
            [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
            get { return _memberName; }
        }
        public string CallerFilePath
        {
            [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
            get { return _filePath; }
        }
        public int CallerLineNumber
        {
            [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
            get { return _lineNumber; }
        }

        /// <summary>
        /// Takes the values explicitly. The line defaults to -1 here, but to 0 through Instance
        /// when no caller info is filled in.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CallerContext(string memberName = "", string filePath = "", int lineNumber = -1)
        {
            _memberName = memberName;
            _filePath = filePath;
            _lineNumber = lineNumber;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CallerContext Instance([CallerMemberName] string memberName = "",
                                             [CallerFilePath] string filePath = "",
                                             [CallerLineNumber] int lineNumber = 0)
        {
            return new CallerContext(memberName, filePath, lineNumber);
        }

    }
}
