/*
 * Numbers thirty-two layout kinds with explicit values from zero to thirty-one, so each number
 * stays tied to its name. A repeated value would make two names alias one layout, and MultiAB
 * takes the highest number even though its name groups with earlier members.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Enums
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

        ACC = 11,

        ACS = 12,

        ABC = 13,

        ABCS = 14,

        ACRS = 15,

        ASCalibrationEnvelope = 16,

        TFMEnd = 17,

        TFMTop = 18,

        TFMSide = 19,

        MultiAS = 20,

        MultiABC = 21,

        MultiABS = 22,

        MultiACS = 23,

        TFMSideEnd = 24,

        TFMTopEnd = 25,

        TFMTopSideEnd = 26,

        MultiTFMEnd = 27,

        MultiTFMTopEnd = 28,

        MultiTFMSideEnd = 29,

        TFMAEnd = 30,

        MultiAB = 31,
    }
}
