using System.Collections.Generic;
using Minoza.Domain.Setup40.Enums;
using Dimension = Minoza.Domain.Setup.DataEncoding.Dimension;
using StorageMode = Minoza.Domain.Setup.Enums.StorageMode;

namespace Minoza.Domain.Setup40.Group
{
    /// <summary>
    /// One stored dataset of a group, found by its path and placed by its data mapping.
    /// </summary>
    public class Dataset
    {
        public uint id { get; set; }
        public uint dataMappingId { get; set; }
        public DatasetFormat dataFormat { get; set; }
        public DataType? dataType { get; set; }
        public StorageMode storageMode { get; set; }
        public DataValue dataValue { get; set; }
        public string path { get; set; }
        public List<Dimension> dimensions { get; set; }
        public double? velocity { get; set; }
        public double? skewAngle { get; set; }
        public double? refractedAngle { get; set; }
    }
}
