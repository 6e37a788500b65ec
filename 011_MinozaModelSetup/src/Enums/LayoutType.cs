/*
 * Numbers the predefined screen layouts, each name spelling out the views it holds. Every member
 * carries an explicit value, from 0 through 38 with none skipped, so a stored number keeps its
 * meaning even if members are reordered; the converter pairs them by name.
 */
namespace Minoza.Model.Setup.Enums
{
    public enum LayoutType
    {
        A = 0,
        B = 1,
        C = 2,
        R = 3,
        S = 4,
        AB = 5,
        AC = 6,
        AEnd = 7,
        AR = 8,
        AS = 9,
        ABS = 10,
        BSA = 11,
        CSA = 12,
        ACC = 13,
        ABC = 14,
        ACS = 15,
        ABCS = 16,
        ACRS = 17,
        ASCalibrationEnvelope = 18,
        TFMEnd = 19,
        TFMTop = 20,
        TFMSide = 21,
        MultiAS = 22,
        MultiAB = 23,
        MultiABPA = 24,  
        MultiABC = 25,
        MultiABS = 26,
        MultiABSPA = 27,
        MultiAC = 28,
        MultiACS = 29,
        TFMSideEnd = 30,
        TFMTopEnd = 31,
        TFMTopEndA = 32,
        TFMTopSideEnd = 33,
        MultiTFMEnd = 34,
        MultiTFMTopEnd = 35,
        MultiTFMTopEndA = 36,
        MultiTFMSideEnd = 37,
        TFMAEnd = 38,
    }
}
