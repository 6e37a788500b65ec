using System;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Descriptor of the C-Scan.
    /// </summary>
    public class CScanDescriptor : ICloneable<CScanDescriptor>
    {
        /// <summary>
        /// Gets the count of rows.
        /// </summary>
        public int RowQuantity { get; protected set; }

        /// <summary>
        /// Gets the group identifier.
        /// </summary>
        public uint GroupId { get; protected set; }

        /// <summary>
        /// Gets the C-Scan source index.
        /// </summary>
        public uint DataSourceIndex { get; protected set; }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        public CScanDescriptor Clone()
        {
            // Shallow copy of value-type fields only, so the clone is fully independent.
            return MemberwiseClone() as CScanDescriptor;
        }
    }
}
