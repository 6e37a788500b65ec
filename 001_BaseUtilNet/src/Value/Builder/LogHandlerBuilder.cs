/*
 * Formats messages and forwards them to an optional Action<string>. Logging is on only while
 * LogHandler is not null, and each public entry point checks this before it builds any string.
 */
using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Value.Builder
{
	internal class LogHandlerBuilder
	{
		private readonly string _ownerTypeName;

		public virtual Action<string> LogHandler
		{
			get;
			set;
		}

		public LogHandlerBuilder(Type ownerType)
		{
			// Type.ToString gives the namespace-qualified name, which for a generic shows its
			// arguments, such as BoundedValueBuilder`1[System.Int32].
			_ownerTypeName = ownerType.ToString();
		}

		public void LogWarnings(IEnumerable<string> warnings, DebugInformation debugInformation, string methodName)
		{
			if (!IsLogEnabled)
				return;

			foreach (var warning in warnings)
			{
				LogWarning(warning, debugInformation, methodName);
			}
		}

		public void LogWarning(string warning, DebugInformation debugInformation, string methodName)
		{
			if (!IsLogEnabled)
				return;

			Log(BuildWarningString(warning, debugInformation, methodName));
		}

		public virtual void Log(string detail)
		{
			// Checked again because Log is public and is also called directly, not only through
			// LogWarning.
			if (IsLogEnabled)
				LogHandler(detail);
		}

		public string GetLogPrefix(string methodName)
		{
			// For methodName "BuildResult" this returns "<owner type name>.BuildResult : ".
			return string.Format("{0}.{1} : ", _ownerTypeName, methodName);
		}

		private string BuildWarningString(string warningDetail, DebugInformation debugInformation, string methodName)
		{
			// debugInformation is dereferenced here, so a null value throws when logging is
			// enabled.
			return string.Format("{0}WARNING - \"{1}\". Debug informations : \"{2}\".",
				GetLogPrefix(methodName),
				warningDetail,
				debugInformation.FullName);
		}

		internal bool IsLogEnabled
		{
			get { return LogHandler != null; }
		}
	}
}
