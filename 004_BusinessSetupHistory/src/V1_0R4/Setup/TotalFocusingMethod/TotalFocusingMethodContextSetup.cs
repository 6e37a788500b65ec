using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R4.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Setup de un contexto de Metodo de ebfoque total.
    /// </summary>
    public class TotalFocusingMethodContextSetup : System.IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>
        /// Identificador del Metodo de Enfoque Total
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Scan offset en mm.
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Index offset en mm.
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Depth offset minimo
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Depth offset maximo
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <summary>
        /// Gain offset. Not useful.
        /// </summary>
        public double GainOffset;

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Identifier must match exactly. The offsets, both depth bounds and GainOffset match
            // within the math helper's default tolerance.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
        }

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact type check, so a derived instance never equals an instance of this type.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        /// <summary>
        /// Obtiene el hascode del objeto.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// Deep copy objeto.
        /// </summary>
        /// <returns></returns>
        public TotalFocusingMethodContextSetup Clone()
        {
            // Every field is an int or a double, so MemberwiseClone yields a copy that shares
            // nothing with the source. A reference-type field added later would be shared unless
            // it is copied here.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
