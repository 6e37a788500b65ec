/*
 * Gives access to an associated IDataProgramming instance.
 */
namespace Minoza.BusinessCore.Programming
{
    public interface IConfigurationParameter
    {
        IDataProgramming DataProgramming { get; }
    }
}
