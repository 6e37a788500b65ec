using System;
using Minoza.DataComponent;
using Minoza.DataComponent.GraphTheory;

namespace Minoza.BusinessCore.Pipeline
{
	/// <summary>
	/// Abstract class for end-points data destination pipeline with no connected physically.
	/// </summary>
	internal abstract class CycleDataDestination : IWritableDataDestination
	{
		/// <summary>
		/// This flag is nos used.
		/// </summary>
		public bool NeedNormalizedData => true;

		/// <summary>
		/// Abstract method for get description of a derived class of CycleDataDestination.
		/// </summary>
		/// <returns></returns>
		public abstract ISerializableDescription GetDescription();

		/// <summary>
		/// Abstract method for get pipeline schematics of a derived class of CycleDataDestination.
		/// </summary>
		/// <returns></returns>
		public abstract IDirectedGraph<PipelineNode> GetTreeStructure();
		
		/// <summary>
		/// Dispose.
		/// </summary>
		public virtual void Dispose()
		{
		}

		/// <summary>
		/// Write cycle data for this pipeline.
		/// </summary>
		/// <param name="cycleData"></param>
		public void WriteTo(ICycleData cycleData)
		{
			try
			{
				// Errors from the derived class are logged, then rethrown unchanged, so the caller
				// still sees the failure.
				ProcessCycle(cycleData);
			}
			catch (Exception exception)
			{
				Minoza.BusinessCore.Diagnostic.DiagnosticSingleton.Instance.Logger.LogError(
					"Unexpected error thrown by business data client. Details : " + exception.Message,
					nameof(WriteTo));
				throw;
			}
		}

		/// <summary>
		/// unused method
		/// </summary>
		public void ClearData()
		{
		}

		/// <summary>
		/// Get and process all data for this pipeline for one cycle.
		/// </summary>
		/// <param name="cycleData"></param>
		protected abstract void ProcessCycle(ICycleData cycleData);
	}
}
