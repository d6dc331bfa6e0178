/*
 * Base of the elements of a Zusi file. Each object keeps its parent and the local name of the
 * element it was read from, or its source's name when copied. Save writes an element of that name,
 * and subclasses fill it through the two hooks.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZusiKlassenLib.Common
{
    /// <summary>
    /// An element of a Zusi file, saved back under the name it was read with.
    /// </summary>
    [Serializable]
    public abstract class ZusiObject : IZusiObjectParent
    {
        private readonly IZusiObjectParent _parent;
        private readonly string _elementName;

        protected ZusiObject(IZusiObjectParent parent, XElement x)
        {
            _parent = parent;
            _elementName = x.Name.LocalName;
        }

        protected ZusiObject(IZusiObjectParent parent, ZusiObject source)
        {
            _parent = parent;
            _elementName = source._elementName;
        }

        public void Save(XmlWriter writer)
        {
            writer.WriteStartElement(_elementName);
            // Attributes must come before child elements, because XmlWriter can only add
            // attributes while the start tag is open.
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }

        protected virtual void SaveAttributes(XmlWriter writer)
        {
        }

        protected virtual void SaveElements(XmlWriter writer)
        {
        }
    }
}
