// Stand-in for the maker's WinUtil.Net library (WinUtil.Net.Serialization): a named property whose
// value is kept as text (one string per item when the value is a collection), and its conversion
// to the dictionary form that descriptions take.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace WinUtil.Net.Serialization
{
    public class SerializableProperty
    {
        public SerializableProperty(string name, object value)
        {
            Key = name ?? throw new ArgumentNullException(nameof(name));
            Value = ToStrings(value);
        }

        public string Key { get; }

        public IReadOnlyCollection<string> Value { get; }

        private static IReadOnlyCollection<string> ToStrings(object value)
        {
            if (value == null)
            {
                return new string[0];
            }

            if (value is IEnumerable items && !(value is string))
            {
                return items.Cast<object>().Select(ToText).ToArray();
            }

            return new[] { ToText(value) };
        }

        private static string ToText(object value)
        {
            return value is IFormattable formattable
                ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : value?.ToString() ?? "";
        }
    }

    public static class SerializableConversionHelper
    {
        public static Dictionary<string, IReadOnlyCollection<string>> ConvertToDictionary(IEnumerable<SerializableProperty> properties)
        {
            var dictionary = new Dictionary<string, IReadOnlyCollection<string>>();
            foreach (var property in properties)
            {
                dictionary[property.Key] = property.Value;
            }

            return dictionary;
        }
    }
}
