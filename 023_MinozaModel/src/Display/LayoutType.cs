namespace Minoza.Model.Display
{
    /// <summary>
    /// Letters name the views shown, in order; Multi layouts show several groups and TFM layouts
    /// show total focusing views.
    /// </summary>
    public enum LayoutType
    {
        /// <summary>
        /// A-scan View
        /// </summary>
        A,

        /// <summary>
        /// B-scan View
        /// </summary>
        B,

        /// <summary>
        /// C-scan View
        /// </summary>
        C,

        /// <summary>
        /// R-scan View
        /// </summary>
        R,

        /// <summary>
        /// S-scan View
        /// </summary>
        S,

        /// <summary>
        /// A-scan and B-scan View
        /// </summary>
        AB,

        /// <summary>
        /// A-scan and C-scan View
        /// </summary>
        AC,

        /// <summary>
        /// A-scan and End-Scan View
        /// </summary>
        AEnd,

        /// <summary>
        /// A-scan and R-Scan View
        /// </summary>
        AR,

        /// <summary>
        /// S-Scan and A-scan View
        /// </summary>
        AS,

        /// <summary>
        /// A-scan, B-scan and S-scan View
        /// </summary>
        ABS,

        /// <summary>
        /// B-Scan, S-Scan and A-scan View
        /// </summary>
        BSA,

        /// <summary>
        /// C-Scan, S-Scan and A-scan View
        /// </summary>
        CSA,

        /// <summary>
        /// Large A-scan and C-scan View
        /// </summary>
        ACC,

        /// <summary>
        /// A-scan, B-scan and C-scan View
        /// </summary>
        ABC,

        /// <summary>
        /// A-scan, C-scan and S-scan View
        /// </summary>
        ACS,

        /// <summary>
        /// A-scan, B-scan, C-scan and S-scan View
        /// </summary>
        ABCS,

        /// <summary>
        /// A-scan, C-scan, R-scan and S-scan View
        /// </summary>
        ACRS,

        /// <summary>
        /// Used when performing sscan calibration
        /// </summary>
        ASCalibrationEnvelope,

        /// <summary>
        /// TFMEnd View
        /// </summary>
        TFMEnd,

        /// <summary>
        /// TFMTop View
        /// </summary>
        TFMTop,

        /// <summary>
        /// TFMSide View
        /// </summary>
        TFMSide,

        /// <summary>
        /// MultiAS View
        /// </summary>
        MultiAS,

        /// <summary>
        /// MultiAB View
        /// </summary>
        MultiAB,

        /// <summary>
        /// MultiABPA View
        /// </summary>
        MultiABPA,

        /// <summary>
        /// MultiABC View
        /// </summary>
        MultiABC,

        /// <summary>
        /// MultiABS View
        /// </summary>
        MultiABS,

        /// <summary>
        /// MultiABSPA view
        /// </summary>
        MultiABSPA,

        /// <summary>
        /// MultiAC View
        /// </summary>
        MultiAC,

        /// <summary>
        /// MultiACS View
        /// </summary>
        MultiACS,

        /// <summary>
        /// TFMSideEnd View
        /// </summary>
        TFMSideEnd,

        /// <summary>
        /// TFMTopEnd View
        /// </summary>
        TFMTopEnd,

        /// <summary>
        /// TFMTopEndA View
        /// </summary>
        TFMTopEndA,

        /// <summary>
        /// TFMTopSideEnd View
        /// </summary>
        TFMTopSideEnd,

        /// <summary>
        /// MultiTFMEnd View
        /// </summary>
        MultiTFMEnd,

        /// <summary>
        /// MultiTFMTopEnd View
        /// </summary>
        MultiTFMTopEnd,

        /// <summary>
        /// MultiTFMTopEndA View
        /// </summary>
        MultiTFMTopEndA,

        /// <summary>
        /// MultiTFMSideEnd View
        /// </summary>
        MultiTFMSideEnd,

        /// <summary>
        /// TFMAEnd View
        /// </summary>
        TFMAEnd
    }

}
