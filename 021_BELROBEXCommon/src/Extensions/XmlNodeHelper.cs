using System.Xml;

namespace BELROBEX.Common.Extensions
{
  public static class XmlNodeHelper
  {
    /// <summary>
    /// Creates a node if it doesn't exist, and creates all missing
    /// parent nodes along the way.
    /// </summary>
    /// <param name="node"></param>
    /// <param name="path"></param>
    public static void CreateElementIfItDoesntExist(this XmlNode node, string path)
    {
      // Each step is used as an XPath relative to the current node, so plain element names are
      // expected.
      foreach (string step in path.Split('/'))
      {
        XmlNode newNode = node.SelectSingleNode(step);
        if (newNode == null)
        {
          // For an XmlDocument node OwnerDocument is null, so the node itself creates the element.
          newNode = ((XmlDocument)(node.OwnerDocument ?? node)).CreateElement(step);
          node.AppendChild(newNode);
        }
        node = newNode;
      }
    }

    public static void SetInnerXml(this XmlNode node, string xPath, string innerXml)
    {
      // Does nothing when the path matches no node.
      XmlNode childNode = node.SelectSingleNode(xPath);
      if (childNode != null)
      {
        childNode.InnerXml = innerXml;
      }
    }
  }
}
