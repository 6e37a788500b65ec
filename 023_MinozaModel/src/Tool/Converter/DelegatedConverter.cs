/*
 * Adapts a pair of delegates into an IConverter, so Convert and ConvertBack each call the delegate
 * given for that direction.
 */
using BaseUtil.Net;
using System;

namespace Minoza.Model.Tool.Converter
{
    public class DelegatedConverter<T1, T2> : IConverter<T1, T2>
    {
        private readonly Func<T2, T1> _convertBack;
        private readonly Func<T1, T2> _convert;

        public T2 Convert(T1 value) => _convert(value);

        public T1 ConvertBack(T2 value) => _convertBack(value);

        /// <summary>
        /// The convertBack delegate comes first in the argument list, before convert.
        /// </summary>
        public DelegatedConverter(Func<T2, T1> convertBack, Func<T1, T2> convert)
        {
            _convertBack = convertBack;
            _convert = convert;
        }
    }
}
