/*
 * Keeps contexts, gates and a C-scan gate accessor together and raises GateCollectionChanged and
 * GatesChanged. It accepts percentage mode, unit system, the current gate's read-only state and
 * context selection by id.
 */
using System;
using System.Windows.Media.Media3D;

namespace Minoza.Model.UltrasoundTechnology
{
    using Minoza.Model.UltrasoundTechnology.Gate;
    using Minoza.Model.Display;

    internal interface ISynchronizedBusinessContextAndGateList
    {
        IContextCollection Contexts { get; }
        IGateCollection Gates { get; }
        IInternalCscanGateAccessor CScanGateAccessor { get; }
        event EventHandler GateCollectionChanged;
        event EventHandler GatesChanged;

        void SetPercentageMode(double percentageMode, bool forceUpdate);

        void UpdateUnitSystem(UnitSystem unitSystem);

        void SetCurrentGateReadOnly(bool isReadOnly);

        void SelectContextById(int id);
    }
}
