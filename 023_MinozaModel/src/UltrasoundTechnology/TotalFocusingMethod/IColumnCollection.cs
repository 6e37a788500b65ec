using BaseUtil.Net.Collections;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// The columns of a total focusing method formation, in order.
    /// </summary>
    public interface IColumnCollection : IObservableReadOnlyList<IColumn>
    {
    }
}
