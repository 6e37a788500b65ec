/*
 * A thin wrapper that exposes a total focusing method context as a column and reads its ID and TCG
 * curve from that context on every access.
 */
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
  internal class Column : IColumn
  {
    /// <summary>
    /// Nothing is cached, so ID and Tcg always reflect the business context's current state.
    /// </summary>
    private readonly ITotalFocusingMethodContext             _businessContext;

    #region Public properties

    public uint ID
    {
      get
      {
        return _businessContext.ID;
      }
    }

    public UltrasoundTechnology.Sizing.IReadOnlySizingCurve  Tcg
    {
      get
      {
        return _businessContext.Tcg;
      }
    }
    #endregion

    public Column(ITotalFocusingMethodContext businessContext)
    {
      _businessContext = businessContext;
    }
  }
}
