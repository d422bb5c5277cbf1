/*
 * Builds a request URL from a base address, a relative path and name/value pairs. ToString writes
 * the absolute URI and then the query. Values are escaped with Uri.EscapeDataString, but keys are
 * written exactly as given.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Specialized;


namespace GARTEBEX.DataExchange.WebClient
{
    public class QueryString
    {

        protected Uri m_oUri;
        protected NameValueCollection m_oNameValues = new NameValueCollection();

        public QueryString(string sBaseUri, string sRelativeUri)
        {
            // The slashes are trimmed so that exactly one '/' joins the two parts, even when both
            // supply one. The Uri constructor throws if the result is not an absolute URI.
            string tBaseUri = sBaseUri.TrimEnd('/');
            string tRelativeUri = tBaseUri + "/" + sRelativeUri.TrimStart('/');

            m_oUri = new Uri(tRelativeUri);
        }

        /// <summary>
        /// m_oUri stays null here, so ToString returns only the query part.
        /// </summary>
        public QueryString() { }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            if (m_oUri != null)
                sb.Append(m_oUri.AbsoluteUri);

            if (m_oNameValues.Count > 0)
            {
                sb.Append("?");

                for (int i = 0; i < m_oNameValues.AllKeys.Length; i++)
                {
                    string pKey = m_oNameValues.GetKey(i);
                    string pVal = m_oNameValues.Get(i);

                    sb.Append(pKey);
                    sb.Append("=");
                    sb.Append(Uri.EscapeDataString(pVal));

                    if (i < m_oNameValues.AllKeys.Length - 1)
                        sb.Append("&");
                }
            }

            return sb.ToString();
        }

        public virtual void AddValue(string sName, string sValue)
        {
            // NameValueCollection joins repeated names into one entry: adding "a" and "b" under
            // one key yields "a,b", which is escaped to "a%2Cb".
            m_oNameValues.Add(sName, sValue);
        }
    }
}
