/*
 * Handler for setup changes. The string identifies the source of the change.
 */
namespace Minoza.BusinessCore.Setup
{
    public delegate void SetupChangedEventHandler(string sourceOfChange);
}
