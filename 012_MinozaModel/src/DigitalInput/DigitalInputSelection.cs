/*
 * Builds the four digital inputs with IDs 1 to 4 and exposes them as one selectable choice
 * property. The constructor creates the command pool first, because every DigitalInput is handed
 * that same pool along with its allowed-command list and its matching business input. Only then
 * does it build the choice property over the finished list. ApplySetup and ExtractSetup match
 * setup entries to inputs by ID. UpdateDigitalInputActions pushes new actions into the shared pool
 * and then has every input refresh its business configuration.
 */
namespace Minoza.Model.DigitalInput
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;
    using global::Minoza.BusinessCore.Mechanical;
    using global::Minoza.Model.Setup;

    internal sealed class DigitalInputSelection : IDigitalInputSelection
    {
        /// <summary>
        /// Consumers see only the choice property, whose available items are the internal input
        /// list.
        /// </summary>
        public IChoiceProperty<IDigitalInput> DigitalInputs => _digitalInputSelectionProperty;
        private readonly LocalObservableList<DigitalInput> _digitalInputs;
        private readonly ChoiceProperty<IDigitalInput> _digitalInputSelectionProperty;
        private readonly BusinessDigitalInputCommandPool _businessDigitalInputCommandPool;
        /// <summary>
        /// Allowed commands per input ID. Input 3 is the only one that also allows SaveData. The
        /// dictionary is static, so every instance hands the same List objects to its inputs. Each
        /// input's default command from the constructor is in its own list.
        /// </summary>
        private static readonly IDictionary<int, List<DigitalInputCommand>> DigitalInputCommandLists = new Dictionary<int, List<DigitalInputCommand>>()
        {
            {
                1, new List<DigitalInputCommand>
                {
                    DigitalInputCommand.ToggleAcquisitionAnalysisState, DigitalInputCommand.PresetEncoder1, DigitalInputCommand.PresetEncoder2
                }
            },
            {
                2, new List<DigitalInputCommand>
                {
                    DigitalInputCommand.ToggleAcquisitionAnalysisState, DigitalInputCommand.PresetEncoder1, DigitalInputCommand.PresetEncoder2
                }
            },
            {
                3, new List<DigitalInputCommand>
                {
                    DigitalInputCommand.SaveData, DigitalInputCommand.ToggleAcquisitionAnalysisState, DigitalInputCommand.PresetEncoder1, DigitalInputCommand.PresetEncoder2
                }
            },
            {
                4, new List<DigitalInputCommand>
                {
                    DigitalInputCommand.ToggleAcquisitionAnalysisState, DigitalInputCommand.PresetEncoder1, DigitalInputCommand.PresetEncoder2
                }
            },
        };

        /// <summary>
        /// The optional actionsList goes straight to the command pool; it can be replaced later
        /// through UpdateDigitalInputActions.
        /// </summary>
        public DigitalInputSelection(IMechanical mechanical, IDictionary<DigitalInputCommand, Action> actionsList = null)
        {
            _digitalInputs = new LocalObservableList<DigitalInput>();
            _businessDigitalInputCommandPool = new BusinessDigitalInputCommandPool(mechanical.DigitalInputFactory,
                actionsList);

            // Defaults: inputs 1, 2 and 4 toggle acquisition/analysis, and input 3 saves data. The
            // inputs enter the list in this order, which sets the order of the choice items and of
            // ExtractSetup.
            CreateDigitalInput(mechanical, 1, DigitalInputCommand.ToggleAcquisitionAnalysisState);
            CreateDigitalInput(mechanical, 2, DigitalInputCommand.ToggleAcquisitionAnalysisState);
            CreateDigitalInput(mechanical, 3, DigitalInputCommand.SaveData);
            CreateDigitalInput(mechanical, 4, DigitalInputCommand.ToggleAcquisitionAnalysisState);

            // Must run after the inputs exist, because the initial selection is the first list
            // entry (input 1). Passing the readonly field by out lets the helper assign it, which
            // the language allows only from a constructor.
            InitializeDigitalInputSelectionProperty(out _digitalInputSelectionProperty);
        }

        private void CreateDigitalInput(IMechanical mechanical, uint id, DigitalInputCommand digitalInputCommand)
        {
            // FirstOrDefault yields null when the mechanical has no input with this ID; that null
            // is passed on to DigitalInput unchanged.
            var businessDigitalInput = mechanical.DigitalInputs.FirstOrDefault(businessDigitalInput => businessDigitalInput.ID == id);
            // The lookup throws KeyNotFoundException for any ID outside 1 to 4, so a new input ID
            // also needs an entry in DigitalInputCommandLists.
            var digitalInput = new DigitalInput(id, digitalInputCommand, DigitalInputCommandLists[(int)id], businessDigitalInput,_businessDigitalInputCommandPool);
            _digitalInputs.Add(digitalInput);
        }

        /// <summary>
        /// Disposes each input first, then the list that holds them, then the choice property built
        /// over that list.
        /// </summary>
        public void Dispose()
        {
            foreach (var digitalInput in _digitalInputs)
            {
                digitalInput?.Dispose();
            }

            _digitalInputs?.Dispose();
            _digitalInputSelectionProperty?.Dispose();
        }

        private void InitializeDigitalInputSelectionProperty(out ChoiceProperty<IDigitalInput> digitalInputSelectionProperty)
        {
            // The value's available items are the live input list, read-only from outside, and no
            // unit applies to the selection.
            var digitalInputSelectionValue = ValueBuilderPool.Instance
                .GetChoiceValueBuilderInstance<IDigitalInput>()
                .Reset()
                .SetAvailableItemsExternalReadOnly(_digitalInputs)
                .SetValue(_digitalInputs.FirstOrDefault())
                .SetUnitType(UnitType.None)
                .SetReadOnly(false)
                .BuildResult();
            digitalInputSelectionProperty = PropertyBuilderPool.Instance
                .GetChoicePropertyBuilderInstance<IDigitalInput>()
                .Reset()
                .SetSourceValue(digitalInputSelectionValue)
                .SetReadOnly(false)
                .BuildResult();
        }

        /// <summary>
        /// Each input takes the first setup whose ID matches its own. Later duplicates are ignored,
        /// setups for unknown IDs are skipped, and an input with no match receives null.
        /// </summary>
        public void ApplySetup(IList<DigitalInputSetup> digitalInputSetups)
        {
            using (var enumerator = _digitalInputs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var digitalInput = enumerator.Current;
                    var digitalInputSetup = digitalInputSetups.FirstOrDefault(digitalInputSetup => digitalInputSetup.ID == digitalInput.ID.ToUint());
                    digitalInput.ApplySetup(digitalInputSetup);
                }
            }
        }

        /// <summary>
        /// Returns one setup per input, in list order, so IDs 1, 2, 3, 4.
        /// </summary>
        public List<DigitalInputSetup> ExtractSetup()
        {
            return _digitalInputs.Select(digitalInput=> digitalInput.ExtractSetup()).ToList();
        }

        /// <summary>
        /// The pool is updated before the loop, so each input's UpdateBusinessDigitalInputConfig
        /// runs after the new actions are already in the pool.
        /// </summary>
        public void UpdateDigitalInputActions(IDictionary<DigitalInputCommand, Action> actions)
        {
            _businessDigitalInputCommandPool.UpdateDigitalInputCommand(actions);
            foreach (var digitalInput in _digitalInputs)
            {
                digitalInput.UpdateBusinessDigitalInputConfig();
            }
        }
    }
}
