/*
 * Holds one shared int ID generator over 0 to int.MaxValue, created once by the static
 * constructor.
 */
using BaseUtil.Net.Id;

namespace BaseUtil.Net
{
    internal static class ValueIDGeneratorSingleton
    {
        public static IdGenerator<int> Instance { get; }

        static ValueIDGeneratorSingleton()
        {
            Instance = new IdGenerator<int>(0, int.MaxValue, IdGenerator<int>.IntIncrementHandler);
        }
    }
}
