/*
 * Internal formation settings for a group. The model sets the business context group and the index
 * position, and the TFM formation is exposed as a read-only property. The settings react to state,
 * unit-system and gate-collection changes, apply and extract a FormationSetup, and restore beam
 * generation parameters. FormationTypeChanging and IsGateEnabledChanged notify listeners.
 */
using System;

namespace Minoza.Model.UltrasoundTechnology
{
    using Minoza.Model.Position;
    using Minoza.Model.Setup;
    using Minoza.Model.UltrasoundTechnology.Gate;
    using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
    using Minoza.BusinessCore.FocalLaws;
    using Minoza.BusinessCore;
    using BaseUtil.Net.Value.Presentation;

    internal interface IInternalFormationSettings : IFormationSettings
    {
        event EventHandler<FormationTypeEventArgs> FormationTypeChanging;
        event Action IsGateEnabledChanged;

        void SetBusinessGroup(IContextGroup newBusinessGroup);
        void SetIndexPosition(Position indexPosition);

        IReadOnlyValueProperty<IInternalTfmFormation> InternalTfmFormation { get; }

        bool IsFormationTofd();

        IInternalUltrasoundFormation GetInternalUltrasoundFormation();

        void UpdateAvailableFormationTypes();

        void OnStateChanged(Model.State state);

        void OnUnitSystemChanged(Minoza.Model.Display.UnitSystem unitSystem);

        void OnBusinessGatesCollectionChanged();

        void ApplySetup(FormationSetup formationSetup);

        FormationSetup ExtractSetup();

        void SetTfmCanAutoAdjustGainUpdater(ITfmCanAutoAdjustGainUpdater updater);

        void RestoreBeamGenerationParameters(ICommonBeamGenerationParameters parameters);
    }
}
