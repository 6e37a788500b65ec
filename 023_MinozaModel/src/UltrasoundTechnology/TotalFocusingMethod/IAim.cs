namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    using System;

    /// <summary>
    /// Interface for the Aim object.
    /// </summary>
    public interface IAim
    {
        /// <summary>
        /// Event raised when a new AIM is acquired.
        /// </summary>
        event EventHandler Changed;

        /// <summary>
        /// Gets the minimum amplitude percentage in the AIM.
        /// </summary>
        float MinAmplitude
        {
            // MinAmplitude is a percentage, while AmplitudeRange is in dB.
            get;
        }

        /// <summary>
        /// Gets the data range of amplitudes in dB.
        /// </summary>
        float AmplitudeRange
        {
            // The range is in dB.
            get;
        }

        /// <summary>
        /// Gets the number of rows of the AIM.
        /// </summary>
        int RowCount
        {
            // Row indices run from 0 to RowCount - 1.
            get;
        }

        /// <summary>
        /// Gets the number of columns of the AIM.
        /// </summary>
        int ColumnCount
        {
            // Column indices run from 0 to ColumnCount - 1.
            get;
        }

        /// <summary>
        /// Gets the sensivity index of the AIM (used to avg amplitudes).
        /// </summary>
        double SensitivityIndex
        {
            // The sensitivity index is used when averaging amplitudes.
            get;
        }

        /// <summary>
        /// Gets or sets a boolean to notify AIM has changed.
        /// </summary>
        bool NeedToRefresh
        {
            // The setter lets a consumer clear the flag after refreshing.
            get; set;
        }

        /// <summary>
        /// Gets a boolean to know if the AIM is valid.
        /// </summary>
        bool IsValid
        {
            // Check IsValid before reading positions or amplitudes.
            get;
        }

        /// <summary>
        /// Gets the x pixel position of the AIM (in mm).
        /// </summary>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="columnIndex">The column index.</param>
        /// <returns>The float value of the x position in mm.</returns>
        float GetPositionX(int rowIndex, int columnIndex);

        /// <summary>
        /// Gets the y pixel position of the AIM (in mm).
        /// </summary>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="columnIndex">The column index.</param>
        /// <returns>The float value of the y position in mm.</returns>
        float GetPositionY(int rowIndex, int columnIndex);

        /// <summary>
        /// Gets the z pixel position of the AIM (in mm).
        /// </summary>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="columnIndex">The column index.</param>
        /// <returns>The float value of the z position in mm.</returns>
        float GetPositionZ(int rowIndex, int columnIndex);

        /// <summary>
        /// Gets the amplitude for the actual row and column.
        /// </summary>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="columnIndex">The column index.</param>
        /// <returns>The amplitude.</returns>
        double GetAmplitude(int rowIndex, int columnIndex);
    }
}
