/*
 * Serializable Datei subtype with no members of its own; both constructors pass their arguments
 * straight to Datei.
 */
using System;
using System.Xml.Linq;
using ZusiKlassenLib.Common;

namespace ZusiKlassenLib.Fahrplan
{
    [Serializable]
    public class Anfangsbefehl : Datei
    {

        public Anfangsbefehl(IZusiObjectParent parent, XElement x)
            : base(parent, x)
        { }

        /// <summary>
        /// Built from an existing instance, with its own parent.
        /// </summary>
        public Anfangsbefehl(IZusiObjectParent parent, Anfangsbefehl source)
            : base(parent, source)
        { }

    }
}
