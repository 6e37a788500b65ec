/*
 * Callback carrying two flags for whether the transducer and the wedge changed.
 */
namespace Minoza.Model.Probe
{
    public delegate void ProbeWedgeChangedHandler(bool transducerChanged, bool wedgeChanged);
}
