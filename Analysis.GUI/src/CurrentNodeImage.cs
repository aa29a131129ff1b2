/*
 * Turns an XML node from a query result into an XPath-style predicate string and pairs it with a
 * path. An element gives "[name]", a text node gives " [parent=\"value\" ]" built from its
 * parent's name, and an attribute gives " [ @name=\"value\" ]"; any other node type throws
 * AnalysisException before the path is stored.
 */
namespace Analysis.GUI {
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Xml;
	using System.Xml.XPath;

	public class CurrentNodeImage {
		public CurrentNodeImage(string path, XmlNode xmlNode) {
			switch(xmlNode.NodeType) {
				case XmlNodeType.Element :
					string str = xmlNode.Name;
					whereKey = "[" + str +"]";
					nodeType = NODE_TYPE.TYPE_ELEMENT;
					break;

				case XmlNodeType.Text :
					string parentName = xmlNode.ParentNode.Name;
					string text_value = xmlNode.Value;
					whereKey = " [" + parentName + "=\"" + text_value + "\" ]";
					nodeType = NODE_TYPE.TYPE_TEXT;
					break;

				case XmlNodeType.Attribute :
					string attributeName = xmlNode.Name;
					string attribute_value = xmlNode.Value;
					// Example: an attribute id with value 7 gives the key ` [ @id="7" ]`, leading
					// space included.
					whereKey = " [ @" + attributeName + "=\"" + attribute_value + "\" ]";
					nodeType = NODE_TYPE.TYPE_ATTRIBUTE;
					break;

				default :
					throw new Util.AnalysisException("適切な処理がされませんでした。");
			}

			m_path = path;
		}

		public ArrayList list {
			get { return arrayList; }
		}

		public string key {
			get { return whereKey; }
		}

		public string path {
			get { return m_path; }
		}

		private NODE_TYPE nodeType;
		private string m_path;
		private string whereKey = null;
		private ArrayList arrayList = null;
	}
}
