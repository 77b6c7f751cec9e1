// Engine stand-in: the small XML reader of Unity's Mono runtime, which gives a SecurityElement tree.
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement m_Root;

        public void LoadXml(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            m_Root = Convert(doc.DocumentElement);
        }

        public SecurityElement ToXml() { return m_Root; }

        static SecurityElement Convert(XmlElement e)
        {
            var se = new SecurityElement(e.Name);
            foreach (XmlAttribute a in e.Attributes) se.AddAttribute(a.Name, SecurityElement.Escape(a.Value));
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n is XmlElement c) se.AddChild(Convert(c));
                else if (n is XmlText || n is XmlCDataSection) se.Text = SecurityElement.Escape(n.Value);
            }
            return se;
        }
    }
}
