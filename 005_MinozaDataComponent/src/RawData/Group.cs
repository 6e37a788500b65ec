namespace Minoza.DataComponent.RawData
{
    /// <summary>
    /// A processizable group 
    /// that can be independently 
    /// mapped into a Servcie Rawtype Mapping
    /// </summary>
    public class Group
    {
        /// <summary>
        /// How many ascan collections will be in a processiable group
        /// </summary>
        public int AscanCount { get; set; }

        /// <summary>
        /// How many points in each ascan
        /// </summary>
        public int AscanPointCount { get; set; }

        /// <summary>
        /// How many C-Scan values per ascan
        /// </summary>
        public int CscanCountPerAscan { get; set; }

        /// <summary>
        /// The number of columns in a 
        /// processiable group
        /// </summary>
        public int TfmColumnCount { get; set;}

        /// <summary>
        /// The number of points per column
        /// in a processiable group
        /// </summary>
        public int TfmPointCountPerColumn { get; set; }
    }
}
