/*
 * A pass-through position processor that hands the request onward unchanged.
 */
namespace Minoza.BusinessCore.Volumetry
{
    internal class NullGenerator : PositionProcessor
    {
        public override void Process(ref PositionProcessRequest request)
        {
            CallNext(ref request);        
        }
    }
}
