/*
 * Serializable Datei subtype without members of its own, relying entirely on the Datei base
 * constructors.
 */
using System;
using System.Xml.Linq;
using ZusiKlassenLib.Common;

namespace ZusiKlassenLib.Fahrplan
{
    [Serializable]
    public class BuchfahrplanRohDatei : Datei
    {
        public BuchfahrplanRohDatei(IZusiObjectParent parent, XElement x)
            : base(parent, x)
        { }

        /// <summary>
        /// Built from another instance of this type, under the given parent.
        /// </summary>
        public BuchfahrplanRohDatei(IZusiObjectParent parent, BuchfahrplanRohDatei source)
            : base(parent, source)
        { }

    }
}
