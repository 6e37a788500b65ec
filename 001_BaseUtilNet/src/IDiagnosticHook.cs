namespace BaseUtil.Net
{
	/// <summary>
	/// Interface for diagnostic hooks.
	/// </summary>
	public interface IDiagnosticHook
	{
		/// <summary>
		/// This method is called just before setting the new value on the property (before the property SetMethod).
		/// </summary>
		/// <param name="newValue">The new value for the property.</param>
		/// <param name="debugInformation">Debug information containing the calling object and the property name.</param>
		void PreHook(object newValue, DebugInformation debugInformation);
		
		/// <summary>
		/// This method is called just after setting the new value on the property (after the property SetMethod).
		/// </summary>
		/// <param name="newValue">The new value for the property.</param>
		/// <param name="debugInformation">Debug information containing the calling object and the property name.</param>
		void PostHook(object newValue, DebugInformation debugInformation);
	}
}
