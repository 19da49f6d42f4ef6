/*
 * Singleton wrapper around Resources.Load for XML text and prefabs under a Resources folder.
 */
using System.Xml;
using UnityEngine;

namespace meltania
{
    public class ResourcesLoader
    {
        public ResourcesLoader()
        {

        }
        private static ResourcesLoader m_single = null;
        public static ResourcesLoader get_single()
        {
            if (m_single == null)
            {
                m_single = new ResourcesLoader();
            }
            return m_single;
        }
        public XmlDocument load_xml(string _name)
        {
            TextAsset xml = Resources.Load("xml/" + _name) as TextAsset;
            string text = xml.text;

            // Drops one leading character when the text does not start with '<', such as a byte
            // order mark that LoadXml would reject. A missing asset or empty text throws before
            // this point.
            if (text[0] != '<')
                text = text.Substring(1, text.Length - 1);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            return doc;
        }
        public GameObject load_ani_go(string _name)
        {
            return Resources.Load("atals/Ani/Ani" + _name, typeof(GameObject)) as GameObject;
        }
        public GameObject load_go(string _name)
        {
            return Resources.Load("atals/" + _name) as GameObject;
        }
    }

}
