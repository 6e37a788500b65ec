/*
 * Holds one process-wide Diagnostic, created by the static constructor, and forwards property
 * messages to its logger as information.
 */
using Minoza.DiagnosticFoundation;

namespace Minoza.Model.Diagnostic
{
	internal static class DiagnosticSingleton
	{
		internal static Minoza.DiagnosticFoundation.Diagnostic Instance { get; }

		static DiagnosticSingleton()
		{
			Instance = new Minoza.DiagnosticFoundation.Diagnostic();
		}

		public static void HandlePropertyLogging(string message)
		{
			Instance.Logger.LogInformation(message, "HandlePropertyLogging");
		}
	}
}
