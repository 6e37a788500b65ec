/*
 * Lists transmit matrix sparsity choices, from Full_Matrix to Sparse_1_16.
 */
namespace BusinessSetupHistory.V1_0R29.Setup.Enums
{
    public enum TxMatrixSparsityType
    {
        Full_Matrix,
        Sparse_1_2,
        Sparse_1_3,
        Sparse_1_4,
        Sparse_1_8,
        Sparse_1_16,
    }
}
