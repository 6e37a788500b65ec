namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// Defines the different types of TX matrix sparsity available.
    /// </summary>
    public enum TxMatrixSparsityType
    {
        /// <summary>
        /// Sparse_1_N names mean one emission in N; for example Sparse_1_4 with 64 pulsers would
        /// fire 16 of them.
        /// </summary>
        Full_Matrix,
        Sparse_1_2,
        Sparse_1_3,
        Sparse_1_4,
        Sparse_1_8,
        Sparse_1_16
    }
}
