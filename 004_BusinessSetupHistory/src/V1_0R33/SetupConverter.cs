/*
 * Upgrades a version 1.0 R32 context setup to the R33 shape. Plain fields are copied as they are.
 * The gate list and the SumGainMode enum go to the caller's automaticConvert delegate along with
 * their source and target types. The R32 time-corrected gain curve is mapped by hand into the R33
 * sizing curve through the private overloads. A null input yields null at every level.
 */
#region

using System;
using System.Linq;
using BusinessSetupHistory;
using BusinessSetupHistory.V1_0R33.Setup;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

#endregion

namespace BusinessSetupHistory.V1_0R33
{
    /// <summary>
    /// SetupConverter Class
    /// </summary>
    static class SetupConverter
    {
        #region Context

        /// <summary>
        /// Conversion method for Context
        /// </summary>
        /// <param name="setup">Previous setup to be converted</param>
        /// <param name="automaticConvert">Automatic conversion delegate</param>
        /// <returns>Converted Context setup</returns>
        public static ContextSetup Convert(V1_0R32.Setup.ContextSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
                return null;

            // The delegate's result is cast to the R33 type, so the delegate must return an object
            // of that type for the given type pair.
            return new ContextSetup
            {
                ID = setup.ID,
                GateSetups = (System.Collections.Generic.List<V1_0R33.Setup.GateSetup>)automaticConvert(setup.GateSetups, typeof(System.Collections.Generic.List<V1_0R32.Setup.GateSetup>), typeof(System.Collections.Generic.List<V1_0R33.Setup.GateSetup>)),
                BeamDelay = setup.BeamDelay,
                GainOffset = setup.GainOffset,
                SumGain = setup.SumGain,
                SumGainMode = (V1_0R33.Setup.Enums.SumGainMode)automaticConvert(setup.SumGainMode, typeof(V1_0R32.Setup.Enums.SumGainMode), typeof(V1_0R33.Setup.Enums.SumGainMode)),
                SkewAngle = setup.SkewAngle,
                SizingCurve = Convert(setup.TimeCorrectedGainCurve),
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                RefractedAngle = setup.RefractedAngle
            };
        }

        private static SizingCurveSetup Convert(V1_0R32.Setup.TimeCorrectedGainCurveSetup setup)
        {
            if (setup == null)
                return null;

            // TCGIndex becomes SectionIndex, and the point list is rebuilt element by element.
            return new SizingCurveSetup
            {
                SectionIndex = setup.TCGIndex,
                Points = Convert(setup.Points),
                IsSynchro = setup.IsSynchro
            };
        }

        private static System.Collections.Generic.List<SizingPointSetup> Convert(System.Collections.Generic.List<V1_0R32.Setup.TimeCorrectedGainPointSetup> setup)
        {
            if (setup == null)
                return null;

            // The method group resolves to the single-point overload, so each point is mapped in
            // order and a null entry stays null.
            return setup.Select(Convert).ToList();
        }

        private static SizingPointSetup Convert(V1_0R32.Setup.TimeCorrectedGainPointSetup setup)
        {
            if (setup == null)
                return null;

            // Gain is stored as Value: a point with Time 10 and Gain 6 becomes Time 10, Value 6.
            return new SizingPointSetup
            {
                Time = setup.Time,
                Value = setup.Gain
            };
        }

        #endregion
    }
}
