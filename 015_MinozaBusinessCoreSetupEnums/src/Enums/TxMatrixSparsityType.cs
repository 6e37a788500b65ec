/*
 * Transmit matrix density: Full_Matrix, or Sparse_1_2 through Sparse_1_16.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum TxMatrixSparsityType
    {
        Full_Matrix,
        Sparse_1_2,
        Sparse_1_3,
        Sparse_1_4,
        Sparse_1_8,
        Sparse_1_16
    }
}
