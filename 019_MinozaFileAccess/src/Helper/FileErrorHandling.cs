/*
 * Defines exception types for file errors: a base exception built from a message, and a nested
 * exception raised when a data file cannot be copied.
 */
using System;

namespace Minoza.FileAccess.Helper
{
    /// <summary>
    /// Parent class of file error.
    /// </summary>
#pragma warning disable CA1032 // Implement standard exception constructors
    public class FileErrorHandling : Exception
    {
        public FileErrorHandling(Exception e, string message)
            : base(message)
        {
        }

        public class CopyDataFileException : Exception
        {
            /// <summary>
            /// The caught exception becomes InnerException under a fixed message.
            /// </summary>
            public CopyDataFileException(Exception e)
                : base("Can not copy data file", e)
            {
            }
        }
    }
#pragma warning restore CA1032 // Implement standard exception constructors
}
