/*
 * Empties every encoder by forwarding ClearData to ResetAllEncoders on the injected encoding, so
 * it can run wherever an IDataClearable is cleared.
 */
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Mechanical;

namespace Minoza.BusinessCore
{
    internal class ClearEncoders : IDataClearable
    {
        private readonly IEncoding _encoding;

        public ClearEncoders(IEncoding encoding)
        {
            _encoding = encoding;
        }

        public void ClearData()
        {
            _encoding.ResetAllEncoders();
        }
    }
}
