/*
 * TxMatrix sparsity choices for V1_0R41; Full_Matrix is the zero, default value.
 */
using System;

namespace BusinessSetupHistory.V1_0R41.Setup.Enums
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
