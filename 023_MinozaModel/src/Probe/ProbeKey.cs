using System;

namespace Minoza.Model.Probe
{
    /// <summary>
    /// Identifies a probe or a wedge in the probe catalogs: its serie, model and user-defined
    /// identifier (serial number), the serie and model of an integrated wedge, and the probe
    /// configuration. Two keys are equal when all these are.
    /// </summary>
    public readonly struct ProbeKey : IEquatable<ProbeKey>
    {
        public ProbeKey(ProbeKeyType probeKeyType, string serie, string model, string userDefinedIdentifier,
            string integratedWedgeSerie = "", string integratedWedgeModel = "",
            ProbeConfigurationType probeConfigurationType = ProbeConfigurationType.SingleElement)
        {
            ProbeKeyType = probeKeyType;
            Serie = serie ?? string.Empty;
            Model = model ?? string.Empty;
            UserDefinedIdentifier = userDefinedIdentifier ?? string.Empty;
            IntegratedWedgeSerie = integratedWedgeSerie ?? string.Empty;
            IntegratedWedgeModel = integratedWedgeModel ?? string.Empty;
            ProbeConfigurationType = probeConfigurationType;
        }

        public ProbeKeyType ProbeKeyType { get; }

        public string Serie { get; }

        public string Model { get; }

        public string UserDefinedIdentifier { get; }

        public string IntegratedWedgeSerie { get; }

        public string IntegratedWedgeModel { get; }

        public ProbeConfigurationType ProbeConfigurationType { get; }

        /// <summary>
        /// The key of the unknown probe or wedge (default serie, unknown model).
        /// </summary>
        public static ProbeKey CreateUnknown(ProbeKeyType probeKeyType, ProbeConfigurationType probeConfigurationType)
        {
            return new ProbeKey(probeKeyType, ProbeConstants.DefaultSerie, ProbeConstants.DefaultModel,
                ProbeConstants.DefaultUserDefinedIdentifier, string.Empty, string.Empty, probeConfigurationType);
        }

        /// <summary>
        /// The key of the editable unknown probe or wedge of one connector: the connector number
        /// is its user-defined identifier.
        /// </summary>
        public static ProbeKey CreateUnknownEditable(UltrasoundTechnology.ProbeAssemblyIdentifier probeAssemblyIdentifier,
            ProbeKeyType probeKeyType, ProbeConfigurationType probeConfigurationType)
        {
            return new ProbeKey(probeKeyType, ProbeConstants.DefaultSerie, ProbeConstants.DefaultModel,
                probeAssemblyIdentifier.Identifier.ToString(), string.Empty, string.Empty, probeConfigurationType);
        }

        public bool IsDefaultSerie()
        {
            return Serie == ProbeConstants.DefaultSerie;
        }

        public bool IsDefaultModel()
        {
            return Model == ProbeConstants.DefaultModel;
        }

        public bool IsDefaultUserDefinedIdentifier()
        {
            return UserDefinedIdentifier == ProbeConstants.DefaultUserDefinedIdentifier;
        }

        /// <summary>
        /// Whether this is the key of an unknown probe or wedge (default serie, unknown model).
        /// </summary>
        public bool IsUnknown()
        {
            return IsDefaultSerie() && IsDefaultModel();
        }

        /// <summary>
        /// Whether this is the key of an unknown single element (conventional) probe or wedge.
        /// </summary>
        public bool IsConventionalUnknown()
        {
            return IsUnknown()
                && (ProbeConfigurationType == ProbeConfigurationType.SingleElement
                    || ProbeConfigurationType == ProbeConfigurationType.DualElement);
        }

        /// <summary>
        /// Whether the probe has separate phased array pulser and receiver arrays.
        /// </summary>
        public bool IsDualPhasedArray()
        {
            return ProbeConfigurationType == ProbeConfigurationType.DualLinearArray
                || ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion
                || ProbeConfigurationType == ProbeConfigurationType.DualMatrixArray;
        }

        public bool Equals(ProbeKey other)
        {
            return ProbeKeyType == other.ProbeKeyType
                && string.Equals(Serie, other.Serie)
                && string.Equals(Model, other.Model)
                && string.Equals(UserDefinedIdentifier, other.UserDefinedIdentifier)
                && string.Equals(IntegratedWedgeSerie, other.IntegratedWedgeSerie)
                && string.Equals(IntegratedWedgeModel, other.IntegratedWedgeModel)
                && ProbeConfigurationType == other.ProbeConfigurationType;
        }

        public override bool Equals(object obj)
        {
            return obj is ProbeKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)ProbeKeyType;
                hashCode = (hashCode * 397) ^ (Serie?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (Model?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (UserDefinedIdentifier?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (IntegratedWedgeSerie?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (IntegratedWedgeModel?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (int)ProbeConfigurationType;
                return hashCode;
            }
        }

        public static bool operator ==(ProbeKey left, ProbeKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ProbeKey left, ProbeKey right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(UserDefinedIdentifier)
                ? $"{Serie} {Model}"
                : $"{Serie} {Model} {UserDefinedIdentifier}";
        }
    }

    /// <summary>
    /// Distinguishes probe keys from wedge keys in one collection.
    /// </summary>
    public enum ProbeKeyType
    {
        Probe,
        Wedge
    }

    /// <summary>
    /// Serial names that map to the reserved probe constants; Context takes the contact model name.
    /// </summary>
    public static class ReservedSerialNumbers
    {
        public const string Context = ProbeConstants.ContactModel;
        public const string Water = ProbeConstants.WaterModel;
        public const string Default = ProbeConstants.DefaultSerie;
        public const string Unknown = ProbeConstants.DefaultModel;
    }
}
