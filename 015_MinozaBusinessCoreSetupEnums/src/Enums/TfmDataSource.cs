/*
 * Source of TFM input data: all of it, or gate A only.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum TfmDataSource
    {
        All,
        GateA
    }
}
