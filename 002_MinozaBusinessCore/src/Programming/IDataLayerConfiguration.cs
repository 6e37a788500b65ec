using HFocalLawCalculatorCLI;
using Minoza.BusinessCore.DigitalInput;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.BusinessCore.Utils;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.Data;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System.Collections.Generic;

using EncoderIdentifier = Minoza.BusinessCore.Mechanical.EncoderIdentifier;
using FmcMode = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.FmcMode;

namespace Minoza.BusinessCore.Programming
{
    /// <summary>
    /// Contract for the acquisition-side configuration: groups, contexts, gates, pulsers,
    /// receivers, encoders and full-matrix capture settings, committed to the physical layer
    /// through ApplyConfiguration.
    /// </summary>
    public interface IDataLayerConfiguration
    {
        /// <summary>
        /// Commit the current configuration to the state machine in the Physical layer
        /// </summary>
        /// <param name="legacyGroupIndexMap">Maps group ids to "legacy" ids for some hardware types (that have no organized list of groups)</param>
        void ApplyConfiguration(OutputSetup configuration, Dictionary<uint, uint> legacyGroupIndexMap);
        /// <summary>
        /// Replaces the law configuration for the groups it covers; GetAppliedLawsConfiguration
        /// returns this last applied instance per group.
        /// </summary>
        void ApplyLawsConfiguration(LawsConfiguration lawsConfiguration);
        /// <summary>
        /// Gets the law configuration that was applied for the given group identifier.
        /// </summary>
        /// <param name="groupId">Identifier of group which law configuration was applied</param>
        /// <returns>Returns the last applied law configuration or <see langword="null"/> if no law configuration
        /// has yet been applied</returns>
        LawsConfiguration GetAppliedLawsConfiguration(GroupIdentifier groupId) ;

        /// <summary>
        /// Count of groups currently configured; it follows AddNewGroup, Remove and Clear.
        /// </summary>
        uint GetGroupQuantity();
        /// <summary>
        /// Order of this list is the group order; AddNewGroup appends at its end and SwapGroups
        /// reorders it.
        /// </summary>
        IReadOnlyList<GroupIdentifier> GetGroupIdentifiers();

        /// <summary>
        /// Contexts are counted per group, so a group identifier that was never added has no
        /// meaningful quantity.
        /// </summary>
        uint GetContextQuantity(GroupIdentifier groupId);
        void SetContextQuantity(GroupIdentifier groupId, uint contextQuantity);

        /// <summary>
        /// Gate quantity is also kept per group, independently of the context quantity.
        /// </summary>
        uint GetGateQuantity(GroupIdentifier groupId);
        void SetGateQuantity(GroupIdentifier groupId, uint gateQuantity);

        IDataLayerAScanConfiguration AScan { get; }
        IDataLayerCScanGateConfiguration CScanGate { get; }
        IDataLayerTotalFocusingMethodConfiguration TotalFocusingMethod { get; }
        IDataLayerPulserConfiguration Pulser { get; }
        IDataLayerReceiverConfiguration Receiver { get; }
        /// <summary>
        /// Settable as a whole list; FastCopyEncoders is the unchecked alternative when copying
        /// from another configuration.
        /// </summary>
        IReadOnlyList<IDataLayerEncoder> Encoders { get; set; }
        void ResetAllEncoders();
        /// <summary>
        /// With isReset true the encoder is reset rather than set to its Preset value.
        /// </summary>
        void PresetEncoder(EncoderIdentifier identifier, bool isReset = false);
        /// <summary>
        /// Selects what triggers each acquisition cycle for the whole configuration, not per group.
        /// </summary>
        PaceSourceType PaceSourceType { get; set; }

        /// <summary>
        /// Removes everything that has been configured, this should get the
        /// configuration back in a completely disabled state. This is intended
        /// for situations where the software wants to clear some potentially
        /// stalled state within the acquisition system when the target state
        /// is known to be "effectively" disabled (which means groups may still
        /// be configured as disabled).
        /// </summary>
        void Clear();

        /// <summary>
        /// Ask the DAL to acquire the digital input data (because you will use it - else it is not activated)
        /// </summary>
        void ActivateDigitalInputData();

        /// <summary>
        /// Adds a new group to the group list using the given identifier
        /// </summary>
        /// <remarks>
        /// Implementation is supposed to add it at the end of the list! 
        /// </remarks>
        /// <param name="identifier">The identifier to add</param>
        void AddNewGroup(GroupIdentifier identifier);


        /// <summary>
        /// Removes the given group and its configuration, if present
        /// </summary>
        void Remove(GroupIdentifier identifier);


        /// <summary>
        /// Permutes the current groups with the given array of group identifiers.
        /// The array must contain every exising group identifier; each group must appear exactly once in this array.
        /// Otherwise, errors may occur.
        /// </summary>
        void SwapGroups(IReadOnlyList<GroupIdentifier> groupIdentifiers);


        /// <summary>
        /// Attach the CScanSoftProcessConfiguration and an IContextIdConverter to the data programming configuration.
        /// </summary>
        /// <param name="softProcessConfiguration">The CScanSoftProcessConfiguration</param>
        /// <param name="converter">interface to get group/columnIndex from contextIndex</param>
        void AttachSoftProcessConfiguration(CscanSoftProcessConfiguration softProcessConfiguration, IContextIdConverter converter);
        
        /// <summary>
        /// Copies the encoders list, with their values, from another configuration - will corrupt the local configuration but drammatically speeds up the copy because it does not check for errors
        /// </summary>
        void FastCopyEncoders(IDataLayerConfiguration source);
    }


    /// <summary>
    /// Read-only view of one encoder's settings; equality lets two configurations compare encoder
    /// lists item by item.
    /// </summary>
    public interface IDataLayerEncoder : System.IEquatable<IDataLayerEncoder>
    {
        EncoderIdentifier Identifier { get; }
        bool Enabled { get; }
        EncoderType Type { get; }
        Polarity Polarity { get; }
        DirectionMode DirectionMode { get; }
        uint Preset { get; }
        bool ResetOnCount { get; }
        /// <summary>
        /// Number of counts needed before one increment signal is produced.
        /// </summary>
        uint StepCount { get; } // StepCount : The threshold to generate an increment signal.
        double Tolerance { get; }
    }


    /// <summary>
    /// Frequency and width are set per group, while voltage is set by programming index and pulser
    /// index by probe assembly.
    /// </summary>
    public interface IDataLayerPulserConfiguration
    {
        /// <summary>
        /// Getter
        /// </summary>
        /// <returns>Frequency in MHz</returns>
        double GetPulserFrequency(GroupIdentifier groupId);

        /// <summary>
        /// Setter
        /// </summary>
        /// <param name="frequencyMHz">Frequency in MHz</param>
        void SetPulserFrequency(GroupIdentifier groupId, double frequencyMHz);

        /// <summary>
        /// Getter
        /// </summary>
        /// <returns>Width in nanoseconds</returns>
        double GetPulseWidth(GroupIdentifier groupId);
        /// <summary>
        /// True when the width passed to SetPulseWidth was flagged auto, meaning the hardware picks
        /// the value.
        /// </summary>
        bool GetPulseWidthIsAutomatic(GroupIdentifier groupId);
        /// <summary>
        /// Setter
        /// </summary>
        /// <param name="pulseWidth">Width in nanoseconds</param>
        void SetPulseWidth(GroupIdentifier groupId, double pulseWidth, bool auto);
        /// <summary>
        /// Takes the group's programming index, an int, rather than a GroupIdentifier like the
        /// other setters.
        /// </summary>
        void SetConventionalPulserVoltage(int groupProgrammingIndex, double voltage);
        void SetPhasedArrayPulserVoltage(int groupProgrammingIndex, double voltage);

        /// <summary>
        /// Getter
        /// </summary>
        /// <returns>Channel Id of the connector</returns>
        uint GetConventionalPulserIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        /// <summary>
        /// Setter
        /// </summary>
        /// <param name="pulserIndex">The pulser index must be greater than 0</param>
        /// <param name="isPulseEcho">True if receiver index equals pulser index, false otherwise (tandem)</param>
        void SetConventionalPulserIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier, uint pulserIndex, bool isPulseEcho);
    }


    /// <summary>
    /// Receiver channel per probe assembly; for pulse-echo it matches the pulser index set through
    /// SetConventionalPulserIndex.
    /// </summary>
    public interface IDataLayerReceiverConfiguration
    {
        void SetReceiverIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier, uint receiverIndex);
        uint GetReceiverIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier);
    }


    /// <summary>
    /// Full-matrix capture and TFM column programming; the context converter must be initialised
    /// first so context indexes can be mapped to groups and columns.
    /// </summary>
    public interface IDataLayerTotalFocusingMethodConfiguration
    {
        /// <summary>
        /// Initialize TFM Configuration.
        /// </summary>
        /// <param name="contextIdConverter">Called to convert contextIndex to GroupId and ColumnId</param>
        void InitializeContextConverter(IContextIdConverter contextIdConverter);
        
        /// <summary>
        /// Reset contexts (elementary axes, TFM columns to programmed columns).
        /// </summary>
        void ResetContexts();

        /// <summary>
        /// Create FullMatrix Captures.
        /// </summary>
        void CreateFullMatrixCaptures();
  
        /// <summary>
        /// Pulsers and receivers are byte element indexes; vsaDelays holds one delay list per
        /// firing.
        /// </summary>
        void SetFullMatrixCaptureProgrammingParameters(
            List<byte> pulsers,
            List<byte> receivers,
            byte elementaryAScanDecimationFactor,
            double elementaryAScanStart,
            double elementaryAScanLength,
            ushort inputGain,
            double pulseWidth,
            bool isPhaseTfmEnabled,
            FmcMode modelFmcMode,
            IReadOnlyList<IReadOnlyList<double>> vsaDelays,
            IVsaFiringLaw vsaFiringLaw);

        /// <summary>
        /// Columns are only staged here; ApplyTotalFocusingMethodColumns selects which identifiers
        /// are programmed.
        /// </summary>
        void AddTotalFocusingMethodColumn(
            uint columnID,
            HALServiceGatewayBridge.TotalFocusingMethodColumn hsgBridgeColumn);

        void ApplyTotalFocusingMethodColumns(List<uint> columnIDs);

        void SetPulserVoltageForFullMatrixCapture(double voltage);

        void SetGain(GroupIdentifier groupIdentifier, double gain);

        /// <summary>
        /// gainMap is matched to columnIDs by position, so both lists must have the same length and
        /// order.
        /// </summary>
        void SetTcgGainMap(List<uint> columnIDs, List<float[]> gainMap);
        List<float[]> GetTcgGainMap(List<uint> columnIDs);
        ushort GetFilterId();
        void SetFilterId(ushort filterId);
    }
}
