namespace Minoza.Model.Inspection.Encoder
{
    /// <summary>
    /// How simulated encoders move: looping over the patch, going back and forth, driven by hand,
    /// or jumping to random positions.
    /// </summary>
    public enum EncoderSimulationType
    {
        LoopAround,
        ForwardReverse,
        Manual,
        Random
    }
}
