/*
 * Keeps process-wide debug and feature switches as static flags, most of them filled from the
 * application's INI settings through AppIni. The static constructor subscribes to AppIni.Changed.
 * After the class is first used, each settings change reruns ReadIniFile and overwrites every flag
 * it covers. Nothing here reads the file at startup, so a caller must call ReadIniFile, or
 * ReadScanPlanIniFile for the scan-plan application, before the values mean anything. A few flags
 * are never read from the file and change only through their setters. The file also defines
 * InvalidDelaysGroupInformation, an immutable pair of a delay group id and its error message.
 */
using System;

using Minoza.DataLayerToolbox.Tools;

namespace Minoza.Model
{
    using String = System.String;

    public static class DebugOptions
    {
        /// <summary>
        /// Runs once, before the first access to any member of the class. It only subscribes and
        /// does not load values, so the flags keep their C# defaults until a read method runs or
        /// the settings change.
        /// </summary>
        static DebugOptions()
        {
            AppIni.Changed += OnIniFileChanged;
        }

        /// <summary>
        /// Neither read method assigns this flag, so a settings change leaves it untouched. The
        /// same holds for EnableUltrasoundMode, DisableTcgAim, DebugApplySetup and
        /// UseNewBCSPipeline.
        /// </summary>
        public static bool DisableSScan { get; set; }
        public static bool OutsideToleranceIsBlue { get; set; }
        public static bool EnableUltrasoundMode { get; set; }
        public static bool DisableTcgAim { get; set; }
        public static bool ShowDiagnosticsView { get; set; }
        /// <summary>
        /// The setter is private, so only the two read methods change this value, and both read the
        /// same LiveTimings key.
        /// </summary>
        public static bool LiveTimingsEnabled { get; private set; }
        public static bool MemoryInfoEnabled { get; set; }
        public static bool DisableDelayPlayback { get; set; }
        public static bool DisableInterruptibleProcess { get; set; }
        public static bool DebugApplySetup { get; set; }
        /// <summary>
        /// Whether the formation data are cleared on the GPU by the new B-C-S pipeline (off: the
        /// legacy empty cycle).
        /// </summary>
        public static bool UseNewBCSPipeline { get; set; }
        /// <summary>
        /// Only ReadIniFile sets this, and ReadScanPlanIniFile leaves it as it was.
        /// </summary>
        public static bool SupportLegacyDataFiles { get; private set; }
        /// <summary>
        /// Both forced disk-space flags can become true only while the HardDiskSpace TestsEnabled
        /// key is true; otherwise ReadIniFile resets them to false.
        /// </summary>
        public static bool ForceCriticalSpaceReached { get; private set; }
        public static bool ForceWarningSpaceReached { get; private set; }

        public static bool SupportSingleMatrixProbe { get; set; }
        public static bool DisableTfmFmcModeType { get; set; }
        public static bool LogMessageEnabled { get; set; }
        public static bool UseSetupsDelays { get; set; }
        public static bool Editable_DMA_SM_Aperture_CouplingCheck { get; set; }
        public static bool AreTFMReceiversEditable { get; set; }
        public static bool PaCalcUseNewWhenPossible { get; set; }
        public static bool PaCalcLogError { get; set; }
        public static bool PaCalcSerializeSetup { get; set; }
        public static bool PaCalcSerializeLaws { get; set; }

        // DX renderer
        public static bool DxEngineCrashLogsActivated { get; set; }

        public static bool TfmCalcDisableAimComputation { get; set; }
        public static bool TfmCalcSerializeSetup { get; set; }
        public static bool TfmCalcSerializeAim { get; set; }
        public static bool TfmCalcSerializeCrashReportOnError { get; set; }

        // Remote Services
        public static bool DisableConnectionServicesStatus { get; set; }
        public static bool DisableRemoteCollaborationService { get; set; }
        public static bool DisableGeoLocationServices { get; set; }
        public static bool DisableOneDriveFileService { get; set; }

        // File Option
        public static bool FileOptionDisableSave { get; set; }
        public static bool FileOptionWriteAsync { get; set; }
        public static bool FileOptionShowFileVersionWarning { get; set; }
        public static bool FileOptionNDENextVersion { get; set; }
        public static bool FileOptionForceDisableCache { get; set; }

        // Iguana
        public static bool EditableBeamScanOffsetRaster { get; set; }

        // Scan plan
        public static bool ScanPlanDebugMenu { get; set; }

        #region Lateral Sectorial

        public static bool EnableLateralSectorial { get; set; }

        #endregion

        #region NDE Next

        public static bool EnableNewSystemAxis { get; set; }

        #endregion

        /// <summary>
        /// Refreshes through ReadIniFile only. ScanPlanDebugMenu, which only ReadScanPlanIniFile
        /// assigns, is therefore not refreshed when the settings change.
        /// </summary>
        private static void OnIniFileChanged()
        {
            ReadIniFile();
        }

        /// <summary>
        /// Reassigns every INI-backed flag in one pass, including those with public setters, so a
        /// value set in code lasts only until the next call or settings change. A property's key
        /// can differ from its name: FileOptionDisableSave reads DataLayerDisableSave.
        /// </summary>
        public static void ReadIniFile()
        {
            LiveTimingsEnabled = AppIni.GetBool("LiveTimings", "Enabled");
            ShowDiagnosticsView = AppIni.GetBool("DebugMenu", "ShowDiagnosticsWindow");
            OutsideToleranceIsBlue = AppIni.GetBool("DebugMenu", "OutsideToleranceIsBlue");
            SupportLegacyDataFiles = AppIni.GetBool("DebugMenu", "SupportLegacyDataFiles");
            // UseSetupsDelays, Editable_DMA_SM_Aperture_CouplingCheck and AreTFMReceiversEditable
            // are read with defaultValue true; the other DebugMenu reads pass false or no default.
            UseSetupsDelays = AppIni.GetBool("DebugMenu", "UseSetupsDelays", defaultValue: true);
            Editable_DMA_SM_Aperture_CouplingCheck = AppIni.GetBool("DebugMenu", "Editable_DMA_SM_Aperture_CouplingCheck", defaultValue: true);
            AreTFMReceiversEditable = AppIni.GetBool("DebugMenu", "AreTFMReceiversEditable", defaultValue: true);
            DisableTfmFmcModeType = AppIni.GetBool("DebugMenu", "DisableTfmFmcModeType", defaultValue: false);
            EditableBeamScanOffsetRaster = AppIni.GetBool("DebugMenu", "EditableBeamScanOffsetRaster");
            SupportSingleMatrixProbe = AppIni.GetBool("DebugMenu", "SupportSingleMatrixProbe");
            LogMessageEnabled = AppIni.GetBool("LogMessages", "Enabled");
            MemoryInfoEnabled = AppIni.GetBool("MemoryInfo", "Enabled");
            DisableDelayPlayback = AppIni.GetBool("DebugMenu", "DisableDelayPlayback");
            DisableInterruptibleProcess = AppIni.GetBool("Playback", "DisableInterruptibleProcess");
            // The TestsEnabled key gates the two force keys, so while it is false their stored
            // values are ignored.
            if (AppIni.GetBool("HardDiskSpace", "TestsEnabled"))
            {
                ForceCriticalSpaceReached = AppIni.GetBool("HardDiskSpace", "ForceCriticalSpaceReached");
                ForceWarningSpaceReached = AppIni.GetBool("HardDiskSpace", "ForceWarningSpaceReached");
            }
            else
            {
                // The explicit reset matters because this method reruns on every settings change.
                // Without it, turning tests off would leave earlier forced values set.
                ForceCriticalSpaceReached = false;
                ForceWarningSpaceReached = false;
            }

            // Renderer calculator
            PaCalcUseNewWhenPossible = AppIni.GetBool("DelayCalculator.PaCalculator", "UseNewWhenPossible", false);
            PaCalcLogError = AppIni.GetBool("DelayCalculator.PaCalculator", "LogSetupOnError", false);
            PaCalcSerializeSetup = AppIni.GetBool("DelayCalculator.PaCalculator", "SerializeSetup", false);
            PaCalcSerializeLaws = AppIni.GetBool("DelayCalculator.PaCalculator", "SerializeLaws", false);

            TfmCalcDisableAimComputation = AppIni.GetBool("DelayCalculator.TfmCalculator", "DisableAimComputation", false);
            TfmCalcSerializeSetup = AppIni.GetBool("DelayCalculator.TfmCalculator", "SerializeSetup", false);
            TfmCalcSerializeAim = AppIni.GetBool("DelayCalculator.TfmCalculator", "SerializeAim", false);
            TfmCalcSerializeCrashReportOnError = AppIni.GetBool("DelayCalculator.TfmCalculator", "SerializeCrashReportOnError", false);

            // DX renderer
            DxEngineCrashLogsActivated = AppIni.GetBool("Renderer", "DxEngineCrashLogsActivated", false);

            // File Option
            FileOptionDisableSave = AppIni.GetBool("FileOption", "DataLayerDisableSave", false);
            // WriteAsync and ShowFileVersionWarning are the file options read with a true default;
            // the other file options pass false.
            FileOptionWriteAsync = AppIni.GetBool("FileOption", "WriteAsync", true);
            FileOptionShowFileVersionWarning = AppIni.GetBool("FileOption", "ShowFileVersionWarning", true);
            FileOptionNDENextVersion = AppIni.GetBool("FileOption", "NDENextVersion", false);
            FileOptionForceDisableCache = AppIni.GetBool("FileOption", "ForceDisableCache", false);

            // Remote Services
            DisableRemoteCollaborationService = AppIni.GetBool("RemoteServices", "DisableRemoteCollaborationService", false);
            DisableConnectionServicesStatus = AppIni.GetBool("RemoteServices", "DisableConnectionServicesStatus", false);
            DisableGeoLocationServices = AppIni.GetBool("RemoteServices", "DisableGeoLocationServices", false);
            DisableOneDriveFileService = AppIni.GetBool("RemoteServices", "DisableOneDriveFileService", false);

            // Both switches come from DebugMenu, and ReadScanPlanIniFile rereads only the second
            // one.
            EnableLateralSectorial = AppIni.GetBool("DebugMenu", "EnableLateralSectorial", false);
            EnableNewSystemAxis = AppIni.GetBool("DebugMenu", "EnableNewSystemAxis", false);
        }

        /// <summary>
        /// Scan-plan variant that reads the scan-plan debug menu key and three shared keys. Every
        /// other flag keeps whatever value it had, and a later settings change runs ReadIniFile,
        /// not this method.
        /// </summary>
        public static void ReadScanPlanIniFile()
        {
            ScanPlanDebugMenu = AppIni.GetBool("ScanPlanApp", "DisplayDebugMenu");

            LiveTimingsEnabled = AppIni.GetBool("LiveTimings", "Enabled");
            LogMessageEnabled = AppIni.GetBool("LogMessages", "Enabled");

            EnableNewSystemAxis = AppIni.GetBool("DebugMenu", "EnableNewSystemAxis", false);
        }
    }

    /// <summary>
    /// Immutable record pairing a delay group identifier with its error message; the constructor
    /// stores both as given, without checks.
    /// </summary>
    public class InvalidDelaysGroupInformation
    {
        public InvalidDelaysGroupInformation(uint groupId, String errorMessage)
        {
            GroupId = groupId;
            ErrorMessage = errorMessage;
        }

        public uint GroupId { get; }

        public String ErrorMessage { get; }
    }
}
