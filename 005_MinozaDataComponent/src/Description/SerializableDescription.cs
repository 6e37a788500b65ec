/*
 * Builds a named tree of settings in which each node carries key-to-values data items and child
 * nodes. ToString flattens the tree into indented lines by walking it depth first. The constructor
 * replaces missing collections with empty ones and drops null children, so nodes built here never
 * expose a null collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Minoza.DataComponent
{
    /// <summary>
    /// A named description: data items (key and text values) and nested descriptions.
    /// </summary>
    public interface ISerializableDescription
    {
        string Name { get; }

        IReadOnlyDictionary<string, IReadOnlyCollection<string>> DataItems { get; }

        IReadOnlyCollection<ISerializableDescription> DataItemSets { get; }
    }

    public class SerializableDescription : ISerializableDescription
    {
        /// <summary>
        /// A single empty dictionary is shared by every description built without data items, so
        /// each one avoids its own allocation.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, IReadOnlyCollection<string>> NoDataItems =
            new Dictionary<string, IReadOnlyCollection<string>>();

        public SerializableDescription(string name,
                                       IReadOnlyDictionary<string, IReadOnlyCollection<string>> dataItems = null,
                                       IEnumerable<ISerializableDescription> dataItemSets = null)
        {
            Name = name;
            DataItems = dataItems ?? NoDataItems;
            // ToArray takes a snapshot, so later changes to the passed sequence don't show here;
            // null children are filtered out first.
            DataItemSets = dataItemSets?.Where(set => set != null).ToArray() ?? new ISerializableDescription[0];
        }

        public string Name { get; }

        public IReadOnlyDictionary<string, IReadOnlyCollection<string>> DataItems { get; }

        public IReadOnlyCollection<ISerializableDescription> DataItemSets { get; }

        /// <summary>
        /// One line per description, nested ones indented, e.g.
        /// "SamplingConfiguration AcquisitionRate=[60]".
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            Append(builder, this, 0);
            return builder.ToString();
        }

        private static void Append(StringBuilder builder, ISerializableDescription description, int depth)
        {
            // A line break goes before each nested description and never before the root, so the
            // text has neither a leading nor a trailing newline.
            if (depth > 0)
            {
                builder.AppendLine();
            }

            // The indent is two spaces per level; depth 2 gets four spaces.
            builder.Append(' ', depth * 2).Append(description.Name);
            foreach (var item in description.DataItems)
            {
                // Values are joined with commas and no spaces, e.g. Gain=[1,2], and a null value
                // list prints as Key=[].
                builder.Append(' ').Append(item.Key).Append("=[")
                       .Append(string.Join(",", item.Value ?? Enumerable.Empty<string>())).Append(']');
            }

            // Children print after all of this node's items, depth first, so a child's own
            // children appear before its next sibling.
            foreach (var child in description.DataItemSets)
            {
                Append(builder, child, depth + 1);
            }
        }
    }
}
