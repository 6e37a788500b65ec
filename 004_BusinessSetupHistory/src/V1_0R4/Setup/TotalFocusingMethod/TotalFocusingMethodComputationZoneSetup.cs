using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R4.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Setup del computation zode del TFM
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : System.IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// Valor mínimo del intervalo de offset de escaneo
        /// </summary>
        public double ScanOffsetIntervalMin;

        /// <summary>
        /// Intervalo de offset de escaneo
        /// </summary>
        public double ScanOffsetIntervalStep;

        /// <summary>
        /// Valor máximo del intervalo de offset de escaneo
        /// </summary>
        public double ScanoffsetIntervalMax;

        /// <summary>
        /// Valor mínimo del intervalo de offset de indexación
        /// </summary>
        public double IndexOffsetIntervalMin;

        /// <summary>
        /// Intervalo de offset de indexación
        /// </summary>
        public double IndexOffsetIntervalStep;

        /// <summary>
        /// Valor máximo del intervalo de offset de indexación
        /// </summary>
        public double IndexOffsetIntervalMax;

        /// <summary>
        /// Valor mínimo del intervalo de offset de profundidad
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Intervalo de offset de profundidad
        /// </summary>
        public double DepthOffsetIntervalStep;

        /// <summary>
        /// Valor máximo del intervalo de offset de profundidad
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // All nine bounds and steps use the math helper's default tolerance; none is compared
            // exactly.
            return Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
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
            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        /// <summary>
        /// Obtiene el hascode del objeto.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// Deep copy del objeto.
        /// </summary>
        /// <returns></returns>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // Every field is a double, so MemberwiseClone gives a copy that shares nothing with
            // the source. A reference-type field added later would need its own copy here.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
