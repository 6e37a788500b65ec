namespace Minoza.DataComponent.IoDevice
{
    /// <summary>
    /// A digital output of the instrument.
    /// </summary>
    public enum OutputType
    {
        None,
        Dout1,
        Dout2,
        Dout3,
        Dout4,
    }

    public enum IoState
    {
        Off,
        On,
    }
}
