/*
 * Carries a connected probe's description. The model name is fixed at construction, and the other
 * properties are plain settable values with no validation.
 */
using BaseUtil.Net.Math;

namespace Minoza.Model.UltrasoundTechnology
{
    public sealed class ConnectedProbeInfos
    {
        public ConnectedProbeInfos(string modelName)
        {
            ModelName = modelName;
        }

        public string ModelName { get; }

        public double Frequency { get; set; }

        public int ElementQuantity { get; set; }

        public int FirstElement { get; set; }

        public double Pitch { get; set; }

        public double Aperture { get; set; }

        public double Elevation { get; set; }

        public double ReferencePoint { get; set; }

        public string IntegratedWedgeModelName { get; set; }
    }
}
