
/*
 * Holds a transducer element and a transformable solid as two settable properties, with no logic.
 */
namespace Minoza.Model.Probe
{
    public class NumberedElementSolid : INumberedElementSolid
    {
        #region Properties

        public ITransducerElement TransducerElement { get; set; }

        public Minoza.Model.ITransformableSolid TransformableSolid { get; set; }

        #endregion
    }
}
