/*
 * Serializable Datei subtype that adds nothing itself; each constructor hands its arguments to the
 * Datei base.
 */
using System;
using System.Xml.Linq;
using ZusiKlassenLib.Common;

namespace ZusiKlassenLib.Fahrplan
{
    [Serializable]
    public class BuchfahrplanBMPDatei : Datei
    {
        /// <summary>
        /// Built from an XML element, which the base reads.
        /// </summary>
        public BuchfahrplanBMPDatei(IZusiObjectParent parent, XElement x)
            : base(parent, x)
        { }

        public BuchfahrplanBMPDatei(IZusiObjectParent parent, BuchfahrplanBMPDatei source)
            : base(parent, source)
        { }
    }
}
