/*
 * Updates a configuration from a source IDataProgramming and its business core.
 */
namespace Minoza.BusinessCore.Programming
{
    public interface IConfigurationUpdater
    {
        void UpdateFrom(IDataProgramming source, IBusinessCore sourceBusinessCore);
    }
}
