namespace Draravo.LiMA_NG.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using System.Threading.Tasks;
    using Draravo.LiMA_NG.Common;

    /// <summary>
    /// Provides application configuration stored in the XML file given by SourceFileName.
    /// The root element is the top-level group (e.g. &lt;PersistDataModel&gt; gives the keys
    /// "PersistDataModel\..."); an element with child elements is a group and a leaf element is a
    /// value. When several top-level groups are written, they stand under a
    /// &lt;ConfigurationGroups&gt; root. A file that does not exist yet holds no configuration.
    /// </summary>
    public class XmlConfigurationProvider : IConfigProvider
    {
        /// <summary>
        /// Root element under which several top-level groups are stored.
        /// </summary>
        private const string GroupsRootName = "ConfigurationGroups";

        private readonly object fileLock = new object();

        public bool IsReadOnly { get; set; }

        public int Priority { get; set; }

        public bool IsModified { get; set; }

        public string SourceFileName { get; set; }

        public virtual Task<Dictionary<string, object>> ReadAll()
        {
            return Task.Run(() =>
            {
                Dictionary<string, object> dicValues = new Dictionary<string, object>();

                XDocument doc;
                lock (fileLock)
                {
                    if (!File.Exists(SourceFileName))
                    {
                        return dicValues;
                    }

                    using (XmlReader reader = XmlReader.Create(SourceFileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                    {
                        doc = XDocument.Load(reader);
                    }
                }

                if (doc.Root.Name.LocalName == GroupsRootName)
                {
                    foreach (XElement xndGroup in doc.Root.Elements())
                    {
                        ParseNode(dicValues, xndGroup);
                    }
                }
                else
                {
                    ParseGroup(dicValues, doc.Root);
                }

                return dicValues;
            });
        }

        /// <summary>
        /// Reads one value; the key names its groups and the value, separated by backslashes
        /// (e.g. "PersistDataModel\DID").
        /// </summary>
        /// <exception cref="KeyNotFoundException">No value is stored under the key.</exception>
        public virtual async Task<object> ReadKey(string key)
        {
            object node = await ReadAll();
            foreach (string part in key.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Dictionary<string, object> group = node as Dictionary<string, object>;
                if (group == null || !group.TryGetValue(part, out node))
                {
                    throw new KeyNotFoundException("Key [" + key + "] is not found in " + SourceFileName);
                }
            }
            return node;
        }

        /// <summary>
        /// Replaces the file's content with the given groups and values.
        /// </summary>
        public virtual Task WriteAll(Dictionary<string, object> content)
        {
            return Task.Run(() =>
            {
                XElement root;
                if (content.Count == 1 && content.First().Value is Dictionary<string, object>)
                {
                    root = BuildElement(content.First().Key, content.First().Value);
                }
                else
                {
                    root = new XElement(GroupsRootName, content.Select(item => BuildElement(item.Key, item.Value)));
                }

                lock (fileLock)
                {
                    string folder = Path.GetDirectoryName(SourceFileName);
                    if (!string.IsNullOrEmpty(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    new XDocument(root).Save(SourceFileName);
                    IsModified = false;
                }
            });
        }

        /// <summary>
        /// Stores one value under the key (groups and value name separated by backslashes) and
        /// writes the file.
        /// </summary>
        public virtual async Task WriteKey(string key, object value)
        {
            List<string> parts = new List<string>(key.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries));
            Dictionary<string, object> content = await ReadAll();
            Dictionary<string, object> group = content;
            for (int i = 0; i < parts.Count - 1; i++)
            {
                object child;
                if (!group.TryGetValue(parts[i], out child) || !(child is Dictionary<string, object>))
                {
                    child = new Dictionary<string, object>();
                    group[parts[i]] = child;
                }
                group = (Dictionary<string, object>)child;
            }
            group[parts[parts.Count - 1]] = value;
            await WriteAll(content);
        }

        /// <summary>
        /// Adds the element as a group: a dictionary of its child groups and values.
        /// </summary>
        protected void ParseGroup(Dictionary<string, object> dicParent, XElement xndGroup)
        {
            Dictionary<string, object> dicGroup = new Dictionary<string, object>();
            dicParent[xndGroup.Name.LocalName] = dicGroup;

            foreach (XElement xndChild in xndGroup.Elements())
            {
                ParseNode(dicGroup, xndChild);
            }
        }

        /// <summary>
        /// Adds the element's text as a value.
        /// </summary>
        protected void ParseElement(Dictionary<string, object> dicParent, XElement xndElement)
        {
            dicParent[xndElement.Name.LocalName] = xndElement.Value;
        }

        private void ParseNode(Dictionary<string, object> dicParent, XElement xndNode)
        {
            if (xndNode.HasElements)
            {
                ParseGroup(dicParent, xndNode);
            }
            else
            {
                ParseElement(dicParent, xndNode);
            }
        }

        private static XElement BuildElement(string name, object value)
        {
            Dictionary<string, object> group = value as Dictionary<string, object>;
            if (group != null)
            {
                return new XElement(name, group.Select(item => BuildElement(item.Key, item.Value)));
            }
            return new XElement(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
