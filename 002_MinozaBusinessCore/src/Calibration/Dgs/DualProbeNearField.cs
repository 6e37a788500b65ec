/*
 * Looks up a fixed near-field value for the same thirteen probe names, returning 0.0 for a null or
 * unknown name.
 */
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration.Dgs
{
    public static class DualProbeNearField
    {
        /// <summary>
        /// The keys are upper case and are compared exactly.
        /// </summary>
        private static readonly Dictionary<string, double> NearFieldDictionary = 
        new Dictionary<string, double>()
        {
            {"DL2R-7X18-0", 0.030000091},
            {"DL2R-7X18", 0.015000046},
            {"DL4R-6X20-0", 0.025000076},
            {"DL4R-6X20", 0.012000037},
            {"DL2R-11", 0.008000024},
            {"DL4R-3.5X10", 0.01000003},
            {"SEB2-0DEG", 0.030000091},
            {"SEB2-4DEG", 0.015000046},
            {"SEB4-0DEG", 0.025000076},
            {"SEB4-4DEG", 0.012000037},
            {"MSEB2-4DEG", 0.008000024},
            {"MSEB4-0DEG", 0.018000055},
            {"MSEB4-4DEG", 0.01000003}
        };

        public static double GetDualProbeNearField(String probeName)
        {
            if ((probeName == null))
            {
                return 0.0;
            }
            // Upper-casing before the exact lookup lets "seb2-0deg" match. For an unknown key,
            // TryGetValue leaves NearField at its default, 0.0.
            string Key = probeName.ToUpper();
            double NearField;
            NearFieldDictionary.TryGetValue(Key, out NearField);

            return NearField;
        }
    }
}
