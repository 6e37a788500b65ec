/*
 * Base for converters that turn one C-scan cell into text. A subclass's ConvertToFloat picks the
 * gate data and returns a number or NaN, and Convert formats the number with the data format or,
 * on NaN, maps the status mask to a short code. Data, scan axis and index axis each get their own
 * invariant-culture number format, whose decimal count comes from the unit, and an unsupported
 * unit throws in the constructor.
 */
using System;
using System.Runtime.CompilerServices;
using System.Globalization;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent.RawData;
using BaseUtil.Net.Unit;

namespace Minoza.FileAccess.Export.Converters
{
    abstract class ConverterBase
    {
        #region Fields

        private readonly NumberFormatInfo _dataNumberFormat;
        private readonly NumberFormatInfo _scanAxisNumberFormat;
        private readonly NumberFormatInfo _indexAxisNumberFormat;

        /// <summary>
        /// If amplitude is invalid <see cref="float.NaN" is returned!/>
        /// </summary>
        internal const uint InvalidAmplitudeFlags = (uint)(RawCScan.StatusFlag.SyncValidFlag | RawCScan.StatusFlag.SearchFlag | RawCScan.StatusFlag.ThresholdFlag);

        /// <summary>
        /// If position is invalid <see cref="float.NaN" is returned!/>
        /// </summary>
        internal const uint InvalidPositionFlags = (uint)(RawCScan.StatusFlag.SyncValidFlag | RawCScan.StatusFlag.SearchFlag | RawCScan.StatusFlag.AnalysisArea | RawCScan.StatusFlag.ThresholdFlag);

        #endregion

        #region Abstract methods

        /// <summary>
        /// Implementations return NaN to signal an invalid value and must set statusMask on every
        /// path, since Convert reads it whenever NaN comes back.
        /// </summary>
        internal abstract float ConvertToFloat(IMemoryZone<CscanDescriptor> cscansDescriptor, IMemoryZone<RawCScan> cscansData, out uint statusMask);

        #endregion

        #region Properties

        /// <summary>
        /// Reports the decimal count chosen from the unit, for example 2 for millimeters and 3 for
        /// degrees.
        /// </summary>
        internal int ScanAxisDigitCount
        {
            get => _scanAxisNumberFormat.NumberDecimalDigits;
        }

        internal int IndexAxisDigitCount
        {
            get => _indexAxisNumberFormat.NumberDecimalDigits;
        }

        internal int DataDigitCount
        {
            get => _dataNumberFormat.NumberDecimalDigits;
        }

        internal UnitType ScanAxisUnit { get; }

        internal UnitType IndexAxisUnit { get; }

        internal UnitType DataUnit { get; }

        #endregion

        protected ConverterBase(UnitType dataUnit, UnitType scanAxisUnit, UnitType indexAxisUnit)
        {
            DataUnit = dataUnit;
            ScanAxisUnit = scanAxisUnit;
            IndexAxisUnit = indexAxisUnit;

            _dataNumberFormat = CreateNumberFormat(UnitToDigitCount(dataUnit));
            _scanAxisNumberFormat = CreateNumberFormat(UnitToDigitCount(scanAxisUnit));
            _indexAxisNumberFormat = CreateNumberFormat(UnitToDigitCount(indexAxisUnit));
        }

        /// <summary>
        /// The status is used only when the value is NaN; any other value, infinities included, is
        /// formatted as data.
        /// </summary>
        public string Convert(IMemoryZone<CscanDescriptor> cscansDescriptor, IMemoryZone<RawCScan> cscansData)
        {
            uint status;
            float value = ConvertToFloat(cscansDescriptor, cscansData, out status);
            return !float.IsNaN(value)
                ? DataToString(value)
                : StatusToString(status);
        }

        #region Json export events

        /// <summary>
        /// The first matching flag wins, so a mask with both the sync-valid and search flags yields
        /// "---" and not "NS". The method returns "???" when none of the four flags is set.
        /// </summary>
        internal static string StatusToString(uint statusMask)
        {
            // ORDER BY "Missing backwall", "Searching missing backwall", "No data", "Out of range" is important
            if (IsSet(statusMask, RawCScan.StatusFlag.SyncValidFlag)) return "---";
            if (IsSet(statusMask, RawCScan.StatusFlag.SearchFlag)) return "NS";
            if (IsSet(statusMask, RawCScan.StatusFlag.AnalysisArea)) return "ND";
            if (IsSet(statusMask, RawCScan.StatusFlag.ThresholdFlag)) return "---";
            return "???";
        }

        /// <summary>
        /// True only when every bit of flag is set in status, not just some of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool IsSet(uint status, RawCScan.StatusFlag flag)
        {
            uint val = (uint)flag;
            return (status & val) == val;
        }

        /// <summary>
        /// Unlike IsSet, any one of the three flags is enough to make the amplitude invalid.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool IsAmplitudeInvalid(uint statusMask)
        {
            return (statusMask & InvalidAmplitudeFlags) != 0;
        }

        /// <summary>
        /// Also counts the analysis-area flag, so a cell can have a valid amplitude but an invalid
        /// position.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool IsPositionInvalid(uint statusMask)
        {
            return (statusMask & InvalidPositionFlags) != 0;
        }

        internal string DataToString(float value)
        {
            return value.ToString("N", _dataNumberFormat);
        }

        internal string ScanAxisToString(double value)
        {
            return value.ToString("N", _scanAxisNumberFormat);
        }

        internal string IndexAxisToString(double value)
        {
            return value.ToString("N", _indexAxisNumberFormat);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Clones the invariant format so it can be modified without touching the shared read-only
        /// instance. With no group separator and two digits, 1234.5 formatted with "N" becomes
        /// "1234.50".
        /// </summary>
        private static NumberFormatInfo CreateNumberFormat(int numberOfDigits)
        {
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat.Clone() as NumberFormatInfo;
            format.NumberDecimalSeparator = ".";
            format.NumberDecimalDigits = numberOfDigits;
            format.NumberGroupSeparator = string.Empty;

            return format;
        }

        /// <summary>
        /// Percent and lengths get two decimals, degrees three, and None and Decibel none; any
        /// other unit throws NotSupportedException, which surfaces in the constructor.
        /// </summary>
        private static int UnitToDigitCount(UnitType unit)
        {
            switch (unit)
            {
                case UnitType.Inch:
                case UnitType.Millimeter:
                case UnitType.Percent: return 2;
                case UnitType.Degree: return 3;
                // A linear scan's laws are numbered 1 to N, with no unit.
                case UnitType.None: return 0;
                case UnitType.Decibel: return 0;
                default: throw new NotSupportedException($"Export as {unit} not supported");
            }
        }

        #endregion
    }
}
