using System.IO;
using System.Xml;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// Reads a program's texts from an XML file shipped beside it. The file holds sections; a section
    /// holds keys (one per form or shared set); a key holds a Title and groups of named nodes:
    /// &lt;root&gt;&lt;section&gt;&lt;key&gt;&lt;Title&gt;..&lt;/Title&gt;&lt;group&gt;&lt;node&gt;text&lt;/node&gt;..
    /// </summary>
    public class BaseMyXMLDocumentRead
    {
        public delegate void XMLReadCallBackFunc(XmlNode node);

        private readonly XmlNode m_Key;

        public BaseMyXMLDocumentRead(string key, string xmlFileName, string sectionName, bool mode)
        {
            string dir = Path.GetDirectoryName(typeof(BaseMyXMLDocumentRead).Assembly.Location);
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(dir, xmlFileName));
            m_Key = doc.DocumentElement.SelectSingleNode(sectionName + "/" + key);
        }

        /// <summary>Calls the callback once for each node of the group.</summary>
        public void ReadData(string group, XMLReadCallBackFunc callBack)
        {
            XmlNode groupNode = (m_Key == null) ? null : m_Key.SelectSingleNode(group);
            if (groupNode == null) return;
            foreach (XmlNode node in groupNode.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element) callBack(node);
            }
        }

        /// <summary>Calls the callback with the key's Title node.</summary>
        public void ReadTitle(XMLReadCallBackFunc callBack)
        {
            XmlNode title = (m_Key == null) ? null : m_Key.SelectSingleNode("Title");
            if (title != null) callBack(title);
        }
    }
}
