/*
 * Estimates an FBH size from an echo's sound path and its amplitude ratio to a registration level,
 * using a tabulated grid of curves. Lengths are converted to inches. Depth is normalized by the
 * near field and the registration level by the effective probe diameter. FindXIndex finds the
 * depth cell, FindYIndex finds the curve row after subtracting the registration curve value from
 * AVG_Calculate, and Interpolate blends the grid back into a normalized size. If the lookup fails,
 * a 40-per-decade scaling of the registration level is used instead. Results are clamped to the
 * probe diameter, and a saturation flag is set when clamped.
 */
using System;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Reading.Accessor
{

    /// <summary>
    /// It calculate the value of FBH size on 
    /// the basis of input values. 
    /// </summary>
    internal static class ErsCalculator
    {
        /// <summary>
        /// Returns the size in inches. isSaturated is set when the amplitude reaches the table's
        /// top row or when the result is clamped to the probe diameter.
        /// </summary>
        static public float CalculateFbh(float soundpathInch, float ratio, out bool isSaturated,
            float probeEffectiveDiameterInInch, double specimenWedgeEquivalentHalfPathInMeter,
            double specimenNearFieldInMeter, double registrationLevelInMeter)
        {
            var registrationLevelInInch = (float)ConvertMeterToInch(registrationLevelInMeter);
            var val = FindRegLevel(soundpathInch, ratio,
                out isSaturated, probeEffectiveDiameterInInch,
                specimenWedgeEquivalentHalfPathInMeter, specimenNearFieldInMeter,
                registrationLevelInMeter);
            // A negative value means the lookup failed, because the depth is outside the grid or
            // the amplitude is below every row. The size then scales the registration level by
            // 10^(ratio/40); a ratio of 12 multiplies it by about 1.995.
            if (val < 0)
            {
                // no limit is specified for min registration level in requirement
                val = registrationLevelInInch * (float)Math.Pow(10, ratio / 40);
            }
            // For example, 0.3 in with a 0.25 in effective diameter becomes 0.25 and is flagged as
            // saturated.
            if (val > probeEffectiveDiameterInInch)
            {
                val = probeEffectiveDiameterInInch;
                isSaturated = true;
            }
            return val;
        }

        private static float FindRegLevel(float peakDepthIn, float overShoot, out bool isSaturated,
            double probeEffectiveDiameterInInch, double specimenWedgeEquivalentHalfPathInMeter,
            double specimenNearFieldInMeter, double registrationLevelInMeter)
        {
            // Cleared first so that every return path leaves the out flag set; only the
            // top-of-table case turns it on.
            isSaturated = false;

            var halfPathInInch = (float)ConvertMeterToInch(specimenWedgeEquivalentHalfPathInMeter);
            var nearFieldInInch = (float)ConvertMeterToInch(specimenNearFieldInMeter);

            // The sound path plus the wedge-equivalent half path, divided by the near field, gives
            // depth on the same scale as ArrX.
            var depthNormalized = (peakDepthIn + halfPathInInch) / nearFieldInInch;
            // Registration level as a fraction of the effective diameter, the scale of ArrY.
            var regNormalized = (float)(ConvertMeterToInch(registrationLevelInMeter) / probeEffectiveDiameterInInch);
            var xIndex = FindXIndex(depthNormalized);
            if (xIndex < 0) return -1;

            float curRegNormalized;
            var yIndex = FindYIndex(xIndex, overShoot, regNormalized, out curRegNormalized);
            if (yIndex < 0) return -1;
            // A v at or above the top row means the echo exceeds every tabulated size, so the full
            // diameter is returned as saturated.
            if (yIndex == NoOfYPoints)
            {
                isSaturated = true;
                return (float)probeEffectiveDiameterInInch;
            }

            // Interpolate yields a fraction of the diameter, which is scaled back to inches here.
            return Interpolate(xIndex, yIndex, depthNormalized, curRegNormalized) * (float)probeEffectiveDiameterInInch;
        }


        /// <summary>
        /// Interpolates along depth within rows y and y + 1 to get v1 and v2, then places v between
        /// v1 and v2 and maps it onto ArrY[y]..ArrY[y + 1]. FindXIndex keeps x + 1 at 34 or less
        /// and FindYIndex keeps y + 1 at 13 or less, so every read stays within the grid.
        /// </summary>
        private static float Interpolate(int x, int y, float a, float v)
        {
            var a1 = ArrX[x]; var v11 = (float)ArrUniversalDgSptr1D[y * NoOfXPoints + x];
            var a2 = ArrX[x + 1]; var v21 = (float)ArrUniversalDgSptr1D[y * NoOfXPoints + x + 1];

            var v1 = StraightLineFit(a1, a2, v11, v21, a);
            var v12 = (float)ArrUniversalDgSptr1D[(y + 1) * NoOfXPoints + x];
            var v22 = (float)ArrUniversalDgSptr1D[(y + 1) * NoOfXPoints + x + 1];
            var v2 = StraightLineFit(a1, a2, v12, v22, a);

            var a3 = ArrY[y]; float a4 = ArrY[y + 1];
            return StraightLineFit(v1, v2, a3, a4, v);
        }

        /// <summary>
        /// Line through (x1, y1) and (x2, y2), evaluated at fX; for example, from (1, 10) to (2,
        /// 20) at 1.5 gives 15.
        /// </summary>
        private static float StraightLineFit(float x1, float x2, float y1, float y2, float fX)
        {
            var slope = (y2 - y1) / (x2 - x1);
            var fY = y1 + slope * (fX - x1);
            return fY;
        }

        /// <summary>
        /// Returns i - 1 for the first ArrX[i] at or above a, so results run from 0 to 33. Depths
        /// below 0.7 or above the last grid value give -1. For example, 1.0 lies between 0.98994946
        /// and 1.048815 and yields 6.
        /// </summary>
        private static int FindXIndex(float a)
        {
            if (a < ArrX[0]) return -1;
            for (var i = 1; i < NoOfXPoints; i++)
            {
                if (a <= ArrX[i]) return (i - 1);
            }
            return -1;
        }

        /// <summary>
        /// Scans from row 13 downward for the first row whose value at column x is at or below v; v
        /// below row 0 gives -1. The top-row check runs first, so the loop returns at most row 12
        /// and row y + 1 always exists.
        /// </summary>
        private static int FindYIndex(int x, float db, float currentReg, out float v)
        {
            // The registration curve is evaluated at the cell's lower grid depth ArrX[x], not at
            // the exact normalized depth.
            v = db - DgsCalculateI(ArrX[x], currentReg);
            if (v >= ArrUniversalDgSptr1D[NoOfXPoints * 13 + x]) return NoOfYPoints;

            for (var i = 13; i >= 0; i--)
            {
                if (v >= ArrUniversalDgSptr1D[i * NoOfXPoints + x]) return i;
            }
            return -1;
        }

        private static float DgsCalculateI(float depthNormalized, float regNormalized)
        {
            float result;
            // Below 0.05, the curve is evaluated at 0.05 and reduced by 40·log10 of the ratio. For
            // example, 0.025 gives a correction of about -12.04, which raises the result by 12.04.
            // This also keeps AVG_Calculate's G1 at 0.05 or more.
            if (regNormalized < EffectiveRegistrationLowerLimit)
            {
                result = AVG_Calculate(depthNormalized, EffectiveRegistrationLowerLimit);
                var correction = 40f * (float)Math.Log10(regNormalized / EffectiveRegistrationLowerLimit);
                result -= correction;
            }
            else
            {
                result = AVG_Calculate(depthNormalized, regNormalized);
            }
            return result;
        }

        private const int NoOfXPoints = 35;
        private const int NoOfYPoints = 14;
        private const int KCalculations = 0;
        private const int LCalculations = 1;
        private const float EffectiveRegistrationLowerLimit = 0.05f;
        private const double E = Math.E;
        /// <summary>
        /// Depth grid forming the table's columns; each value is about 1.0595 times the previous
        /// one, running from 0.7 at index 0 to 1.4 at index 12.
        /// </summary>
        private static readonly float[] ArrX = { 0.7f, 0.7416242f, 0.78572345f, 0.83244497f, 0.8819447f, 0.9343879f,
            0.98994946f, 1.048815f, 1.1111808f, 1.177255f, 1.2472582f, 1.321424f, 1.4f, 1.4832484f,
            1.5714469f, 1.6648899f, 1.7638894f, 1.8687758f, 1.9798989f, 2.09763f, 2.2223616f, 2.35451f,
            2.4945164f, 2.642848f, 2.8f, 2.9664967f, 3.1428938f, 3.3297799f, 3.5277789f, 3.7375517f,
            3.9597979f, 4.19526f, 4.444723f, 4.70902f, 4.9890327f};
        /// <summary>
        /// Normalized size for each table row, from 0.05 at row 0 to 1.0 at row 13; Interpolate
        /// returns values on this scale.
        /// </summary>
        private static readonly float[] ArrY = { 0.05f, 0.06f, 0.08f, 0.1f, 0.12f, 0.15f, 0.2f, 0.24f, 0.3f, 0.4f, 0.48f,
            0.6f, 0.8f, 1.0f };

        /// <summary>
        /// Flattened grid of 14 rows by 35 columns, read as row * NoOfXPoints + column; each row
        /// matches an ArrY entry and each column an ArrX entry.
        /// </summary>
        private static readonly double[] ArrUniversalDgSptr1D = { -40.424755, -39.835896, -39.324459, -38.906357,
            -38.597946, -38.413776, -38.363766, -38.450779, -38.669876, -39.009605, -39.454659, -39.988613,
            -40.595943, -41.263058, -41.978622, -42.733429, -43.520134, -44.332901, -45.167107, -46.01907,
            -46.885857, -47.765102, -48.654903, -49.553707, -50.460232, -51.373428, -52.292416, -53.216469,
            -54.144962, -55.077377, -56.013268, -56.991554, -57.995064, -58.998577, -60.00209, -37.949184,
            -37.339428, -36.802803, -36.354809, -36.011848, -35.789207, -35.698311, -35.744087, -35.923641,
            -36.227032, -36.639675, -37.145172, -37.727554, -38.372601, -39.068291, -39.804802, -40.574249,
            -41.370338, -42.188049, -43.023388, -43.873119, -44.734634, -45.605793, -46.48481, -47.370205,
            -48.260696, -49.155193, -50.052734, -50.952457, -51.853588, -52.755398, -53.657219, -54.558395,
            -56.019669, -57.023182, -33.796192, -33.227688, -32.727703, -32.308186, -31.981342, -31.758385,
            -31.647945, -31.654551, -31.777697, -32.011967, -32.348068, -32.774429, -33.278736, -33.849121,
            -34.474831, -35.146538, -35.856365, -36.597755, -37.365292, -38.15453, -38.9618, -39.784073, -40.618832,
            -41.463966, -42.31768, -43.178455, -44.044968, -44.916054, -45.790695, -46.667957, -47.546993,
            -48.427017, -49.307281, -50.187065, -51.06567, -30.383467, -29.867565, -29.418465, -29.045649,
            -28.758389, -28.564871, -28.471199, -28.480516, -28.592505, -28.803434, -29.106758, -29.494019,
            -29.955849, -30.482801, -31.065937, -31.697163, -32.369381, -33.076477, -33.813259, -34.575371,
            -35.359142, -36.161507, -36.979897, -37.812157, -38.656479, -39.51133, -40.375412, -41.247623,
            -42.127022, -43.012798, -43.904255, -44.800793, -45.701889, -46.60709, -47.515991, -28.131741,
            -27.613516, -27.161867, -26.786257, -26.495935, -26.299063, -26.201715, -26.207003, -26.314573,
            -26.520664, -26.818682, -27.200129, -27.655588, -28.175556, -28.751036, -29.373875, -30.036898,
            -30.733917, -31.459658, -32.209663, -32.980171, -33.767994, -34.570454, -35.38525, -36.210434,
            -37.044308, -37.885399, -38.732414, -39.584198, -40.439709, -41.297997, -42.15818, -43.019436,
            -44.384197, -45.387711, -24.594578, -24.062057, -23.593803, -23.199236, -22.887762, -22.667963,
            -22.546606, -22.527712, -22.611927, -22.796415, -23.075312, -23.440584, -23.88302, -24.393126,
            -24.961777, -25.580633, -26.242315, -26.940449, -27.6696, -28.425194, -29.203382, -30.00095,
            -30.815197, -31.643869, -32.485065, -33.337181, -34.19886, -35.068954, -35.946476, -36.830585,
            -37.720558, -38.615765, -39.515667, -40.419788, -41.327717, -20.453983, -19.890194, -19.385736,
            -18.949785, -18.591843, -18.321053, -18.145296, -18.070198, -18.098295, -18.228628, -18.4569,
            -18.776138, -19.177656, -19.652012, -20.189812, -20.782257, -21.421431, -22.100409, -22.813257,
            -23.554947, -24.321245, -25.108606, -25.914059, -26.735119, -27.569698, -28.416039, -29.272657,
            -30.138292, -31.011873, -31.892487, -32.779343, -33.671768, -34.569172, -35.471046, -36.376945,
            -18.036798, -17.441925, -16.901455, -16.424168, -16.01943, -15.696657, -15.464514, -15.329945,
            -15.297219, -15.367267, -15.537516, -15.802304, -16.153706, -16.582523, -17.079195, -17.634483,
            -18.239891, -18.887875, -19.571882, -20.286306, -21.026394, -21.788128, -22.568113, -23.36348,
            -24.171782, -24.990931, -25.81912, -26.654783, -27.496538, -28.343157, -29.193525, -30.046638,
            -30.90155, -31.757378, -32.613274, -15.264503, -14.633184, -14.049943, -13.522867, -13.060894,
            -12.673469, -12.369966, -12.158837, -12.046641, -12.037111, -12.130574, -12.323893, -12.610968,
            -12.983618, -13.432572, -13.948344, -14.521873, -15.144897, -15.810127, -16.51128, -17.243004,
            -18.000792, -18.780857, -19.580038, -20.395681, -21.225561, -22.067806, -22.920841, -23.783329,
            -24.654133, -25.532284, -26.416954, -27.307425, -28.203077, -29.103378, -12.45522, -11.863977,
            -11.31378, -10.810755, -10.361616, -9.9734678, -9.6534872, -9.408453, -9.2441711, -9.1648712,
            -9.172699, -9.2674398, -9.4465466, -9.7054653, -10.03817, -10.43777, -10.897073, -11.409024,
            -11.967003, -12.565001, -13.197676, -13.860364, -14.549034, -15.260225, -15.990978, -16.73877,
            -17.501444, -18.277164, -19.064358, -19.861681, -20.667969, -21.482229, -22.303595, -23.131319,
            -23.964746, -10.487522, -9.9955177, -9.5460758, -9.1427383, -8.7890158, -8.4882803, -8.2436266,
            -8.0577364, -7.9327388, -7.8700891, -7.8704791, -7.9337916, -8.0591049, -8.2447443, -8.4883804,
            -8.7871532, -9.1378078, -9.5368385, -9.9806108, -10.465477, -10.987857, -11.544304, -12.131552,
            -12.746535, -13.386403, -14.048522, -14.730461, -15.42999, -16.145056, -16.873772, -17.614393,
            -18.365305, -19.125, -19.892065, -20.665167, -8.2761135, -8.1617889, -8.0474653, -7.9331408,
            -7.8188167, -7.7044926, -7.590168, -7.4758439, -7.3615193, -7.2471952, -7.1328712, -7.0185471,
            -6.93047, -6.9634271, -7.0481205, -7.1840248, -7.3703113, -7.6058726, -7.8893538, -8.2191906,
            -8.593646, -9.0108519, -9.4688473, -9.9656162, -10.499118, -11.067318, -11.668209, -12.299834,
            -12.960304, -13.647801, -14.360592, -15.097037, -15.85558, -16.634766, -17.43322, -3.4649999,
            -3.4649999, -3.4649999, -3.4649999, -3.4649999, -3.4649999, -3.4649999, -3.4649999, -3.4649999,
            -3.4649999, -3.4650371, -3.4858999, -3.5450351, -3.6422157, -3.7770717, -3.9490983, -4.1576643,
            -4.4020238, -4.6813278, -4.9946389, -5.3409443, -5.7191715, -6.1282015, -6.5668821, -7.0340405,
            -7.5284944, -8.0490627, -8.594574, -9.1638765, -9.7558413, -10.369367, -11.00339, -11.65688,
            -12.328848, -13.018344, -1.98, -1.98, -1.98, -1.98, -1.98, -1.98, -1.98, -1.93857, -1.9628396,
            -2.0129194, -2.0886166, -2.1896639, -2.3157232, -2.4663875, -2.641187, -2.839591, -3.0610161,
            -3.3048291, -3.5703528, -3.8568728, -4.1636395, -4.4898763, -4.8347826, -5.1975379, -5.5773053,
            -5.9732347, -6.3844652, -6.8101263, -7.249341, -7.7012253, -8.1648865, -8.6394272, -9.1239376,
            -9.6175022, -10.11919};

        /// <summary>
        /// Each row starts with a level in column 0, descending from 0.8 to 0.05; AvgInterpolation
        /// reads the other columns under the local names it gives them.
        /// </summary>
        private static readonly double[,] ArrAvgTable = { { 0.8, 7.35, 0.4, 5.7, 6, 13.5, 2.82 }, { 0.6, 8, 0.7, 6, 5.1, 13.6, 3.61 }, { 0.48, 8.35, 1.4, 5, 4, 13, 4.07 }, { 0.4, 7.9, 1.6, 3, 2.8, 12.7, 4.52 }, { 0.3, 7.9, 1.85, 1.9, 1.9, 13, 5.4 }, { 0.24, 7.75, 2.43, 1.8, 1.7, 13.2, 6.67 }, { 0.2, 7.6, 3.1, 1.8, 1.7, 13, 7.29 }, { 0.15, 7.5, 3.65, 1.8, 1.7, 13, 7.95 }, { 0.12, 7.4, 4.55, 1.8, 1.7, 12.7, 8.64 }, { 0.1, 7.35, 5.3, 1.8, 1.7, 12.2, 8.94 }, { 0.08, 7.35, 5.75, 1.8, 1.7, 12.5, 9.69 }, { 0.06, 7.35, 6.4, 1.6, 1.5, 12.5, 10.52 }, { 0.05, 7.3, 7.22, 1.4, 1.3, 12.1, 11.18 }, { 0.05, 7.25, 7.75, 1.4, 1.3, 11.8, 11.45 } };

        /// <summary>
        /// Returns 4.95 times a curve value for depth fA1 and level fG1, with the depth first
        /// mapped through 3.1733537·ln(10·A1). A G1 outside [0, 1] takes the special cases below;
        /// otherwise the two rows bracketing G1 are blended on a log scale.
        /// </summary>
        private static float AVG_Calculate(float fA1, float fG1)
        {
            double lnG, lnA, lnGmin;

            double A1 = fA1;
            double G1 = fG1;

            A1 = 3.1733537 * Math.Log(10 * A1);

            if (G1 < 0.0 || G1 > 1.0)
            {
                if (A1 < ArrAvgTable[0, 1])
                {
                    lnA = ArrAvgTable[0, 2];
                }
                else if (A1 >= 12.4)
                {
                    if (G1 < 0.0)
                    {
                        lnA = 0.552 * A1 - 4.8;
                    }
                    else
                    {
                        var Softline = A1 / 7.307;
                        var c = 0.43429 * Math.Log(20 * Math.PI * G1 * G1);
                        lnA = 0.552 * A1 - 4.8 + ((Softline > c) ? 4.04 * (Softline - c) : 0.0);
                    }
                }
                else
                {
                    // Both lnG and LNG_1 are 1.0 here, so the log difference is zero and lnA
                    // reduces to row 0's curve value Ad.
                    lnG = 1.0;
                    var Ad = AvgInterpolation(0, A1, 0);
                    var LNG_1 = 1.0;
                    var LNG1 = ArrAvgTable[0, 0];

                    lnA = Ad - Ad * (Math.Log(LNG_1) - Math.Log(lnG)) / (Math.Log(LNG_1) - Math.Log(LNG1));
                }
            }
            else
            {
                int k = 0;
                lnGmin = 0.0;

                // Column 0 descends, so k stops at the first row whose level is at or below G1,
                // while lnGmin keeps the level of the row before it. For example, G1 = 0.5 stops
                // at k = 2 (0.48) with lnGmin = 0.6. Since G1 is at least 0.05, k never exceeds 12
                // and row k + 1 exists.
                while (G1 < ArrAvgTable[k, 0])
                {
                    lnGmin = ArrAvgTable[k, 0];
                    k++;
                }

                var LNA_1 = AvgInterpolation(k, A1, 0);
                var LNG_1 = ArrAvgTable[k, 0];

                // When G1 is 0.8 or more, the loop never runs and the upper level is taken as 1.0
                // rather than lnGmin's 0.
                lnG = (Math.Abs(LNG_1 - 0.8) == 0) ? 1.0 : lnGmin;

                var LNA1 = AvgInterpolation(k + 1, A1, 1);
                lnA = LNA_1 - (LNA_1 - LNA1) * (Math.Log(lnG) - Math.Log(G1)) / (Math.Log(lnG) - Math.Log(LNG_1));
            }

            return (float)(4.95 * lnA);
        }

        private static double AvgInterpolation(int i, double A1, int calculationMode)
        {
            double A;
            var LNG1 = ArrAvgTable[i, 0];
            var LNA1 = ArrAvgTable[i, 1];
            var LNAmax = ArrAvgTable[i, 5];
            var LNAmin = ArrAvgTable[i, 2];
            var LNAsub = ArrAvgTable[i, 3];
            var LNAoffset = ArrAvgTable[i, 6];
            var LNAtop = ArrAvgTable[i, 4];

            // Chooses one of four shapes. Rows at 0.6 or above use a flat floor from column 2 when
            // A1 is at most column 1. The 0.48 row uses a straight line in that range. Past column
            // 5 the shape is a line of slope 1.106 plus column 6. Otherwise a curve equals column
            // 2 at A1 = column 1 and grows with distance from it, scaled by columns 3 and 4.
            if (LNG1 >= 0.6 && A1 <= LNA1)
                A = LNAmin;
            else if (Math.Abs(LNG1 - 0.48) < double.Epsilon && A1 <= LNA1)
                A = -0.126 * A1 + 2.45;
            else if (A1 >= LNAmax)
                A = 1.106 * (A1 - LNAmax) + LNAoffset;
            else
            {
                A = LNAsub * LNAsub;
                A = Math.Sqrt(A + A * ((A1 - LNA1) * (A1 - LNA1)) / (LNAtop * LNAtop));
                A += (LNAmin - LNAsub);

                // Only mode 0 subtracts 0.11·e^((A1 - 12.4)/2), which is 0.11 at A1 = 12.4;
                // AVG_Calculate uses mode 0 for row k and row 0, and mode 1 for row k + 1.
                if (calculationMode == 0)
                {
                    A -= 0.11 * Math.Pow(E, (A1 - 12.4) / 2);
                }
            }

            return A;
        }

        /// <summary>
        /// Every length passes through here, so all grid lookups work in inches.
        /// </summary>
        private static double ConvertMeterToInch(double valueInMeter)
        {
            return UnitUtils.Convert(valueInMeter, UnitType.Meter, UnitType.Inch);
        }

    }
}
