/*
 * TFM imaging algorithm: delay-and-sum or Pci.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum TfmMode
    {
        DelayAndSum,
        Pci
    }
}
