namespace Minoza.Model.Inspection
{
    /// <summary>
    /// What a new acquisition restarts: everything, only the data engine, or only the encoders.
    /// </summary>
    public enum RestartMode
    {
        All,
        Data,
        Encoder
    }
}
