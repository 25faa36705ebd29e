/*
 * Reads a read-only configuration from an XML file into nested dictionaries. ReadAll loads the
 * file named by SourceFileName on a background task with DTD processing prohibited and stores one
 * dictionary under the root element's local name. The children of a systems element become system
 * objects built from their attributes, and every other child element goes to the inherited
 * ParseGroup or ParseElement. Both write methods throw.
 */
namespace Draravo.LiMA_NG.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using System.Threading.Tasks;
    using System.IO;
    using Draravo.LiMA_NG.Common;
    using Draravo.LiMA_NG.Model;

    /// <summary>
    /// Provides read only application configuration from the XML file given by SourceFileName
    /// </summary>
    public class LNGXmlDefaultConfigurationProvider : XmlConfigurationProvider
    {
        /// <summary>
        /// Always reports read-only; assigning the property throws NotImplementedException.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Fixed at 2; assigning it throws NotImplementedException.
        /// </summary>
        public int Priority
        {
            get { return 2; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Can only be set from outside, and it must hold the file path before ReadAll runs,
        /// because XmlReader.Create uses it directly.
        /// </summary>
        public string SourceFileName { private get; set; }

        public async override Task<Dictionary<string, object>> ReadAll()
        {
            Dictionary<string, object> result = await Task.Run(() =>
            {
                Dictionary<string, object> dicValues = new Dictionary<string, object>();

                XDocument doc = null;
                try
                {
                    // With DTD processing prohibited, XmlReader rejects any document that declares
                    // a DTD instead of processing it.
                    using (XmlReader reader = XmlReader.Create(SourceFileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                    {
                        doc = XDocument.Load(reader);
                    }
                }
                catch(FileNotFoundException ex)
                {
                    // Only a missing file is wrapped, with the path in the message; other load
                    // errors, such as malformed XML, propagate unchanged.
                    throw new Exception("Cannot read configuration from "+SourceFileName, ex);
                }
                Dictionary<string, object> dicRoot = new Dictionary<string, object>();
                // The result holds exactly one key, the root element's local name, whose value is
                // the dictionary that the child elements fill.
                dicValues.Add(doc.Root.Name.LocalName, dicRoot);

                //parse all element and groups within the root
                foreach (XElement xndRoot in doc.Root.Elements())
                {
                    // A second element named systems at this level would make dicRoot.Add throw
                    // ArgumentException for the duplicate key.
                    if (xndRoot.Name.LocalName == "systems")
                    {
                        List<system> syslist = new List<system>();
                        dicRoot.Add(xndRoot.Name.LocalName, syslist);

                        // Every child of systems becomes a system whatever its own element name
                        // is; its child elements are not read.
                        foreach (XElement xndSys in xndRoot.Elements()) //each system
                        {
                            system sys = new system();
                            // Only the seven listed attribute names are copied, as strings.
                            // Unknown attributes are ignored, and missing ones leave their field
                            // at its default.
                            foreach (XAttribute attr in xndSys.Attributes())
                            {
                                switch (attr.Name.LocalName)
                                {
                                    case "protocol":
                                        sys.protocol = attr.Value;
                                        break;

                                    case "type":
                                        sys.type = attr.Value;
                                        break;

                                    case "name":
                                        sys.name = attr.Value;
                                        break;

                                    case "host":
                                        sys.host = attr.Value;
                                        break;
                                    case "port":
                                        sys.port = attr.Value;
                                        break;
                                    case "path":
                                        sys.path = attr.Value;
                                        break;
                                    case "usehttps":
                                        sys.usehttps = attr.Value;
                                        break;
                                }
                            }
                            syslist.Add(sys);
                        }
                    }
                    else
                    {
                        // Elements with children are treated as groups, and leaf elements as
                        // single values.
                        if (xndRoot.HasElements)
                        {
                            ParseGroup(dicRoot, xndRoot);
                        }
                        else
                        {
                            ParseElement(dicRoot, xndRoot);
                        }
                    }
                }

                return dicValues;
            });
            return result;
        }

        public override Task WriteAll(Dictionary<string, object> content)
        {
            // The method is not async, so the exception is thrown at call time instead of being
            // returned in a faulted task; WriteKey behaves the same.
            throw new InvalidOperationException("Cannot overwrite read only configuration!");
        }

        public override Task WriteKey(string key, object value)
        {
            throw new InvalidOperationException("Cannot overwrite read only configuration!");
        }
    }
}
