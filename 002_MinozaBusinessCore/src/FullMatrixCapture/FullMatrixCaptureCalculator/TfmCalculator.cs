/*
 * Wraps a native delay-calculator facade for total focusing method computations. Parameters
 * assigned through the Parameters setter configure the facade, and the facade is rebuilt when the
 * calculator type changes. The public methods then compute zones of influence, TCG gain maps,
 * delay coefficients and min/max delays from those parameters, so Parameters must be set, usually
 * through SetParametersForGroup, before any calculation. Failures inside the facade are caught,
 * logged and turned into null, NaN, empty or error-status results, and each caught failure also
 * serializes the current parameters to a numbered XML crash report. Crash report numbering is
 * static state shared by every instance, seeded when the type loads from reports already on disk
 * so earlier files are not overwritten.
 */
using DelayCalculatorCLI;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Diagnostic;
using Minoza.DataLayerToolbox.Tools;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    /// <summary>
    /// Returns results from the AdvancedDelayCalculator.dll
    /// </summary>
    internal class TfmCalculator : ITfmCalculator
    {
        #region Statics

        /// <summary>
        /// Path of the shared crash report folder; every instance writes its reports here.
        /// </summary>
        private static readonly string CrashReportsDirectory = CrashReports.CrashReportsSubdirectory;
        /// <summary>
        /// Decided once in the static constructor; when false, WriteCrashReport returns without
        /// writing anything.
        /// </summary>
        private static readonly bool _crashReportsEnabled;
        /// <summary>
        /// Number of the last report written; GetNextCrashReportFilePathName increments it before
        /// use, and the value is shared by every instance.
        /// </summary>
        private static int _crashReportNumber = 0;

        /// <summary>
        /// Runs once before the type is first used: it tries to create the folder, enables reports
        /// only if the folder exists afterwards, and seeds the counter from files already present.
        /// </summary>
        static TfmCalculator()
        {
            // Create crash reports directory in case it does not already exist
            try
            {
                Directory.CreateDirectory(CrashReportsDirectory);
            }
            catch (Exception)
            {
                // Ignore exception
            }

            // Checked after the attempt rather than from its outcome, so a folder that already
            // existed or was just created enables reports, while a failed creation disables them
            // silently.
            _crashReportsEnabled = Directory.Exists(CrashReportsDirectory);

            // Update crash report count (in case crash reports are not deleted and would be overriden)
            if (_crashReportsEnabled)
            {
                UpdateCrashReportCount();
            }
        }
        #endregion

        #region Types

        /// <summary>
        /// Selects which facade flavour Factory builds; Parallel is also used when no parameters
        /// exist yet.
        /// </summary>
        public enum CalculatorType
        {
            Parallel,
            Cod,
            Aod
        }

        private static class Factory
        {
            /// <summary>
            /// Builds a new facade and reports through type which calculator type it was built for.
            /// A null param yields Parallel, and the facade constructor flag is true only for Cod
            /// or Aod.
            /// </summary>
            internal static ITFMDelayCalculatorFacade Create(TfmCalculatorParametersBase param, out CalculatorType type)
            {
                // Times the construction so the elapsed time can be added to the global
                // statistics.
                Stopwatch sw = new Stopwatch();
                sw.Restart();

                type = param != null ? param.CalculatorType : CalculatorType.Parallel;

                TFMDelayCalculatorFacade facade = new DelayCalculatorCLI.TFMDelayCalculatorFacade(
                    param != null && param.CalculatorType == CalculatorType.Cod 
                    || param != null && param.CalculatorType == CalculatorType.Aod);

                // Statistics are optional; with no instance the measured time is dropped.
                var stats = Statistics.Instance;
                if (stats != null)
                {
                    stats.AddFacadeCreateStats(sw.Elapsed);
                }

                return facade;
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Read once from the LogMessages/Enabled setting in the public constructor, defaulting to
        /// false; when true, every public calculation logs an information message with its group
        /// ID.
        /// </summary>
        private readonly bool _sendMessages;
        private CalculatorType _calculatorType;
        /// <summary>
        /// Set by SetParametersForGroup; while null, partially invalid ranges are reported without
        /// any shift.
        /// </summary>
        private BaseUtil.Net.Value.IBoundedValue<double> _indexOffset;
        /// <summary>
        /// Replaced by Factory.Create whenever new parameters carry a different calculator type
        /// than the current facade.
        /// </summary>
        protected ITFMDelayCalculatorFacade _calculator;
        /// <summary>
        /// Null until Parameters is first set; the calculation and reporting methods dereference it
        /// without a check.
        /// </summary>
        protected TfmCalculatorParametersBase _parameters;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets parameters used by AdvancedDelayCalculator
        /// </summary>
        public TfmCalculatorParametersBase Parameters
        {
            get { return _parameters; }

            // Rejects null, then delegates to UpdateCalculatorIfNeeded, which may rebuild the
            // facade before storing and applying the new values.
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Parameters");

                UpdateCalculatorIfNeeded(value);
            }
        }

        public CalculatorType GetCalculatorType()
        {
            return _calculatorType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TfmCalculator"/> class.
        /// </summary>
        public TfmCalculator()
        {
            // _parameters is still null here, so the facade is always built as Parallel; the first
            // Parameters assignment carrying Cod or Aod replaces it.
            _calculator = Factory.Create(_parameters, out _calculatorType);
             _sendMessages = AppIni.GetBool("LogMessages", "Enabled", false);
        }

        /// <summary>
        /// Lets subclasses inject a facade and its type; _sendMessages keeps its default of false
        /// here, so no information messages are logged.
        /// </summary>
        protected TfmCalculator(ITFMDelayCalculatorFacade calculatorFacade, CalculatorType type)
        {
            _calculator = calculatorFacade;
            _calculatorType = type;
        }

        public override string ToString()
        {
            // Falls back to "null" so the object can be printed before parameters are assigned.
            return Parameters?.ToString() ?? "null";
        }
        #endregion

        #region Public

        /// <summary>
        /// Calculates Area of Influence for specified grouped
        /// </summary>
        /// <param name="groupId">Identifier of the group to be considered</param>
        /// <param name="sensitivityIndex">Sensitivity index represents the zone of influence of a PRF at a specific depth (see User requirement doc for more information)</param>
        /// <param name="isScattererDirectional">Indicates whether the scatterer is directional (parameter used by calculator)</param>
        /// <param name="scattererAngle">Angle of the scatterer (parameter used by calculator)</param>
        /// <returns>Calculated aim</returns>
        public double[,] CalculateAim(uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle)
        {
            // groupId is used only in this log message; the computation itself depends solely on
            // the current Parameters.
            if (_sendMessages)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Information, string.Format("TfmCalculator.CalculateAim() group ID: {0}", groupId));
            }

            // Both branches use the aim grid, and only the directional one passes the scatterer
            // angle. Parameters is read outside the helpers' try blocks, so an unset Parameters
            // throws here instead of producing a null result.
            if (!isScattererDirectional)
            {
                return CalculateAimWithoutScattererDirectional(out sensitivityIndex, Parameters.GridInfoForAim);
            }
            else
            {
                return CalculateAimWithScattererDirectional(out sensitivityIndex, scattererAngle, Parameters.GridInfoForAim);
            }
        }

        /// <summary>
        /// Calculates TCG gain map for specified grouped
        /// </summary>
        /// <param name="groupId">Identifier of the group to be considered</param>
        /// <param name="sensitivityIndex">Sensitivity index represents the zone of influence of a PRF at a specific depth (see User requirement doc for more information)</param>
        /// <param name="isScattererDirectional">Indicates whether the scatterer is directional (parameter used by calculator)</param>
        /// <param name="scattererAngle">Angle of the scatterer (parameter used by calculator)</param>
        /// <returns>Calculated TCG gain map</returns>
        public List<double[]> CalculateTcgGainMap(uint groupId, out double sensitivityIndex, bool isScattererDirectional,
                                                  double scattererAngle)
        {
            if (_sendMessages)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Information, string.Format("TfmCalculator.CalculateTcgGainMap() group ID: {0}", groupId));
            }

            // If the calculation failed, a is null and null is returned, after the crash report
            // has been written.
            var a = isScattererDirectional
                        ? CalculateAimWithScattererDirectional(out sensitivityIndex, scattererAngle, Parameters.GridInfoForGainMap)
                        : CalculateAimWithoutScattererDirectional(out sensitivityIndex, Parameters.GridInfoForGainMap);

            if (a == null)
            {
                return null;
            }

            // GetUpperBound returns the length minus one for each dimension, so a 0x0 result gives
            // zero rows and an empty list rather than null.
            int axis1 = a.GetUpperBound(0) + 1;
            int axis2 = a.GetUpperBound(1) + 1;
            
            List<double[]> tcg = new List<double[]>();
            // Each first-dimension index becomes one row and every value is negated; for example,
            // a 2x3 map holding 4.5 at [1,2] yields two arrays of length 3, with -4.5 at row 1,
            // position 2.
            for (int i = 0; i < axis1; i++)
            {
                double[] row = new double[axis2];
                for (int j = 0; j < axis2; j++)
                {
                    row[j] = -a[i, j];
                }
                tcg.Add(row);
            }

            return tcg;
        }

        /// <summary>
        /// Calculates delay, attenuation, TOF factor and extended TOF factor for specified grouped
        /// </summary>
        /// <param name="groupId">Identifier of the group to be considered</param>
        /// <returns>Calculated coefficients</returns>
        public CalculatorCoefficients CalculateCoefficientsTfmDelays(uint groupId)
        {
            if (_sendMessages)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Information, string.Format("TfmCalculator.CalculateCoefficientsTfmDelaysTransmission() group ID: {0}", groupId));
            }

            // Uses the delay grid together with the current ray information and active elements;
            // errors come back in the result's Status rather than as exceptions.
            return CalculateCoefficientsTfmDelays(Parameters.GridInfoForDelays, Parameters.PairRayInfo, Parameters.PairActiveElements);
        }

        /// <summary>
        /// Calculates min/max delays from previously calculated coefficients for specified grouped
        /// </summary>
        /// <param name="groupId">Identifier of the group to be considered</param>
        /// <returns>Calculated min/max delays</returns>
        public PairBoundsDelays CalculateMinMaxDelaysFromCoefficients(uint groupId, CalculatorCoefficients calculatorCoefficients)
        {
            try
            {
                if (_sendMessages)
                {
                    DiagnosticsLibrary.SendMessage(LevelEnum.e_Information, string.Format("TfmCalculator.CalculateMinMaxDelaysFromCoefficients() for group ID: {0}", groupId));
                }

                // A null pair means the coefficients carry an error status, because SetError
                // clears them, so an empty bounds object is returned without calling the facade.
                IPairCoefficients coefficients = calculatorCoefficients.PairCoefficients;
                if (coefficients == null)
                {
                    return new PairBoundsDelays();
                }

                // Uses the same delay grid that CalculateCoefficientsTfmDelays passes to the
                // facade when it produces the coefficients.
                PairBoundsDelays delays = _calculator.CalculateMinMaxDelaysFromCoefficients(coefficients, Parameters.GridInfoForDelays);

                // Builds the returned object from the transmission and reception bounds of the
                // facade's result.
                PairBoundsDelays pairBoundsDelays = new DelayCalculatorCLI.PairBoundsDelays(
                    delays.GetBounds(TransmitReceiveMode.Transmission),
                    delays.GetBounds(TransmitReceiveMode.Reception));

                return pairBoundsDelays;
            }
            catch (Exception e)
            {
                // Any failure, including a null calculatorCoefficients argument, is logged with
                // its stack trace, recorded in a crash report and answered with an empty bounds
                // object.
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.StackTrace);
                WriteCrashReport(e);
                return new PairBoundsDelays();
            }
        }

        /// <summary>
        /// Sets parameters used by the facade using setup of the specified FMC context group
        /// </summary>
        /// <param name="contextGroup">Context group used to set configuration</param>
        public void SetParametersForGroup(TotalFocusingMethodContextGroup contextGroup)
        {
            // Order matters: assigning Parameters may rebuild and reconfigure the facade, and the
            // index offset stored next is used later when shifting partially reachable ranges.
            Parameters = contextGroup.CalculatorParameters;
            SetIndexOffset(contextGroup.IndexOffset);
        }

        /// <summary>
        /// Writes Total Focusing Method calculator parameters to specified file
        /// </summary>
        /// <param name="filePathName">File where to write parameters</param>
        public void WriteParams(string filePathName, [CallerMemberName] string callerMemberName = "")
        {
            // Writes the same XML report as a crash report but with no exception; callerMemberName
            // defaults to the calling method's name through CallerMemberName.
            WriteParametersToFile(filePathName, null, callerMemberName);
        }

        /// <summary>
        /// Does the calculations using a linear array probe? 
        /// </summary>
        /// <returns>Result.</returns>
        public bool IsConfiguredProbeLinearArray()
        {
            // Assumes TfmSetup is an InspectionSetup; any other setup type makes the cast throw.
            return ((InspectionSetup)Parameters.TfmSetup).ProbeInformations.Type == DelayCalculatorCLI.ProbeType.LINEAR;
        }
        #endregion

        #region Protected

        /// <summary>
        /// Updates the calculator and its parameters if needed
        /// </summary>
        /// <param name="parameters"></param>
        protected virtual void UpdateCalculatorIfNeeded(TfmCalculatorParametersBase parameters)
        {
            // The facade is rebuilt only when the calculator type changes; otherwise the existing
            // facade is reused and simply reconfigured.
            if (_calculatorType != parameters.CalculatorType)
            {
                _calculator = Factory.Create(parameters, out _calculatorType);
            }

            // Stored before SetConfiguration so that a crash report written on failure contains
            // the new parameters; the parameters stay assigned even if configuration fails.
            _parameters = parameters;

            try
            {
                _calculator.SetConfiguration(_parameters.TfmSetup);
            }
            catch (Exception e)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.StackTrace);
                WriteCrashReport(e);
            }
        }
        #endregion

        #region Private

        private void SetIndexOffset(BaseUtil.Net.Value.IBoundedValue<double> indexOffset)
        {
            _indexOffset = indexOffset;
        }

        /// <summary>
        /// Directional zone of influence: converts scattererAngle from degrees to an Angle and
        /// passes true to the facade. On failure it returns null with sensitivityIndex set to NaN,
        /// so callers can detect the error.
        /// </summary>
        private double[,] CalculateAimWithScattererDirectional(out double sensitivityIndex,
                                                               double scattererAngle,
                                                               GridInformation gridInformation)
        {
            try
            {
                return _calculator.CalculateZoneOfInfluence(gridInformation,
                                                            Parameters.PairRayInfo,
                                                            Parameters.PairActiveElements,
                                                            true,
                                                            Angle.FromDegrees(scattererAngle),
                                                            out sensitivityIndex);
            }
            catch (Exception e)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.StackTrace);
                WriteCrashReport(e);
                sensitivityIndex = double.NaN;
                return null;
            }
        }

        /// <summary>
        /// Non-directional variant with the same inputs and failure handling, passing false and no
        /// angle.
        /// </summary>
        private double[,] CalculateAimWithoutScattererDirectional(
            out double sensitivityIndex, GridInformation gridInformation)
        {
            try
            { 
                return _calculator.CalculateZoneOfInfluence(gridInformation,
                                                            Parameters.PairRayInfo,
                                                            Parameters.PairActiveElements,
                                                            false,
                                                            out sensitivityIndex);
            }
            catch (Exception e)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.StackTrace);
                WriteCrashReport(e);
                sensitivityIndex = double.NaN;
                return null;
            }
        }

        /// <summary>
        /// Starts from a Valid result and lets the helper fill it. Any exception turns it into an
        /// Invalid status carrying the exception message, with the coefficients cleared.
        /// </summary>
        private CalculatorCoefficients CalculateCoefficientsTfmDelays(
            GridInformation gridInformation,
            PairRayInformation pairRayInformation,
            PairActiveElements pairActiveElements)
        {
            CalculatorCoefficients dualCoefficients = new CalculatorCoefficients();

            try
            {
                UnsafeCalculateCoefficientsTfmDelays(gridInformation, pairRayInformation, pairActiveElements, dualCoefficients);
            }
            catch (Exception e)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.StackTrace);
                WriteCrashReport(e);

                var invalidStatus = new ComputationZoneStatus(Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.Invalid, e.Message);

                dualCoefficients.SetError(invalidStatus);
            }

            return dualCoefficients;
        }

        /// <summary>
        /// Computes coefficients and reachability together. The coefficients are kept only when the
        /// transmission and reception statuses combine to Valid; otherwise they are discarded and
        /// the combined error status is stored.
        /// </summary>
        private void UnsafeCalculateCoefficientsTfmDelays(GridInformation gridInformation,
                                                          PairRayInformation pairRayInformation,
                                                          PairActiveElements pairActiveElements,
                                                          CalculatorCoefficients dualCoefficients)
        {
            PairReachableStatus pairReachableStatus;
            IPairCoefficients coefficients = _calculator.CalculateCoefficientsTFMDelays(gridInformation,
                                                                                        pairRayInformation,
                                                                                        pairActiveElements,
                                                                                        out pairReachableStatus);

            ComputationZoneStatus transmissionStatus = ToComputationZoneStatus(pairReachableStatus, TransmitReceiveMode.Transmission);
            ComputationZoneStatus receptionStatus = ToComputationZoneStatus(pairReachableStatus, TransmitReceiveMode.Reception);

            // Combine keeps the worse of the two; for example, a partial transmission range
            // combined with a fully unreachable reception range gives FullyInvalid.
            IComputationZoneStatus combined = ComputationZoneStatus.Combine(transmissionStatus, receptionStatus);

            if (combined.Type == Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.Valid)
            {
                dualCoefficients.SetCoefficients(coefficients);
            }
            else
            {
                dualCoefficients.SetError(combined);
            }
        }

        /// <summary>
        /// Maps one direction's reachability to a status: nothing reachable gives FullyInvalid,
        /// some but not all gives PartiallyInvalid with the reachable index range, and everything
        /// reachable gives the shared ValidStatus.
        /// </summary>
        private ComputationZoneStatus ToComputationZoneStatus(PairReachableStatus pairReachableStatus,
                                                              TransmitReceiveMode transmitReceiveMode)
        {
            ReachableStatus reachableStatus = pairReachableStatus.GetReachableStatus(transmitReceiveMode);

            if (reachableStatus.IsEntireUnreachable())
            {
                return new ComputationZoneStatus(Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.FullyInvalid,
                                                 "Could not determine coefficients in transmission for requested zone.");
            }

            if (!reachableStatus.IsEntireReachable())
            {
                return CreatePartiallyInvalidStatus(reachableStatus);
            }

            return ComputationZoneStatus.ValidStatus;
        }

        /// <summary>
        /// Reports the reachable index range. When an index offset is set, it is converted to
        /// millimetres and added to both ends; for example, a reachable range of 10 to 40 with a 5
        /// mm offset becomes 15 to 45.
        /// </summary>
        private ComputationZoneStatus CreatePartiallyInvalidStatus(ReachableStatus reachableStatus)
        {
            double minIndexReachable = reachableStatus.GetMinIndexReachable();
            double maxIndexReachable = reachableStatus.GetMaxIndexReachable();

            if (_indexOffset != null)
            {
                double indexOffsetInMm = BaseUtil.Net.Unit.UnitUtils.Convert(_indexOffset.Value, _indexOffset.Unit, BaseUtil.Net.Unit.UnitType.mm);
                minIndexReachable = minIndexReachable + indexOffsetInMm;
                maxIndexReachable = maxIndexReachable + indexOffsetInMm;
            }

            return new ComputationZoneStatus(Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.PartiallyInvalid,
                                                    "Could not determine coefficients for requested zone.",
                                                    minIndexReachable,
                                                    maxIndexReachable);
        }

        /// <summary>
        /// Returns immediately when the folder could not be prepared; otherwise writes the
        /// parameters and the error to the next numbered file, with callerMemberName naming the
        /// method that caught the error.
        /// </summary>
        private void WriteCrashReport(Exception error, [CallerMemberName] string callerMemberName = "")
        {
            if (!_crashReportsEnabled)
            {
                return;
            }

            string crashReportPathName = GetNextCrashReportFilePathName();
            
            WriteParametersToFile(crashReportPathName, error, callerMemberName);
        }

        /// <summary>
        /// Gathers the setup, delay and aim grids, ray information and active elements for both
        /// directions into one report. Any failure while gathering or writing, such as unset
        /// parameters, is only logged, so reporting never throws.
        /// </summary>
        private void WriteParametersToFile(string filePathName, Exception error, [CallerMemberName] string callerMemberName = "")
        {
            try
            {
                var result = new TfmCalculatorSetupReport(callerMemberName, error);

                result.Setup = Parameters.TfmSetup;
                result.GridInfoForDelays = Parameters.GridInfoForDelays;
                result.GridInfoForZoneOfInfluence = Parameters.GridInfoForAim;
                result.RayInfoInTransmission = Parameters.PairRayInfo.GetRayInformation(TransmitReceiveMode.Transmission);
                result.RayInfoInReception = Parameters.PairRayInfo.GetRayInformation(TransmitReceiveMode.Reception);
                // Active elements for each direction are gathered into new lists that the report
                // holds.
                result.ActiveElementsInTransmission = new List<ElementPosition>(Parameters.PairActiveElements.GetActiveElements(TransmitReceiveMode.Transmission));
                result.ActiveElementsInReception = new List<ElementPosition>(Parameters.PairActiveElements.GetActiveElements(TransmitReceiveMode.Reception));

                Write(filePathName, result);
            }
            catch (Exception e)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.e_Error, e.StackTrace);
            }
        }

        /// <summary>
        /// Serializes using the static type T; StreamWriter creates the file or overwrites an
        /// existing one, and the using block closes it.
        /// </summary>
        private static void Write<T>(string path, T settings)
        {
            using (StreamWriter stream = new StreamWriter(path))
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(stream, settings);
            }
        }

        private static string GetNextCrashReportFilePathName()
        {
            // Increments first: with no prior reports the first file is number 1, and with
            // existing reports numbered up to 7 the next one is 8.
            _crashReportNumber++;
            return string.Format(@"{0}\TfmCalculatorCrashReport_{1}.xml", CrashReportsDirectory, _crashReportNumber);
        }

        /// <summary>
        /// Scans existing report files for the highest number. The result is -1 when none exist or
        /// none parse, and it is clamped to 0 so numbering then starts at 1.
        /// </summary>
        private static void UpdateCrashReportCount()
        {
            int maxIndex = -1;
            var directory = new DirectoryInfo(CrashReportsDirectory);
            var fileInfos = directory.EnumerateFiles("TfmCalculatorCrashReport_*.xml");
            foreach (var fileInfo in fileInfos)
            {
                int index = ParseNumber(fileInfo.Name);
                maxIndex = Math.Max(maxIndex, index);
            }
            _crashReportNumber = Math.Max(0, maxIndex);
        }

        /// <summary>
        /// sscanf returns the number of fields it filled. A positive count yields the parsed
        /// number, while a zero or negative count is returned as is, so a file whose number does
        /// not parse counts as 0 or less; any exception yields -1.
        /// </summary>
        private static int ParseNumber(string fileName)
        {
            try
            {
                int value = 0;
                int count = Msvcrt.sscanf(fileName, @"TfmCalculatorCrashReport_%d.xml", out value);

                if (count > 0) return value;

                return count;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Direct import of the C runtime sscanf using the cdecl calling convention; the out
        /// parameter receives the value matched by %d.
        /// </summary>
        private static class Msvcrt
        {
            [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "sscanf")]
            public static extern int sscanf(string buffer, string format, out int count);
        }
        #endregion
    }
}
