/*
 * Wraps business-layer phased array adapter information and exposes its model name, falling back
 * to UnknownModel when no model is available.
 */
using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    public class PhasedArrayAdapterInformation : IPhasedArrayAdapterInformation
    {
        public static readonly string UnknownModel = "Unknown";


        private readonly string _model;

        internal BusinessCore.PhasedArray.IPhasedArrayAdapterInformation BusinessPhasedArrayAdapterInformation { get; }

        public string Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Reached only through CreateUniversalAdapterInformation. It leaves the business
        /// information null while the model is UnknownModel.
        /// </summary>
        private PhasedArrayAdapterInformation()
        {
            _model = UnknownModel;
        }

        public PhasedArrayAdapterInformation(BusinessCore.PhasedArray.IPhasedArrayAdapterInformation phasedArrayAdapterInformation)
        {
            // A null argument is replaced by a new business object, so the property is non-null
            // after this constructor. A null model on that object yields UnknownModel.
            BusinessPhasedArrayAdapterInformation = phasedArrayAdapterInformation ??
                new BusinessCore.PhasedArray.PhasedArrayAdapterInformation();

            _model = (BusinessPhasedArrayAdapterInformation.Model ?? UnknownModel);
        }

        public static IPhasedArrayAdapterInformation CreateUniversalAdapterInformation()
        {
            return new PhasedArrayAdapterInformation();
        }
    }
}
