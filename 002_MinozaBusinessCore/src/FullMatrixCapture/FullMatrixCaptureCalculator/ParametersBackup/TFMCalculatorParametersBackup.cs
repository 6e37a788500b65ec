using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    /// <summary>
    /// In order to check the differences between each set of the TfmCalculatorParameters. 
    /// Struct, because need hashcode and equality override. To heavy for one struct and one class/ten.
    /// Made readonly, in order to facilitate the analysis. We read that object is idempotent.    
    /// Made struct instead of class beacuse we want to evaluate the whole object, in order to delta positive/negative, not
    /// only pointers.
    /// </summary>
    internal readonly struct TFMCalculatorParametersBackup : ITFMCalculatorParametersBackup
    {
        /// <summary>
        /// Gets the specimen info.
        /// </summary>
        /// <value>
        /// The specimen info.
        /// </value>
        public SpecimenInfoBackup SpecimenInfo { get; }

        /// <summary>
        /// Gets the probe info.
        /// </summary>
        /// <value>
        /// The probe info.
        /// </value>
        public ProbeInfoBackup ProbeInfo { get; }

        /// <summary>
        /// Gets the wedge info.
        /// </summary>
        /// <value>
        /// The wedge info.
        /// </value>
        public WedgeInfoBackup WedgeInfo { get; }

        /// <summary>
        /// Gets the grid information for delays.
        /// </summary>
        /// <value>
        /// The grid information for delays.
        /// </value>
        public InfoForDelaysBackup InfoForDelays { get; }

        /// <summary>
        /// Gets the pair ray information.
        /// </summary>
        /// <value>
        /// The pair ray information.
        /// </value>
        public PairRayInformationBackup PairRayInfo { get; }

        /// <summary>
        /// Gets the pair active elements.
        /// </summary>
        /// <value>
        /// The pair active elements.
        /// </value>
        public PairActiveElementsBackup PairActiveElements { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TFMCalculatorParametersBackup"/> struct.
        /// </summary>
        /// <param name="calculatorParams">The calculator parameters.</param>
        public TFMCalculatorParametersBackup(TfmCalculatorParametersBase calculatorParams)
        {
            // The cast assumes TfmSetup is an InspectionSetup. Any other type throws
            // InvalidCastException here, before any backup is built.
            InspectionSetup inspectionSetup = (InspectionSetup)calculatorParams.TfmSetup;
            SpecimenInfo = new SpecimenInfoBackup(inspectionSetup.SpecimenInformations);
            ProbeInfo = new ProbeInfoBackup(inspectionSetup.ProbeInformations);
            WedgeInfo = new WedgeInfoBackup(inspectionSetup.WedgeInformations);

            // These three come straight from calculatorParams and not from the setup. A change to
            // any of them counts as a difference even when the setup itself is unchanged.
            InfoForDelays = new InfoForDelaysBackup(calculatorParams.GridInfoForDelays);
            PairRayInfo = new PairRayInformationBackup(calculatorParams.PairRayInfo);
            PairActiveElements = new PairActiveElementsBackup(calculatorParams.PairActiveElements);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Null, boxed values of other types and other struct types all return false here, so
            // the unboxing cast below cannot fail.
            if (obj is TFMCalculatorParametersBackup == false)
            {
                return false;
            }

            TFMCalculatorParametersBackup otherObj = (TFMCalculatorParametersBackup)obj;
            return AreAttributesEqual(otherObj);
        }

        /// <summary>
        /// Determines whether [are attributes equal] [the specified other object].
        /// </summary>
        /// <param name="otherObj">The other object.</param>
        /// <returns></returns>
        private bool AreAttributesEqual(TFMCalculatorParametersBackup otherObj)
        {

            // Each member goes through object.Equals, so every backup type needs its own value
            // equality. Without it, boxed reference members compare by identity, and two snapshots
            // of identical parameters would look different.
            if (Equals(SpecimenInfo, otherObj.SpecimenInfo)
                && Equals(ProbeInfo, otherObj.ProbeInfo)
                && Equals(WedgeInfo, otherObj.WedgeInfo)
                && Equals(InfoForDelays, otherObj.InfoForDelays)
                && Equals(PairRayInfo, otherObj.PairRayInfo)
                && Equals(PairActiveElements, otherObj.PairActiveElements))
            {
                // True only when all six members match. A newly tracked member must be added both
                // here and in GetHashCode, or equal snapshots can get different hashes.
                return true;
            }

            // Add more comparator if tracked parameters
            return false;
        }

        /// <summary>
        /// Required hashcode method in case with override Equals method.
        /// / https://stackoverflow.com/questions/44102040/how-does-ref-struct-work-in-c-sharp
        /// We do not call this method, but generate warning if not there.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // Summing is order-insensitive, and the unchecked default lets the sum wrap on
            // overflow. For example, swapping the hashes of two members gives the same total,
            // which is acceptable because equal snapshots still hash alike.
            return SpecimenInfo.GetHashCode()
                   + ProbeInfo.GetHashCode()
                   + WedgeInfo.GetHashCode()
                   + InfoForDelays.GetHashCode()
                   + PairRayInfo.GetHashCode()
                   + PairActiveElements.GetHashCode();
        }
    }
}
