using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ZusiKlassenLib.Common
{
    /// <summary>
    /// A Zusi XML file, loaded on construction and written by SaveAs.
    /// </summary>
    [Serializable]
    public abstract class ZusiDocumentBase
    {
        /// <summary>
        /// The root element written around SaveDocument with WriteFlags.CallSaveLate.
        /// </summary>
        protected string _startElement;
        protected Encoding _encoding = Encoding.UTF8;
        private readonly WriteFlags _flags;

        public string FileName { get; protected set; }

        public bool IsDirty => GetDirty();

        /// <summary>
        /// Loads the file when it exists; a null, empty or missing path leaves the document empty.
        /// </summary>
        protected ZusiDocumentBase(string filename, WriteFlags flags)
        {
            _flags = flags;
            Load(filename, null);
        }

        /// <summary>
        /// Reads the file in the given encoding, or in the one it declares when that is null.
        /// </summary>
        protected void Load(string filename, Encoding encoding)
        {
            FileName = filename;

            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
                return;

            if (encoding == null)
            {
                ParseDocument(XDocument.Load(filename));
                return;
            }

            using (var reader = new StreamReader(filename, encoding))
            {
                ParseDocument(XDocument.Load(reader));
            }
        }

        public virtual void SaveAs(string filename)
        {
            SaveAs(filename, _flags);
        }

        public void SaveAs(string filename, WriteFlags flags)
        {
            var settings = new XmlWriterSettings { Encoding = _encoding, Indent = true };

            using (var writer = XmlWriter.Create(filename, settings))
            {
                writer.WriteStartDocument();

                if (flags == WriteFlags.CallSaveLate)
                    writer.WriteStartElement(_startElement);

                SaveDocument(writer);

                if (flags == WriteFlags.CallSaveLate)
                    writer.WriteEndElement();

                writer.WriteEndDocument();
            }
        }

        protected abstract void ParseDocument(XDocument doc);

        protected abstract bool GetDirty();

        protected abstract void SaveDocument(XmlWriter writer);
    }
}
