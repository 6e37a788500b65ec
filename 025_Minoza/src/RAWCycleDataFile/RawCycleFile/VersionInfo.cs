/*
 * Parses a version string into a list of integers plus a qualifier, and orders versions by them.
 * The constructor defaults the qualifier to Release. It splits the string on '.', ',', '-' and
 * '_', keeping the integer parts, and the words Dev, Alpha, Beta and Rel in any case set the
 * qualifier. A null or empty string, the unknown-version marker, or a string with no integer part
 * becomes the unknown version, with an empty list and the Developement qualifier. The four
 * comparison operators compare the lists part by part, then by length, then by qualifier.
 */
namespace Minoza.RAWCycleDataFile.RawCycleFile
{
    using Minoza.DataComponent;
    using Minoza.Foundation.ExtensibleFile;
    using System;
    using System.Collections.Generic;

    public class VersionInfo
    {
        public const int UnknownVersionNumber = -1;
        public static string UnknownVersionString { get { return RawCycleFileVersion.UnknownVersion; } }

        public int Major { get { return GetVersion(0); } }
        public int Minor { get { return GetVersion(1); } }
        public int Revision { get { return GetVersion(2); } }
        public int Build { get { return GetVersion(3); } }

        public VersionQualifier Qualifier { get; private set; }
        public string VersionString { get; private set; }

        public IReadOnlyList<int> VersionNumbers { get; private set; }

        public VersionInfo(string versionString)
        {
            this.VersionString = versionString;
            this.Qualifier = VersionQualifier.Release;
            Initialize();
        }

        /// <summary>
        /// Parts are compared as numbers, so 1.10 is above 1.9. If one list is a prefix of the
        /// other, the shorter one is lower: 1.2 &lt;= 1.2.0 is true, and so is 1.2 &lt; 1.2.0. Only
        /// when the lists are identical does the qualifier decide, by its enum value order.
        /// </summary>
        public static bool operator <=(VersionInfo lhs, VersionInfo rhs)
        {
            var len = Math.Min(lhs.VersionNumbers.Count, rhs.VersionNumbers.Count);
            for (var i = 0; i < len; i++) {
                if (lhs.VersionNumbers[i] != rhs.VersionNumbers[i]) {
                    return lhs.VersionNumbers[i] <= rhs.VersionNumbers[i];
                }
            }
            if (lhs.VersionNumbers.Count != rhs.VersionNumbers.Count) {
                return lhs.VersionNumbers.Count < rhs.VersionNumbers.Count;
            }
            return lhs.Qualifier <= rhs.Qualifier;
        }

        /// <summary>
        /// Mirrors &lt;= with the directions swapped; for identical lists and qualifiers, both
        /// &lt;= and &gt;= return true.
        /// </summary>
        public static bool operator >=(VersionInfo lhs, VersionInfo rhs)
        {
            var len = Math.Min(lhs.VersionNumbers.Count, rhs.VersionNumbers.Count);
            for (var i = 0; i < len; i++) {
                if (lhs.VersionNumbers[i] != rhs.VersionNumbers[i]) {
                    return lhs.VersionNumbers[i] >= rhs.VersionNumbers[i];
                }
            }
            if (lhs.VersionNumbers.Count != rhs.VersionNumbers.Count) {
                return lhs.VersionNumbers.Count > rhs.VersionNumbers.Count;
            }
            return lhs.Qualifier >= rhs.Qualifier;
        }

        /// <summary>
        /// Strict form: versions with identical lists and the same qualifier are neither &lt; nor
        /// &gt; each other.
        /// </summary>
        public static bool operator <(VersionInfo lhs, VersionInfo rhs)
        {
            var len = Math.Min(lhs.VersionNumbers.Count, rhs.VersionNumbers.Count);
            for (var i = 0; i < len; i++) {
                if (lhs.VersionNumbers[i] != rhs.VersionNumbers[i]) {
                    return lhs.VersionNumbers[i] < rhs.VersionNumbers[i];
                }
            }
            if (lhs.VersionNumbers.Count != rhs.VersionNumbers.Count) {
                return lhs.VersionNumbers.Count < rhs.VersionNumbers.Count;
            }
            return lhs.Qualifier < rhs.Qualifier;
        }

        public static bool operator >(VersionInfo lhs, VersionInfo rhs)
        {
            var len = Math.Min(lhs.VersionNumbers.Count, rhs.VersionNumbers.Count);
            for (var i = 0; i < len; i++) {
                if (lhs.VersionNumbers[i] != rhs.VersionNumbers[i]) {
                    return lhs.VersionNumbers[i] > rhs.VersionNumbers[i];
                }
            }
            if (lhs.VersionNumbers.Count != rhs.VersionNumbers.Count) {
                return lhs.VersionNumbers.Count > rhs.VersionNumbers.Count;
            }
            return lhs.Qualifier > rhs.Qualifier;
        }


        public override string ToString()
        {
            return VersionString;
        }


        /// <summary>
        /// Negative or out-of-range indexes give -1. Since the unknown version has an empty list,
        /// Major, Minor, Revision and Build all return -1 for it.
        /// </summary>
        int GetVersion(int index )
        {
            if (index < 0)
                return UnknownVersionNumber;
            if (index >= this.VersionNumbers.Count)
                return UnknownVersionNumber;

            return this.VersionNumbers[index];
        }

        void Initialize()
        {
            // The comparison with the unknown marker ignores case, like every word match in this
            // class.
            if (string.IsNullOrEmpty(VersionString) || StrEq(VersionString, UnknownVersionString)) {
                InitializeWithUnknownVersionString();
            } else {
                InitializeWithValidVersionString();
            }
        }


        void InitializeWithUnknownVersionString()
        {
            VersionNumbers = new List<int>();
            // VersionString is replaced with the marker, so ToString returns the marker rather
            // than the text passed in, for example for "Beta" alone.
            VersionString = UnknownVersionString;
            Qualifier = VersionQualifier.Developement;
        }

        void InitializeWithValidVersionString()
        {
            var versionNumbers = new List<int>();

            // Example: "2.1.0-Beta" splits into 2, 1, 0 and Beta, giving [2, 1, 0] with the Beta
            // qualifier. Parts that are neither integers nor known words, such as "v2" or the
            // empty part in "1..2", are skipped. When several qualifier words appear, the last one
            // wins.
            foreach (var word in this.VersionString.Split('.', ',', '-', '_')) {
                var num = 0;

                if (int.TryParse(word, out num)) {
                    versionNumbers.Add(num);
                } else if (StrEq(word, "Dev")) {
                    Qualifier = VersionQualifier.Developement;
                } else if (StrEq(word, "Alpha")) {
                    Qualifier = VersionQualifier.Alpha;
                } else if (StrEq(word, "Beta")) {
                    Qualifier = VersionQualifier.Beta;
                } else if (StrEq(word, "Rel")) {
                    Qualifier = VersionQualifier.Release;
                }
            }

            // With no integer part, any qualifier word already seen is overwritten with
            // Developement, so "Beta" and "" end up equal in every comparison.
            if(versionNumbers.Count == 0) {
                InitializeWithUnknownVersionString();
                return;
            }
            
           this.VersionNumbers = versionNumbers;          
        }

        static bool StrEq(string lhs, string rhs)
        {
            return string.Equals(lhs, rhs, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
