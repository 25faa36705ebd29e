/*
 * Ordered list of layout blocks, each a dictionary keyed by "type" with its payload usually under
 * "data". PushBlock appends and enumeration returns blocks in push order; RenderedText carries the
 * plain text alongside.
 */
using System.Collections.Generic;
using System.Collections;

namespace Draravo.LiMA_NG.Common
{   
    /// <summary>
    /// ParsedLayout
    /// </summary>
    public class ParsedLayout: IEnumerable<Dictionary<string, object>>
    {
        /// <summary>
        /// Blocks are never removed; both enumerators walk this list, so pushing while enumerating
        /// throws InvalidOperationException.
        /// </summary>
        private List<Dictionary<string, object>> blocks = new List<Dictionary<string, object>>();
        private string renderedText = string.Empty;
        /// <summary>
        /// RenderedText
        /// </summary>
        public string RenderedText
        {
            set { renderedText = value; }
            get { return renderedText; }
        }
        /// <summary>
        /// GetEnumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Dictionary<string, object>> GetEnumerator()
        {
            return blocks.GetEnumerator();
        }
        /// <summary>
        /// PushBlock
        /// </summary>
        /// <param name="block"></param>
        public void PushBlock(Dictionary<string, object> block)
        {
            blocks.Add(block);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return blocks.GetEnumerator();
        }
    }
}
