/*
 * A patch that exposes read-only scan and index axes and redeclares BusinessDataArea with new.
 */
using BaseUtil.Net.Data;
using BusinessPatch = Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore;

namespace Minoza.Model.Inspection
{
    public interface IInternalPatch : IPatch
    {
        IReadOnlyAxis ScanAxis { get; }

        IReadOnlyAxis IndexAxis { get; }

        new IDataArea BusinessDataArea { get; }
    }
}
