/*
 * A shared do-nothing IDataClearable whose ClearData leaves all state as is.
 */
namespace Minoza.BusinessCore.Data
{
    class NullDataClearable : IDataClearable
    {
        internal static NullDataClearable Instance = new NullDataClearable();

        public void ClearData()
        {
            // Do nothing
        }
    }
}
