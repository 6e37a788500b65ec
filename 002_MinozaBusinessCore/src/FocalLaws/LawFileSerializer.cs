using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Reads law files: a custom focal-law set given as plain text, one law after the other.
    /// </summary>
    /// <remarks>
    /// Format (numbers separated by blanks, invariant culture, empty lines and lines starting with
    /// '#' ignored):
    /// <code>
    /// 5.3                                   version, major.minor; only major version 5 is read
    /// N                                     number of laws
    /// then, for each law, one line:
    /// elementCount firstPulser firstReceiver refractedAngle skewAngle velocity globalDelay scanExit indexExit focusingDepth
    /// followed by elementCount lines:
    /// elementNumber transmissionDelay receptionDelay
    /// </code>
    /// Angles are in tenths of a degree (signed integers), the velocity in m/s, delays in
    /// microseconds and lengths in millimetres. Element numbers and first pulser/receiver count from 1.
    /// </remarks>
    public static class LawFileSerializer
    {
        /// <summary>
        /// One focal law as stored in the file.
        /// </summary>
        public class Law
        {
            public uint FirstPulser { get; set; }
            public uint FirstReceiver { get; set; }

            /// <summary>
            /// Refracted angle in tenths of a degree; a negative angle is a beam turned by 180 degrees.
            /// </summary>
            public int RefractedAngle { get; set; }

            /// <summary>
            /// Skew angle in tenths of a degree.
            /// </summary>
            public int BeamSkewAngle { get; set; }

            /// <summary>
            /// Material velocity in m/s.
            /// </summary>
            public double MaterialVelocity { get; set; }

            /// <summary>
            /// Law delay in microseconds.
            /// </summary>
            public double GlobalDelay { get; set; }

            /// <summary>
            /// Beam exit point along the scan axis, in millimetres.
            /// </summary>
            public double ScanExit { get; set; }

            /// <summary>
            /// Beam exit point along the index axis, in millimetres.
            /// </summary>
            public double IndexExit { get; set; }

            /// <summary>
            /// Focusing depth in millimetres.
            /// </summary>
            public double FocusingDepth { get; set; }

            public List<LawElement> LawElements { get; set; } = new List<LawElement>();
        }

        /// <summary>
        /// One element of a law with its delays in microseconds.
        /// </summary>
        public class LawElement
        {
            /// <summary>
            /// Element number in the law, from 1.
            /// </summary>
            public uint Number { get; set; }

            public double TransmissionDelay { get; set; }

            public double ReceptionDelay { get; set; }
        }

        /// <summary>
        /// Reads a law file.
        /// </summary>
        public class LawFile
        {
            private const uint VersionMajor = 5;

            /// <summary>
            /// Reads every law of the file. Throws <see cref="InvalidDataException"/> when the file does
            /// not follow the format.
            /// </summary>
            public IReadOnlyList<Law> Read(string path)
            {
                var lines = File.ReadAllLines(path)
                                .Select(line => line.Trim())
                                .Where(line => line.Length != 0 && !line.StartsWith("#", StringComparison.Ordinal))
                                .ToList();
                int lineIndex = 0;

                ReadVersion(NextLine(lines, ref lineIndex));

                string[] countFields = Fields(NextLine(lines, ref lineIndex), 1);
                int lawCount = checked((int)ParseUInt(countFields[0]));

                var laws = new List<Law>(lawCount);
                for (int i = 0; i < lawCount; i++)
                {
                    string[] lawFields = Fields(NextLine(lines, ref lineIndex), 10);
                    uint elementCount = ParseUInt(lawFields[0]);
                    var law = new Law
                    {
                        FirstPulser = ParseUInt(lawFields[1]),
                        FirstReceiver = ParseUInt(lawFields[2]),
                        RefractedAngle = ParseInt(lawFields[3]),
                        BeamSkewAngle = ParseInt(lawFields[4]),
                        MaterialVelocity = ParseDouble(lawFields[5]),
                        GlobalDelay = ParseDouble(lawFields[6]),
                        ScanExit = ParseDouble(lawFields[7]),
                        IndexExit = ParseDouble(lawFields[8]),
                        FocusingDepth = ParseDouble(lawFields[9]),
                    };

                    for (uint e = 0; e < elementCount; e++)
                    {
                        string[] elementFields = Fields(NextLine(lines, ref lineIndex), 3);
                        law.LawElements.Add(new LawElement
                        {
                            Number = ParseUInt(elementFields[0]),
                            TransmissionDelay = ParseDouble(elementFields[1]),
                            ReceptionDelay = ParseDouble(elementFields[2]),
                        });
                    }

                    laws.Add(law);
                }

                if (lineIndex != lines.Count)
                {
                    throw new InvalidDataException($"Law file has more lines than its {lawCount} laws.");
                }

                return laws;
            }

            private static void ReadVersion(string line)
            {
                string[] version = Fields(line, 1)[0].Split('.');
                if (version.Length != 2 || ParseUInt(version[0]) != VersionMajor)
                {
                    throw new InvalidDataException($"Unsupported law file version '{line}'.");
                }

                ParseUInt(version[1]);
            }

            private static string NextLine(IReadOnlyList<string> lines, ref int lineIndex)
            {
                if (lineIndex >= lines.Count)
                {
                    throw new InvalidDataException("Law file ends too early.");
                }

                return lines[lineIndex++];
            }

            private static string[] Fields(string line, int count)
            {
                string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length != count)
                {
                    throw new InvalidDataException($"Expected {count} values in law file line '{line}'.");
                }

                return fields;
            }

            private static uint ParseUInt(string text) => uint.Parse(text, NumberStyles.None, CultureInfo.InvariantCulture);

            private static int ParseInt(string text) => int.Parse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);

            private static double ParseDouble(string text) => double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
