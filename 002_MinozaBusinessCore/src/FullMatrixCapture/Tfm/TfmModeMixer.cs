/*
 * Accumulates, as bit flags, which TFM data kinds the mixed groups need, and maps the combination
 * to one FMC acquisition mode. Each MixGroupMode call ORs in one flag and nothing clears it, so
 * the value reflects every group mixed since construction. GetCompatibleFmcMode throws while no
 * group has been mixed.
 */
using System;

using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    internal class TfmModeMixer
    {
        [Flags]
        public enum TfmModeMix
        {
            None = 0,
            Amplitude = 1,
            Envelope = 2,
            Phase = 4,
        }

        internal TfmModeMix ModeMix { get; private set; }

        public void MixGroupMode(bool isEnvelopeEnabled, TfmMode mode)
        {
            switch (mode)
            {
                case TfmMode.DelayAndSum:
                    if (isEnvelopeEnabled)
                    {
                        ModeMix |= TfmModeMix.Envelope;
                    }
                    else
                    {
                        ModeMix |= TfmModeMix.Amplitude;
                    }

                    break;
                case TfmMode.Pci:
                    // Pci with the envelope flag set throws before any flag is added, leaving
                    // ModeMix unchanged.
                    if (isEnvelopeEnabled)
                    {
                        throw new ArgumentException(String.Format("{0} can not be true with {1}", nameof(isEnvelopeEnabled), TfmMode.Pci));
                    }

                    ModeMix |= TfmModeMix.Phase;
                    break;
                default:
                    throw new ArgumentException(nameof(TfmMode));
            }
        }

        /// <summary>
        /// Maps each non-empty flag combination to an FMC mode. For example, a DelayAndSum group
        /// with envelope (2) plus a Pci group (4) gives 6 and FMC_Mode_Real_Img_Phase. None has no
        /// case and throws NotSupportedException.
        /// </summary>
        public FmcMode GetCompatibleFmcMode()
        {
            switch (ModeMix)
            {
                case TfmModeMix.Amplitude:
                    return FmcMode.FMC_Mode_Real;
                case TfmModeMix.Envelope:
                case TfmModeMix.Amplitude | TfmModeMix.Envelope:
                    return FmcMode.FMC_Mode_Real_Img;
                case TfmModeMix.Phase:
                    return FmcMode.FMC_Mode_Phase;
                case TfmModeMix.Amplitude | TfmModeMix.Phase:
                    return FmcMode.FMC_Mode_Real_Phase;
                case TfmModeMix.Envelope | TfmModeMix.Phase:
                case TfmModeMix.Amplitude | TfmModeMix.Envelope | TfmModeMix.Phase:
                    return FmcMode.FMC_Mode_Real_Img_Phase;
                default:
                    throw new NotSupportedException(String.Format("ModeMix {0} is not supported", ModeMix));
            }
        }

        public override string ToString()
        {
            return ModeMix.ToString();
        }
    }
}
