/*
 * Stores transaction sequence numbers in an XML file, LiMANG_TSN.xml, in the /LiMA-NG directory,
 * and exposes them as a writable config provider that reads and writes only whole content. ReadAll
 * returns a dictionary whose single "SequenceNumbers" entry holds the root element's children as
 * name-to-text pairs. A missing or unreadable file is logged and yields an empty inner dictionary.
 * WriteAll turns a nested dictionary into XML elements via BuildTree and overwrites the file,
 * logging failures instead of throwing.
 */
using Draravo.LiMA_NG.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    public class TransactionSequenceNumberProvider : IConfigProvider
    {
        public bool IsReadOnly
        {
            get
            {
                return false;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public int Priority
        {
            get
            {
                return 1;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public bool IsModified { get; set; }

        public Task<Dictionary<string, object>> ReadAll()
        {
            return Task.Run(() =>
            {
                var ret_seqnumbers = new Dictionary<string, object>();
                var ret = new Dictionary<string, object>() { { "SequenceNumbers", ret_seqnumbers } };

                var file_path = Common.LNGFileManager.Instance.GetDirectoryPath("/LiMA-NG").AbsolutePath + "/LiMANG_TSN.xml";
                XElement xml = null;
                var error = false;

                try // load XML file with sequence number information
                {
                    xml = XElement.Load(file_path);
                }
                catch (FileNotFoundException)
                {
                    NGLog.Logger().Warning("No transaction sequence number storage file found! The sequence number will start with 1");
                    error = true;
                }
                catch (Exception ex)
                {
                    NGLog.Logger().Error(ex, "Exception while trying to read TSN configuration! The sequence number will start with 1");
                    error = true;
                }

                // Values come back as strings even if they were written as numbers, and an element
                // with children yields its concatenated descendant text. Two children with the
                // same name make Add throw, which faults the returned task.
                if (!error) // if no error, read all the elements into the dictionary
                {
                    foreach (var el in xml.Elements())
                    {
                        ret_seqnumbers.Add(el.Name.LocalName, el.Value);
                    }
                }

                return ret;
            });
        }

        public Task<object> ReadKey(string key)
        {
            throw new NotSupportedException();
        }

        public async Task WriteAll(Dictionary<string, object> content)
        {
            // Null or empty content leaves the existing file untouched.
            if (content == null || content.Count == 0) return;

            string content_string;

            try
            {
                // The top-level dictionary must have exactly one key, since XDocument accepts only
                // one root element. For example, {SequenceNumbers: {A: 5}} gives
                // <SequenceNumbers><A>5</A></SequenceNumbers>. Two top-level keys, or a key that
                // is not a valid XML name, throw here and nothing is saved.
                var tree = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), BuildTree(content));
                content_string = tree.ToString();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception while creating configuration XML context! The TSN is not saved!");
                return;
            }

            try
            {
                var appdata_path = Common.LNGFileManager.Instance.GetDirectoryPath("/LiMA-NG").AbsolutePath + "/LiMANG_TSN.xml";
                // File.CreateText replaces any existing file content.
                using (StreamWriter outputFile = File.CreateText(appdata_path))
                {
                    lock (outputFile) // lock object
                    {
                        outputFile.Write(content_string);
                    }
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception while saving configuration XML context to file! The TSN is not saved!");
            }
        }

        public Task WriteKey(string key, object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Nested Dictionary&lt;string, object&gt; values become nested elements recursively. Any
        /// other value becomes the element's text content, and an empty nested dictionary gives an
        /// empty element.
        /// </summary>
        private object[] BuildTree(Dictionary<string, object> content)
        {
            var elements = new List<object>(content.Count);

            foreach (var element in content)
            {
                if (element.Value is Dictionary<string, object>)
                {
                    elements.Add(new XElement(element.Key, BuildTree(element.Value as Dictionary<string, object>)));
                }
                else
                {
                    elements.Add(new XElement(element.Key, element.Value));
                }
            }

            return elements.ToArray();
        }
    }
}
