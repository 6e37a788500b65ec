/*
 * Serializable adapter information that holds only a model name, with a factory for adapter
 * information whose model is unknown.
 */
using System;


namespace Minoza.BusinessCore.PhasedArray
{
	[Serializable]
	public class PhasedArrayAdapterInformation : IPhasedArrayAdapterInformation
	{
		public const string UnknownModel = "Unknown";

		public string Model { get; set; }

		/// <summary>
		/// The model is the UnknownModel constant, so the result fits no specific adapter model.
		/// </summary>
		public static PhasedArrayAdapterInformation CreateUniversalAdapterInformation()
		{
			return new PhasedArrayAdapterInformation { Model = UnknownModel };
		}
	}
}
