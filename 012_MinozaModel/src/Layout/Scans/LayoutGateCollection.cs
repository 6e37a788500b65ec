/*
 * Holds gates in an observable dictionary keyed by TKey, together with a choice property whose
 * allowed values are a local list of the same keys. Swap replaces the dictionary contents and then
 * the key list, so the selectable keys always follow the current gates. SetSelected only applies
 * when keys exist. Dispose releases the four owned objects.
 */
#nullable enable

#region Dependencies

using Minoza.Model.Diagnostic;
using System;
using System.Collections.Generic;

#endregion

namespace Minoza.Model.Layout.Scans
{
	using BaseUtil.Net.Collections;
	using BaseUtil.Net.Lock;
	using BaseUtil.Net.Utilities;
	using BaseUtil.Net.Value;
	using BaseUtil.Net.Value.Presentation;
	using Model;
	using Minoza.Model.Layout.Data;

	/// <summary>
	/// Observable dictionary wrapper that allows keep selection on the same gate
	/// </summary>
	/// <remarks>
	/// This is needed since for internal geometry the same group might not have the gates
	/// </remarks>
	/// <typeparam name="TKey">Key type</typeparam>
	internal class LayoutGateCollection<TKey> : ILayoutGateCollection<TKey>
		where TKey : notnull
	{
		/// <summary>
		/// Mirror of the dictionary keys, used as the available values of the selection choice.
		/// </summary>
		private readonly LocalObservableList<TKey> _localKeys;
		private readonly ChoiceValue<TKey> _selected;

		/// <summary>
		/// Maps each key to a property holding its gate; Swap replaces its contents wholesale.
		/// </summary>
		private readonly ObservableDictionary<TKey, IValueProperty<IGate>> _gates;
		private readonly ChoiceProperty<TKey> _selectedProperty;

		/// <inheritdoc />
		public IChoiceProperty<TKey> Selected => _selectedProperty;

		/// <inheritdoc />
		public IObservableDictionary<TKey, IValueProperty<IGate>> Gates => _gates;

		public LayoutGateCollection()
		{
			_gates = new ObservableDictionary<TKey, IValueProperty<IGate>>();
			_localKeys = new(null);
			_selectedProperty = CreateSelectedChoiceProperty(out _selected);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_gates.Dispose();
				_localKeys.Dispose();
				_selectedProperty.Dispose();
				_selected.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <inheritdoc />
		public void Swap(IDictionary<TKey, IValueProperty<IGate>> items)
		{
			_gates.Swap(items);
			// Keys are copied after the gates so the selectable keys match the new dictionary.
			_localKeys.Swap(items.Keys);
		}

		/// <inheritdoc />
		public void SetSelected(TKey selected)
		{
			// The request is ignored while no keys are available, for example before the first
			// Swap.
			if (_selected.AvailableValues.Count > 0)
				_selected.SetValue(selected);
		}

		private ChoiceProperty<TKey> CreateSelectedChoiceProperty(out ChoiceValue<TKey> selectedChoiceValue)
		{
			// Starts at default(TKey), which is null for reference-type keys, with the local key
			// list as its choices.
			selectedChoiceValue = new ChoiceValue<TKey>(default(TKey)!, _localKeys);

			return PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<TKey>(
					DiagnosticSingleton.HandlePropertyLogging,
					nameof(CreateSelectedChoiceProperty))
				.SetSourceValue(selectedChoiceValue)
				.BuildResult($"{nameof(Selected)}_Property");
		}
	}
}
