/*
 * Lets a chain of XPath steps run through missing nodes. Each step returns null when its input is
 * null or an index is out of range, and InnerText() turns a final null into empty text. So
 * node.SelectSingleNodeEx(a).SelectNodesEx(b).ElementAtEx(0).InnerText() gives empty text instead
 * of throwing.
 */
using System.Xml;

namespace Extentions
{
    /// <summary>
    /// XML reading helpers that pass null along instead of throwing, so a missing node reads as
    /// empty text.
    /// </summary>
    public static class XmlExtentions
    {
        public static XmlNode SelectSingleNodeEx(this XmlNode node, string xpath)
        {
            if (node == null)
            {
                return null;
            }
            return node.SelectSingleNode(xpath);
        }

        public static XmlNodeList SelectNodesEx(this XmlNode node, string xpath)
        {
            if (node == null)
            {
                return null;
            }
            return node.SelectNodes(xpath);
        }

        public static XmlNode ElementAtEx(this XmlNodeList list, int index)
        {
            if (list == null || index < 0 || index >= list.Count)
            {
                return null;
            }
            return list[index];
        }

        public static string InnerText(this XmlNode node)
        {
            if (node == null)
            {
                return string.Empty;
            }
            return node.InnerText;
        }
    }
}
