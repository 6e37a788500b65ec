namespace Minoza.DataComponent.ProcessConfiguration.DigitalOutput
{
    /// <summary>
    /// The hardware digital output a check drives.
    /// </summary>
    public enum HardwareOutput
    {
        Dout1,
        Dout2,
        Dout3,
    }
}
