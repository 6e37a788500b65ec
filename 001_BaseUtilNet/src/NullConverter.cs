/*
 * Identity converter: both directions return the value unchanged.
 */
using System;

namespace BaseUtil.Net
{
    public class NullConverter<T1> : IConverter<T1, T1>
    {
        public T1 Convert(T1 value) => value;            

        public T1 ConvertBack(T1 value) => value;            
    }
}
