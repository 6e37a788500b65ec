/*
 * Reports whether group data access is initialized, along with its group data id.
 */
using System;

namespace Minoza.Model.Layout.Configuration
{
    public interface IGroupDataAccessor
    {
        Boolean IsInitialized { get; }
        Int32 GroupDataId { get; }
    }
}
