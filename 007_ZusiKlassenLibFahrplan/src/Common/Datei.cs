/*
 * Holds the two attributes of a file-reference element, Dateiname and NurInfo, as strings in an
 * array indexed in step with the static name list. The XML constructor reads them by name, the
 * copy constructor copies the array, and SaveAttributes writes them after the base class's
 * attributes, in that same order.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Solnetro;

namespace ZusiKlassenLib.Common
{
    /// <summary>
    /// A reference to a Zusi file.
    /// </summary>
    [Serializable]
    public class Datei : ZusiObject
    {
        private readonly string[] _attribs = new string[_knownAttribs.Length];
        /// <summary>
        /// Static initializers run before any instance is built, so the instance array above can
        /// take its length from this list; index 0 is Dateiname and index 1 is NurInfo.
        /// </summary>
        private static readonly string[] _knownAttribs = ["Dateiname", "NurInfo"];

        public string Dateiname
        {
            get => _attribs[0];
            set => _attribs[0] = value;
        }

        public string NurInfo
        {
            get => _attribs[1];
            set => _attribs[1] = value;
        }

        public Datei(IZusiObjectParent parent, XElement x)
            : base(parent, x)
        {
            for (int i = 0; i < _knownAttribs.Length; ++i)
                _attribs[i] = x.GetAttrValue(_knownAttribs[i], null);
        }

        public Datei(IZusiObjectParent parent, Datei source)
            : base(parent, source)
        {
            Array.Copy(source._attribs, _attribs, _attribs.Length);
        }

        protected override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            for (int i = 0; i < _knownAttribs.Length; ++i)
                writer.WriteAttributeStringIfNotEmpty(_knownAttribs[i], _attribs[i]);
        }
    }
}
