/*
 * Names the file extensions the program knows, each with its leading dot, and groups the
 * data-related ones into three arrays that the predicates search with invariant-culture,
 * case-insensitive matching, so ".ODAT" and ".odat" count alike.
 */
using System;
using System.Linq;

namespace Minoza.Model.File
{
	public static class FileExtensions
	{
		// File format for config version 2
		public const string FreedomSetupExtension = ".oset";
		public const string FreedomData = ".odat";

		// Old file format for config version 1
		public const string LegacyPhasedArraySetup = ".ops";
		public const string LegacyPhasedArrayData = ".opd";
		public const string LegacyConventionalSetup = ".ous";
		public const string LegacyConventionalData = ".oud";

		// Universal file format for all device type
		public const string UnifiedDataFile = ".nde";

		// Temporary extensions
		public const string FreedomDataTemporary = ".odat_temp";
		public const string UnifiedDataFileTemporary = ".nde_temp";

		// File format for probe
		public const string ConventionalProbe = ".xup";
		public const string PhasedArrayProbe = ".xpp";
		public const string PhasedArrayFactoryDualProbe = ".xpdpv2";
		public const string PhasedArrayMatrixProbe = ".xpmp";

		// File format for wedge
		public const string ConventionalWedge = ".xuw";
		public const string PhasedArrayWedge = ".xpw";
		public const string PhasedArrayFactoryDualWedge = ".xpdw";

        // File format for dual probe & wedge
        public const string PhasedArrayCustomDualProbe = ".xpdpv3";
        public const string PhasedArrayCustomDualWedge = ".xpdwv2";

		// Common file format
		public const string Palette = ".pal";
		public const string ImagePng = ".png"; 
		public const string ImageJpeg = ".jpg";
		public const string ImageBitmap = ".bmp";
		public const string Report = ".pdf";
		public const string ReportArchive = ".zip";
		/// <summary>
		/// Shares ".zip" with ReportArchive, so an extension alone cannot tell these two apart.
		/// </summary>
		public const string Indication = ".zip";
		public const string Law = ".law";
		public const string Overlay = ".dxf";
		public const string CScan = ".txt";
		public const string TraceabilityForm = ".dtf";

		/// <summary>
		/// Holds the temporary form of the Freedom data format but not UnifiedDataFileTemporary, so
		/// IsDataFile(".nde_temp") is false while IsTemporaryDataFile(".nde_temp") is true.
		/// </summary>
		public static readonly string[] DataFileExtensions = new string[] {
            FreedomDataTemporary,
            FreedomData,
            LegacyPhasedArrayData,
			UnifiedDataFile,
		};

		public static readonly string[] TemporaryDataFileExtensions = new string[] {
			FreedomDataTemporary,
			UnifiedDataFileTemporary,
		};

		/// <summary>
		/// Contains every entry of DataFileExtensions plus the setup-only extensions, so any data
		/// file also passes IsSetupFile; ".opd", for example, passes both.
		/// </summary>
		public static readonly string[] SetupFileExtension = new string[] {
            FreedomDataTemporary,
            FreedomSetupExtension,
			FreedomData,
			LegacyConventionalSetup,
			LegacyPhasedArraySetup,
			LegacyPhasedArrayData,
			UnifiedDataFile,
		};

		/// <summary>
		/// The argument must carry the leading dot; "oset" without it matches nothing.
		/// </summary>
		public static bool IsSetupFile(string ext)
		{
			return SetupFileExtension.Contains(ext, StringComparer.InvariantCultureIgnoreCase);
		}

		public static bool IsDataFile(string ext)
		{
			return DataFileExtensions.Contains(ext, StringComparer.InvariantCultureIgnoreCase);
		}

		public static bool IsTemporaryDataFile(string ext)
		{
			return TemporaryDataFileExtensions.Contains(ext, StringComparer.InvariantCultureIgnoreCase);
		}
	}
}
