using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.DataComponent;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Maps row identifiers to the data component's uint ids and back. The forward mapping starts
    /// from a RowIdentifier, from a total focusing method group with a row id, or from a group id
    /// with a row id.
    /// </summary>
    internal interface IRowIdConverter
    {
        uint ToDataComponent(RowIdentifier contextIdentifier);

        uint ToDataComponent(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, uint rowId);

        uint ToDataComponent(uint groupId, uint rowId);

        RowIdentifier FromDataComponent(uint rowIdentifier);
    }
}
