/*
 * Builds a model Gate from a business-core gate, the context's refracted angle, a synchronization
 * source updater, and the rectification and A-scan synchronization types. The alias makes Gate
 * name the class rather than the namespace of the same name.
 */
using Gate = Minoza.Model.UltrasoundTechnology.Gate.Gate;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    internal interface IModelGateFactory
    {
        Gate Create(Minoza.BusinessCore.IGate businessGate, double contextRefractedAngle, 
            IGateSynchronizerSourceUpdater synchronizerSourceUpdater, 
            RectificationType rectificationType, 
            AScanSynchronizationType ascanSynchronizationType);
    }
}
