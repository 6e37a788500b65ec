/*
 * Tries a conversion within one value type; convertBack defaults to true, and the returned bool
 * reports success.
 */
using System;

namespace Minoza.Model
{
    public interface ILimitedValueConverter<TValue>
    {
        Boolean TryConvert(TValue value, out TValue convertedValue, Boolean convertBack = true);
    }
}
