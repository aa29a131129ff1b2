/*
 * Wraps one NeoCore API object per session. open connects through reflection and then logs in, the
 * query methods append the returned XML text to a caller's builder, and Dispose closes the
 * connection.
 */
using System;
using NEOCOREXMSLib;
using System.Text;


namespace NeoCoreLib
{
    public partial class NeoSession: IDisposable
    {
        private NEOCOREXMSLib.NeoCoreAPIClass m_NeocoreObject = new NEOCOREXMSLib.NeoCoreAPIClass();
        private Type _NeoCoreAPIClassTypeObject = null;

        public void open(String host, int port, String  userid, String password)
        {
            _NeoCoreAPIClassTypeObject = m_NeocoreObject.GetType();
            // connectToNeoCoreXMS is called by name with host and port; if it throws, login is
            // never reached.
            _NeoCoreAPIClassTypeObject.InvokeMember(
                "connectToNeoCoreXMS",
                System.Reflection.BindingFlags.InvokeMethod,
                null,
                m_NeocoreObject,
                new object[] { host, port });

            m_NeocoreObject.login(userid, password);

        }

        public void queryTree(String queryString, StringBuilder builder)
        {
            String retVal = m_NeocoreObject.queryTreeXML(queryString);
            // Appends rather than replaces, so earlier builder content is kept.
            builder.Append(retVal);
        }

        public void query(String queryString, StringBuilder builder)
        {
            String retVal = m_NeocoreObject.queryXML(queryString);
            builder.Append(retVal);
        }

        public void Dispose()
        {
            // Any exception from closeConnection is swallowed, so Dispose never throws from it.
            try { this.m_NeocoreObject.closeConnection(); } catch { }            
        }

    }
}
