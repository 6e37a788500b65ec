namespace Minoza.BusinessCore.Pipeline
{
    using Minoza.DataComponent;
    using System.Collections.Generic;

    public interface ITotalFocusingMethodScanConfiguration
    {
        /// <summary>
        /// Gets the data type.
        /// </summary>
        /// <value>The data type.</value>
        GpuDataType DataType { get; }

        /// <summary>
        /// Gets the group data Id.
        /// </summary>
        int GroupDataID { get; }

        /// <summary>
        /// GPU used for the image; if null no image will be produced.
        /// </summary>
        IGpuDestination Gpu { get; set; }

        /// <summary>
        /// Context groups feeding the total focusing image; settable after creation.
        /// </summary>
        List<uint> SourceContextGroups { get; set; }

        TfmSourceColumnConfiguration ColumnIndex { get; }
    }
}
