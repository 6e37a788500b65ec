namespace Minoza.BusinessCore
{
    //Note: if add ,remove, or change already existing members, should change NdtGlobalResource.dll's GlobalResourceStringTable.designer.cs file as well.
    public enum FocusingDepthType
    {
        /// <summary>
        /// Member names here must stay in step with a separate resource string table, so add,
        /// remove or rename only together with it.
        /// </summary>
        TrueDepthFocusing,
        HalfPathFocusing,
    }
}
