// Stand-in for the maker's foundation library (Minoza.Foundation): unique names made by numbering
// a base name.
using System;
using System.Globalization;

namespace Minoza.Foundation
{
    /// <summary>
    /// What goes between a base name and the number that makes it unique.
    /// </summary>
    public enum SeparatorType
    {
        /// <summary>The number follows the name directly: "Probe2".</summary>
        None,
        /// <summary>A space: "Probe 2".</summary>
        Blank,
        /// <summary>Nothing, or a space after a name ending with a digit: "Probe2", "A1 2".</summary>
        ZeroOrSpace
    }

    public static class UniqueNameGenerator
    {
        /// <summary>
        /// The first of name, then name numbered 1, 2, … (each followed by extension) that
        /// isUnique accepts.
        /// </summary>
        public static string MakeUnique(string name, SeparatorType separatorType, Func<string, bool> isUnique, string extension = "")
        {
            if (isUnique == null) throw new ArgumentNullException(nameof(isUnique));
            name = name ?? string.Empty;
            extension = extension ?? string.Empty;

            var candidate = name + extension;
            for (var number = 1; !isUnique(candidate); number++)
            {
                candidate = name + GetSeparator(name, separatorType) + number.ToString(CultureInfo.InvariantCulture) + extension;
            }

            return candidate;
        }

        private static string GetSeparator(string name, SeparatorType separatorType)
        {
            if (name.Length == 0)
                return string.Empty;

            switch (separatorType)
            {
                case SeparatorType.Blank:
                    return " ";
                case SeparatorType.ZeroOrSpace:
                    return char.IsDigit(name[name.Length - 1]) ? " " : string.Empty;
                default:
                    return string.Empty;
            }
        }
    }
}
