/*
 * Storage mode plus the ascan, the firing source and the list of TfmData entries that make up a
 * dataset.
 */
using Minoza.Domain.Setup.Enums;
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class Dataset
    {
        public StorageMode storageMode { get; set; }
        public Ascan ascan { get; set; }
        public FiringSourceData firingSource { get; set; }
        public List<TfmData> tfms { get; set; }
    }
}
