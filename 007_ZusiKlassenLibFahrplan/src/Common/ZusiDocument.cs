using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ZusiKlassenLib.Common
{
    /// <summary>
    /// A document whose root holds a list of items of one element name.
    /// </summary>
    [Serializable]
    public class ZusiDocument<T> : ZusiDocumentBase, IZusiObjectParent where T : ZusiObject
    {
        private readonly string _itemElement;

        public List<T> Items { get; } = new List<T>();

        /// <summary>
        /// Reads the file in the encoding given and makes a T of every root child named itemElement.
        /// </summary>
        /// <param name="parent">The document's parent; none at this library's callers.</param>
        /// <param name="path">The file.</param>
        /// <param name="rootElement">Not used by this library's callers.</param>
        /// <param name="itemElement">The element name of the items.</param>
        /// <param name="encoding">The encoding the file is read and written in.</param>
        public ZusiDocument(IZusiObjectParent parent, string path, string rootElement, string itemElement, Encoding encoding)
            : base(null, WriteFlags.Default)
        {
            _itemElement = itemElement;
            _encoding = encoding;
            Load(path, encoding);
        }

        /// <summary>
        /// A document holding a copy of one item, with the source's file name.
        /// </summary>
        public ZusiDocument(ZusiDocument<T> source, T item)
            : base(null, WriteFlags.Default)
        {
            _itemElement = source._itemElement;
            FileName = source.FileName;
            Items.Add((T)Activator.CreateInstance(typeof(T), this, item));
        }

        protected override void ParseDocument(XDocument doc)
        {
            foreach (XElement x in doc.Root.Elements(_itemElement))
                Items.Add((T)Activator.CreateInstance(typeof(T), this, x));
        }

        /// <summary>
        /// Changes of the items are not tracked.
        /// </summary>
        protected override bool GetDirty() => false;

        protected override void SaveDocument(XmlWriter writer)
        {
            Items.ForEach(item => item.Save(writer));
        }
    }
}
