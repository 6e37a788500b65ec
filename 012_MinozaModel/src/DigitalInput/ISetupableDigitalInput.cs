/*
 * A digital input that can be loaded from a DigitalInputSetup and saved back to one.
 */
using Minoza.Model.Setup;

namespace Minoza.Model.DigitalInput
{
    internal interface ISetupableDigitalInput : IDigitalInput
    {
        void ApplySetup(DigitalInputSetup digitalInputSetup);
        DigitalInputSetup ExtractSetup();
    }
}
