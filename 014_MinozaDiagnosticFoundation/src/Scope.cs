/*
 * Brackets a region with two callbacks. The in-handler runs in the constructor and the out-handler
 * runs on Dispose, both with the same details and member name, so a using block pairs them.
 */
using System;
using System.Runtime.CompilerServices;

namespace Minoza.DiagnosticFoundation
{
    internal struct Scope : IDisposable
    {
        public delegate void ScopeHandler(string additionalDetails, string callerMemberName);

        private string m_additionalDetails;
        private string m_callerMemberName;
        private ScopeHandler m_scopeHandlerOut;

        public Scope(string additionalDetails, string callerMemberName, ScopeHandler scopeHandlerIn, ScopeHandler scopeHandlerOut)
        {
            m_additionalDetails = additionalDetails;
            m_callerMemberName = callerMemberName;
            m_scopeHandlerOut = scopeHandlerOut;

            scopeHandlerIn(m_additionalDetails, m_callerMemberName);
        }

        public void Dispose()
        {
            m_scopeHandlerOut(m_additionalDetails, m_callerMemberName);
        }
    }

}
