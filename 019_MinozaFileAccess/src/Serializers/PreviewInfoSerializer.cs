/*
 * Stores X3Preview objects as BinaryFormatter bytes in the 1.1 Release 1 layout. A surrogate
 * writes and reads nine named values for the preview's properties. A binder writes the type under
 * the old X3PreviewSection name and, on reading, accepts only that name and maps it to X3Preview.
 * Serialize always writes this layout, and Deserialize accepts only version 1.1 Release 1 and
 * throws NotSupportedException for any other. Both paths build their formatter the same way, with
 * GetSurrogate and a new binder.
 */
using System.IO;

namespace Minoza.FileAccess.Serializers
{
    using System;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using Minoza.FileAccess.X3File;
    using Minoza.Foundation.ExtensibleFile;
    using Minoza.RAWCycleDataFile;

    using Version = Minoza.Foundation.ExtensibleFile.Version;

    internal static class PreviewInfoSerializer
    {
        public static readonly Version CurrentVersion = RAWCycleDataFile.RawCycleFile.DataFileDefinition.PreviewSection.Version;
        /// <summary>
        /// The only version Deserialize accepts; Serialize always produces bytes in this version's
        /// layout.
        /// </summary>
        public static readonly Version Version_1_1_R_1 = new Version(1, 1, VersionQualifier.Release, 1);

        internal static X3Preview Deserialize(byte[] previewBuffer, Version version)
        {
            using (var memoryStream = new MemoryStream(previewBuffer))
            {
                // Any other version throws before the buffer is read, so the version check alone
                // decides whether the bytes are parsed.
                if (version.Equals(Version_1_1_R_1))
                {
                    return Deserialize_V_1_1_R_1(memoryStream);
                }

                throw new NotSupportedException($"Deserializing version {version} not supported");
            }
        }

        internal static byte[] Serialize(X3Preview preview)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The writer is fixed to the 1.1 Release 1 layout regardless of CurrentVersion.
                return Serialize_V_1_1_R_1(preview, memoryStream);
            }
        }

        private static byte[] Serialize_V_1_1_R_1(X3Preview preview, MemoryStream memoryStream)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.SurrogateSelector = GetSurrogate();
            formatter.Binder = new X3PreviewSectionSerializationBinder();

            // ToArray returns the whole stream contents whatever the position, so the seek before
            // ToArray does not change the result.
            memoryStream.Seek(0, SeekOrigin.Begin);
            formatter.Serialize(memoryStream, preview);

            memoryStream.Seek(0, SeekOrigin.Begin);
            return memoryStream.ToArray();
        }

        private static X3Preview Deserialize_V_1_1_R_1(Stream memoryStream)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.SurrogateSelector = GetSurrogate();
            formatter.Binder = new X3PreviewSectionSerializationBinder();

            // Rewinds so the formatter reads from the first byte even if the caller's stream was
            // already advanced.
            memoryStream.Seek(0, SeekOrigin.Begin);
            return (X3Preview)formatter.Deserialize(memoryStream);
        }

        private sealed class X3PreviewSurrogate : ISerializationSurrogate
        {
            /// <summary>
            /// Every value is keyed as &lt;PropertyName&gt;k__BackingField. SetObjectData reads the
            /// same keys, so a rename on one side must be matched on the other.
            /// </summary>
            public void GetObjectData(object obj,
                SerializationInfo info, StreamingContext context)
            {
                // This method is executed when an object
                // is serialized with this surrogate.
                X3Preview preview = (X3Preview)obj;

                info.AddValue($"<{nameof(preview.IsReadOnly)}>k__BackingField", preview.IsReadOnly);
                info.AddValue($"<{nameof(preview.SaveDateTime)}>k__BackingField", preview.SaveDateTime);
                info.AddValue($"<{nameof(preview.Version)}>k__BackingField", preview.Version);
                info.AddValue($"<{nameof(preview.Module)}>k__BackingField", preview.Module);
                info.AddValue($"<{nameof(preview.Notes)}>k__BackingField", preview.Notes);
                info.AddValue($"<{nameof(preview.Header)}>k__BackingField", preview.Header);
                info.AddValue($"<{nameof(preview.ChannelQuantity)}>k__BackingField", preview.ChannelQuantity);
                // Latitude and Longitude are always written but read as optional, so buffers
                // without these two keys still deserialize with null coordinates.
                info.AddValue($"<{nameof(preview.Latitude)}>k__BackingField", preview.Latitude);
                info.AddValue($"<{nameof(preview.Longitude)}>k__BackingField", preview.Longitude);
            }

            /// <summary>
            /// Builds and returns a new X3Preview instead of filling obj, and the formatter uses
            /// the returned object. The seven keys other than the coordinates must all be present,
            /// or the Get calls throw SerializationException.
            /// </summary>
            public object SetObjectData(object obj,
                SerializationInfo info, StreamingContext context,
                ISurrogateSelector selector)
            {
                // This method is executed when an X3PreviewSection
                // object is deserialized with this surrogate.

                return new X3Preview()
                {
                    IsReadOnly = info.GetBoolean($"<{nameof(X3Preview.IsReadOnly)}>k__BackingField"),
                    SaveDateTime = info.GetDateTime($"<{nameof(X3Preview.SaveDateTime)}>k__BackingField"),
                    Version = info.GetString($"<{nameof(X3Preview.Version)}>k__BackingField"),
                    Module = info.GetString($"<{nameof(X3Preview.Module)}>k__BackingField"),
                    Notes = info.GetString($"<{nameof(X3Preview.Notes)}>k__BackingField"),
                    Header = info.GetString($"<{nameof(X3Preview.Header)}>k__BackingField"),
                    ChannelQuantity = info.GetInt32($"<{nameof(X3Preview.ChannelQuantity)}>k__BackingField"),
                    Latitude = IsInfoExists(info, $"<{nameof(X3Preview.Latitude)}>k__BackingField") ? info.GetString($"<{nameof(X3Preview.Latitude)}>k__BackingField") : null,
                    Longitude = IsInfoExists(info, $"<{nameof(X3Preview.Longitude)}>k__BackingField") ? info.GetString($"<{nameof(X3Preview.Longitude)}>k__BackingField") : null,
                };
            }

            /// <summary>
            /// Walks every entry and compares names with ==, which is exact and case-sensitive,
            /// returning false when none matches or the info is empty.
            /// </summary>
            private static bool IsInfoExists(SerializationInfo info, string name)
            {
                var enumerator = info.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var entry = enumerator.Current;
                    if (name == entry.Name)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Maps X3Preview to the old type name on write and allows only that old name on read, so
        /// every other type name found in a preview section is rejected.
        /// </summary>
        private sealed class X3PreviewSectionSerializationBinder : SerializationBinder
        {
            private const string V1_1_R_1_Name = "Minoza.FileAccess.FreedomFile.X3FileAdapter.X3PreviewSection";
            private const string New_Name = "Minoza.FileAccess.X3File.X3Preview";

            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                // A null assembly name leaves the formatter's own assembly name in place; only the
                // type name is rewritten.
                assemblyName = null;

                // X3Preview is written under the old name; any other type keeps its real full
                // name.
                if (serializedType.FullName == New_Name)
                {
                    typeName = V1_1_R_1_Name;
                }
                else
                {
                    typeName = serializedType.FullName;
                }
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType with a name that is not assembly-qualified looks only in the
                // calling assembly and the core library, and returns null if the type is not found
                // there.
                if (typeName == V1_1_R_1_Name)
                {
                    return Type.GetType(New_Name);
                }

                throw new SerializationException($"Type {typeName} is not allowed in a preview section");
            }
        }

        /// <summary>
        /// Creates a new selector on every call and registers the preview surrogate for X3Preview
        /// in all streaming contexts; no other type gets a surrogate.
        /// </summary>
        private static SurrogateSelector GetSurrogate()
        {
            SurrogateSelector surrogateSelectorLocal = new SurrogateSelector();

            X3PreviewSurrogate previewSurrogate = new X3PreviewSurrogate();
            surrogateSelectorLocal.AddSurrogate(
                typeof(X3Preview),
                new StreamingContext(StreamingContextStates.All),
                previewSurrogate);

            return surrogateSelectorLocal;
        }
    }
}
