using HALServiceGatewayEnvironement;

using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Minoza.DataLayerToolbox.HsgUtils
{
	/// <summary>
	/// Utility class to dump HAL memory containers
	/// This relay on the HAL configuration file edition, so HAL restard is needed to get effect.
	/// HAL environment must be running first.
	/// </summary>
	public class HALDumper
	{
		private readonly string _dumpEventName;
		private readonly string _dumpDoneEventName;
		private readonly string _dumpFileName;

		private readonly string _assemblyPath;
		private readonly string _hallDumpPath;

		/// <summary>
		/// Builds instance
		/// </summary>
		public HALDumper()
		{
			_dumpEventName = HALConfigurationFileEditor.GetDiagnosticDumpEventName();
			// The completion event name is derived from the dump event name with a "_Done" suffix,
			// which the hardware service must signal.
			_dumpDoneEventName = _dumpEventName + "_Done";
			_dumpFileName = HALConfigurationFileEditor.GetDiagnosticDumpFileName();

			_assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			_hallDumpPath = _assemblyPath + "\\" + _dumpFileName;

			// Turns diagnostics on in the configuration file; the service only picks it up after a
			// restart.
			HALConfigurationFileEditor.ActivateDiagnostic();
		}

		/// <summary>
		/// Saves HAL's dump into the default file next to the assembly.
		/// </summary>
		public void Dump()
		{
			Dump(_hallDumpPath);
		}

		/// <summary>
		/// Saves HAL's dump into file specified.
		/// </summary>
		/// <param name="filePath">Full file path to save HAL's dump</param>
		public void Dump(string filePath)
		{
			if (filePath == null)
			{
				throw new ArgumentNullException("File path is null.");
			}

			// Created before the dump so the copy into it cannot fail for a missing folder. A bare
			// file name has no directory and skips this.
			CreateMissingDirectory(Path.GetDirectoryName(filePath));

			InternalDump();

			// When the target is the default file the dump is already in place, so no copy is
			// done; the comparison is an exact, case-sensitive string match.
			if (!_hallDumpPath.Equals(filePath))
			{
				// Move file to the input place.
				File.Copy(_hallDumpPath, filePath, true);
			}
		}

		/// <summary>
		/// Reset the Hal dump by triggered it. And removes the generated file.
		/// </summary>
		public void Reset()
		{
			InternalDump();
			// We remove the temp file
			if (File.Exists(_hallDumpPath))
			{
				File.Delete(_hallDumpPath);
			}
		}

		/// <summary>
		/// Issue the dump file generation..
		/// </summary>
		private void InternalDump()
		{
			// OpenExisting throws when the service has not created the event, that is when it is
			// not running.
			using (EventWaitHandle evDump = EventWaitHandle.OpenExisting(_dumpEventName))
			using (EventWaitHandle evDone = new EventWaitHandle(false, EventResetMode.AutoReset, _dumpDoneEventName))
			{
				evDump.Set();
				// Blocks with no timeout until the service signals that the dump file is written.
				evDone.WaitOne();
				evDone.Reset();
			}
		}

		/// <summary>
		/// Ensure that a directory exists
		/// </summary>
		/// <param name="path">Directory full path</param>
		private void CreateMissingDirectory(string path)
		{
			if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
		}
	}
}
