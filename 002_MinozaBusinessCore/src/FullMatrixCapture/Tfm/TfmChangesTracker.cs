namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    /// <summary>
    /// Class used to track if TFM contexts are up to date, and track if TCG skew was flipped.
    ///
    /// Once all TFM contexts are up to date, the caller must call <see cref="SetContextsAreUpToDate()"/>.
    /// Once a change in the TFM contexts occurred, the caller must call <see cref="SetContextsAreNotUpToDate(bool)"/>. 
    ///
    /// When the caller needs to know whether the TCG calibration was promoted with a skew flip, it should consult <see cref="MustFlipTcg"/> and <see cref="MustKeepTcg"/>. 
    /// This <see cref="TfmChangesTracker"/> must not be consulted once the TCGs are up to date.
    /// </summary>
    public class TfmChangesTracker
    {
        /// <summary>
        /// Skew flips are counted only by parity; any change without a flip moves to
        /// NonSkewEventOccurred, which no later flip can leave until SetContextsAreUpToDate resets
        /// to Initial.
        /// </summary>
        private enum SkewTrackerStateType
        {
            Initial,
            OddFlipCount,
            EvenFlipCount,
            NonSkewEventOccurred
        }

        private bool _areContextsUpToDate;

        private SkewTrackerStateType _skewTrackerState = SkewTrackerStateType.Initial;

        public bool AreContextsUpToDate => _areContextsUpToDate;

        /// <summary>
        /// True only after an even, non-zero number of flips with no other change in between, so
        /// flips cancel out and the calibration can be kept.
        /// </summary>
        public bool MustKeepTcg => _skewTrackerState == SkewTrackerStateType.EvenFlipCount;

        /// <summary>
        /// True after an odd number of flips with no other change in between, so the calibration is
        /// still usable once flipped.
        /// </summary>
        public bool MustFlipTcg => _skewTrackerState == SkewTrackerStateType.OddFlipCount;

        public void CopyFrom(TfmChangesTracker otherTfmChangesTracker)
        {
            _areContextsUpToDate = otherTfmChangesTracker._areContextsUpToDate;
            _skewTrackerState = otherTfmChangesTracker._skewTrackerState;
        }

        public void SetContextsAreUpToDate()
        {
            _areContextsUpToDate = true;

            // Reset the state
            _skewTrackerState = SkewTrackerStateType.Initial;
        }

        public void SetContextsAreNotUpToDate(bool skewWasFlipped)
        {
            _areContextsUpToDate = false;

            // Update the state
            if (skewWasFlipped)
            {
                // Once NonSkewEventOccurred is reached, further flips are ignored so neither
                // MustKeepTcg nor MustFlipTcg becomes true again.
                switch (_skewTrackerState)
                {
                    case SkewTrackerStateType.Initial:
                    case SkewTrackerStateType.EvenFlipCount:
                        _skewTrackerState = SkewTrackerStateType.OddFlipCount;
                        break;
                    case SkewTrackerStateType.OddFlipCount:
                        _skewTrackerState = SkewTrackerStateType.EvenFlipCount;
                        break;
                    case SkewTrackerStateType.NonSkewEventOccurred:
                    default:
                        // Do nothing
                        break;
                }
            }
            else
            {
                _skewTrackerState = SkewTrackerStateType.NonSkewEventOccurred;
            }
        }
    }
}
