/*
 * Holds a group's beam formation setup. Type chooses the formation kind, and each kind has its own
 * read-only observable property. The resulting contexts and ultrasound formation are exposed as
 * settable properties, with a flag for delay adjustment to instrument limits.
 */
using System.Collections.Generic;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.UltrasoundTechnology {
	public interface IFormationSettings {
		IChoiceProperty<FormationType> Type { get; }
		IReadOnlyValueProperty<ISectorialFormation> Sectorial { get; }
		IReadOnlyValueProperty<ILinearFormation> Linear { get; }
		IReadOnlyValueProperty<ICompoundFormation> Compound { get; }
		IReadOnlyValueProperty<ICustomFormation> Custom { get; }
		IReadOnlyValueProperty<IConventionalFormation> Conventional { get; }
		IReadOnlyValueProperty<ITotalFocusingMethodFormation> TotalFocusingMethod { get; }
		IValueProperty<bool> AreDelaysAdjustedForInstrumentLimitations { get; }

		/// <summary>
		/// A plain IList, which raises no change events, unlike the properties around it.
		/// </summary>
		IList<DelayCalculatorError> CalculationBeamErrors { get; }
		IValueProperty<IContextCollection> Contexts { get; }
		IValueProperty<IUltrasoundFormation> UltrasoundFormation { get; }

		/// <summary>
		/// A call that callers make explicitly; nothing here shows delays being recalculated on
		/// read.
		/// </summary>
		void EnsureDelayCalculationIsUpdated();
	}
}
