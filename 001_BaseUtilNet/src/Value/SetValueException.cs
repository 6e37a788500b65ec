/*
 * Exception wrapping a failure raised while setting a value. It keeps the attempted value and the
 * target's DebugInformation, and its message names both.
 */
using System;

namespace BaseUtil.Net.Value
{
    public class SetValueException<T> : Exception
    {
        public T Value { get; }
        public DebugInformation DebugInformation { get; }

        /// <summary>
        /// debugInformation is dereferenced in the base call, so it must not be null.
        /// </summary>
        public SetValueException(Exception innerException, T value, DebugInformation debugInformation) : base(
            $"Exception caught while setting {value} in value object {debugInformation.FullName}", innerException)
        {
            Value = value;
            DebugInformation = debugInformation;
        }
    }
}
