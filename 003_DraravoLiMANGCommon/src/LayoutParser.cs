/*
 * Turns a text template plus JSON field values into a ParsedLayout, an ordered list of print
 * blocks such as text, line, barcode, image, font, binary and page. renderFormStream resets the
 * text buffers and passes the template to processBlock, which uses extractBlocks to cut it into
 * brace-delimited pieces. Pieces starting with '$' are fields, read by parseField and shaped by
 * formatField; pieces starting with '*' go through parseCommand and then executeCommand; anything
 * else is literal text. Text piles up in textBlock, and pushTextBlock flushes it just before any
 * other block is pushed, so the output keeps template order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Android.Graphics;
using Android.Util;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// LayoutParser
    /// </summary>
    public class LayoutParser
    {
        /// <summary>
        /// Every text block flushed by pushTextBlock, joined in order; renderFormStream publishes
        /// it as RenderedText, so non-text blocks leave no trace in it.
        /// </summary>
        private string viewTextBlock = string.Empty;
        /// <summary>
        /// Text gathered since the last flush; formatField also reads it to find the column where a
        /// wrapped field starts.
        /// </summary>
        private string textBlock = string.Empty;
        /// <summary>
        /// Pattern that escape looks for; every match gets a backslash put in front of it before
        /// the text is used inside a regex.
        /// </summary>
        private string metaChar = "[-[\\]{}()*+?.\\\\^$|,]g";


        /// <summary>
        /// GenerateTestPrint
        /// </summary>
        /// <param name="text"></param>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static ParsedLayout GenerateTestPrint(string text, Bitmap bitmap)
        {
            // Builds a layout directly, with no template parsing: the given text, then the bitmap,
            // then three newlines as a trailing text block.
            ParsedLayout pl = new ParsedLayout();
            pl.PushBlock(new Dictionary<string, object>() { { "type", "text" }, { "data", text } });
            pl.PushBlock(new Dictionary<string, object>() { { "type", "image" }, { "data", bitmap } });
            pl.PushBlock(new Dictionary<string, object>() { { "type", "text" }, { "data", "\n\n\n" } });
            return pl;
        }

        /// <summary>
        /// parseField
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        private Dictionary<string, object> parseField(string block)
        {
            // Both keys start empty, so a block not starting with '$' still yields a usable field
            // whose name is empty and whose value is blank.
            Dictionary<string, object> field = new Dictionary<string, object>();
            field["name"] = string.Empty;
            field["value"] = string.Empty;
            if (block.Length > 0 && block[0] == '$')
            {
                // A field reads "$name:align,width,padchar"; for example "$qty:right,5,0" yields
                // name "qty", padding 1, width "5" and padchar "0". Width and padchar stay strings
                // here and formatField converts them.
                string[] arr = block.Split(':');
                field["name"] = arr[0].Substring(1);
                if (arr.Length > 1)
                {
                    string[] o = arr[1].Split(',');
                    if (0 != o.Length)
                    {
                        // "right" maps to padding 1 and "wrap" to 2; any other word adds no
                        // padding key, which formatField reads as 0, meaning pad on the right
                        // (left aligned).
                        if (o[0] == "right")
                        {
                            field["padding"] = 1;
                        }
                        else if (o[0] == "wrap")
                        {
                            field["padding"] = 2;
                        }
                    }
                    if (o.Length > 1)
                    {
                        field["width"] = o[1];
                    }
                    if (o.Length > 2)
                    {
                        field["padchar"] = o[2];
                    }
                }
            }
            return field;
        }
        /// <summary>
        /// testWhite
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private bool testWhite(string x)
        {
            // True only when the first character of x is a single whitespace character; callers
            // pass one character, and an empty string throws on x[0].
            Regex reg = new Regex("^\\s$");
            return reg.IsMatch(x[0].ToString());
        }
        /// <summary>
        /// wordWrap
        /// </summary>
        /// <param name="str"></param>
        /// <param name="maxWidth"></param>
        /// <returns></returns>
        private string wordWrap(string str, int maxWidth)
        {
            // Each pass looks back from position maxWidth-1 for whitespace and breaks there,
            // dropping that whitespace; with none, it cuts hard at maxWidth. For "ab cd ef" and
            // width 4 the passes give "ab", then "cd", leaving "ef", so the result is
            // "ab\ncd\nef". str must be at least maxWidth long on entry or str[i] goes out of
            // range, which is why formatField calls this only when the value is longer than the
            // width.
            string newLineStr = "\n"; bool done = false; string res = string.Empty;
            do
            {
                bool found = false;
                for (int i = maxWidth - 1; i >= 0; i--)
                {
                    if (testWhite(str[i].ToString()))
                    {
                        res = res + str.Substring(0, i) + newLineStr;
                        str = str.Substring(i + 1);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    res = res + str.Substring(0, maxWidth) + newLineStr;
                    str = str.Substring(maxWidth);
                }
                // A remainder of exactly maxWidth characters is wrapped once more; only a shorter
                // one ends the loop and is appended unbroken.
                if (str.Length < maxWidth)
                    done = true;
            } while (!done);

            return res + str;
        }
        /// <summary>
        /// formatField
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        private string formatField(Dictionary<string, object> field)
        {
            // The value is read through ToString, so it may be any object placed there by
            // processBlock or parseCommand; padchar defaults to one space when missing or empty.
            string padc = string.Empty;
            string str = field["value"].ToString();
            if (field.ContainsKey("padchar"))
            {
                padc = field["padchar"].ToString();
            }
            if (padc == null || padc.Length == 0)
            {
                padc = " ";
            }
            int width = 0;
            if (field.ContainsKey("width"))
            {
                // Convert.ToInt32 throws on a non-numeric width or padding option; a width of 0 or
                // less leaves the value untouched.
                width = Convert.ToInt32(field["width"].ToString());
            }
            int pad = 0;
            if (field.ContainsKey("padding"))
            {
                pad = Convert.ToInt32(field["padding"].ToString());
            }
            if (width > 0)
            {
                if (2 == pad)
                {
                    // Wrapping only happens when the value is too long; a wrap field that fits
                    // gets no padding at all.
                    if (width < str.Length)
                    {
                        // The indent is the column where the field starts: the characters after
                        // the last newline in textBlock (the whole length when there is none,
                        // since idx is -1), plus any currentoffset from parseCommand. With
                        // textBlock "Name: " this is 6-(-1)-1 = 6.
                        int idx = textBlock.LastIndexOf('\n');
                        int iOffset = textBlock.Length - idx - 1;
                        if (field.ContainsKey("currentoffset"))
                        {
                            iOffset += Convert.ToInt32(field["currentoffset"].ToString());
                        }
                        str = wordWrap(str, width);
                        if (iOffset > 0)
                        {
                            // PadRight(iOffset + 1) gives a newline followed by iOffset spaces, so
                            // each continuation line lines up under the field's first character.
                            string strOf = "\n".PadRight(iOffset + 1);
                            str = str.Replace("\n", strOf);
                        }
                    }
                }
                else
                {
                    // A whole padc string is added on each pass, so a padchar longer than one
                    // character can push the result past width. Example: width 5, value "7",
                    // padding 1, padchar "0" gives "00007".
                    while (width > str.Length)
                    {
                        if (0 == pad)
                        {
                            str = str + padc;
                        }
                        else
                        {
                            str = padc + str;
                        }
                    }
                }
            }
            return str;
        }
        /// <summary>
        /// parseCommand
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="fv"></param>
        /// <param name="pl"></param>
        /// <returns></returns>
        private Dictionary<string, object> parseCommand(string cmd, JToken fv, ParsedLayout pl)
        {
            // Returns the command name and its params string, or null when a printifnotempty or
            // printifdefined condition fails, which makes processBlock skip the piece. A piece not
            // starting with '*' comes back with an empty name, which executeCommand ignores.
            Dictionary<string, object> command = new Dictionary<string, object>();
            command["name"] = string.Empty;
            command["params"] = string.Empty;
            if (cmd.Length > 0 && cmd[0] == '*')
            {
                // Only the first colon splits name from params, so params may hold more colons;
                // the name is trimmed, params are not. "*line:0,10,200,10" gives name "line" and
                // params "0,10,200,10".
                int colIdx = cmd.IndexOf(':');
                string strAux = string.Empty;
                string name = string.Empty;

                if (colIdx > -1)
                {
                    name = cmd.Substring(1, colIdx - 1).Trim();
                    strAux = cmd.Substring(colIdx + 1);
                }
                else
                {
                    name = cmd.Substring(1).Trim();
                }
                if (name == "printifnotempty")
                {
                    // Because the pattern has a capture group, Regex.Split keeps the captured
                    // "$name..." text between the literal pieces: "Tel: {$phone}" splits into
                    // "Tel: ", "$phone" and "". Literal pieces do not start with '$', so
                    // parseField gives them an empty name.
                    string[] arrAux = Regex.Split(strAux, "[{$](.*?)[}]");
                    command["name"] = name; // "printifnotempty";
                    if (arrAux == null)
                    {
                        command["params"] = strAux;
                    }
                    else
                    {
                        bool isEmptyValue = true;
                        for (var j = 0; j < arrAux.Length; j++)
                        {
                            Dictionary<string, object> blockToProcessAux = parseField(arrAux[j].Substring(0, arrAux[j].Length));
                            JToken valueToProcess = fv[blockToProcessAux["name"].ToString()];
                            if (null != valueToProcess)
                            {
                                string value = valueToProcess.ToObject<string>();
                                if (value != null && value.Length > 0)
                                {
                                    isEmptyValue = false;
                                }
                                if (value != null)
                                {
                                    blockToProcessAux["value"] = value;
                                    // Position of the placeholder within the params, added to the
                                    // current column so wrapped lines align under the field.
                                    blockToProcessAux["currentoffset"] = strAux.IndexOf(arrAux[j]);
                                    // The placeholder text, options included, is replaced by the
                                    // formatted value and then all braces are dropped: with phone
                                    // "123", "Tel: {$phone}" becomes "Tel: {123}" and then "Tel:
                                    // 123".
                                    strAux = strAux.Replace(arrAux[j], formatField(blockToProcessAux));
                                    strAux = strAux.Replace("{", string.Empty).Replace("}", string.Empty);
                                }
                            }
                        }
                        // The whole text is suppressed unless at least one referenced field had a
                        // non-empty value.
                        if (isEmptyValue)
                        {
                            return null;
                        }
                        command["params"] = strAux;
                    }
                }
                else if (name == "printifdefined")
                {
                    // Placeholders are only tested here, never printed: they are removed from the
                    // params up front, so "{$note}See note" prints "See note" only when note is
                    // defined.
                    Regex regAux = new Regex("[{$](.*?)[}]");
                    string[] arrAux = Regex.Split(strAux, "[{$](.*?)[}]");
                    strAux = regAux.Replace(strAux, string.Empty);
                    command["name"] = name;
                    if (arrAux == null)
                    {
                        command["params"] = strAux;
                    }
                    else
                    {
                        bool isEmptyValue = true;
                        for (var j = 0; j < arrAux.Length; j++)
                        {
                            if (!string.IsNullOrWhiteSpace(arrAux[j]))
                            {
                                string blockNameAux = arrAux[j];
                                // Drops the first character of the piece, the '$', to get the
                                // field name.
                                string blockNameAux2 = blockNameAux.Substring(1, blockNameAux.Length - 1);

                                if (null != fv[blockNameAux2])
                                {
                                    // A field counts as defined when it has child values or its
                                    // text, with any "[]" removed, is not blank, so an empty array
                                    // counts as undefined. The first defined field ends the
                                    // search.
                                    if (fv[blockNameAux2].HasValues ||
                                        (!string.IsNullOrWhiteSpace(fv[blockNameAux2].ToString().Replace("[]", string.Empty))))
                                    {
                                        isEmptyValue = false;
                                        break;
                                    }
                                }
                            }
                        }
                        if (isEmptyValue)
                        {
                            return null;
                        }
                        command["params"] = strAux;
                    }
                }
                else if (name == "repeatblock")
                {
                    // Params read "itemsName,template", split at the first comma so the template
                    // may hold commas of its own. Each element of fv[itemsName] that has values
                    // runs the template through processBlock with that element as the field
                    // source, writing straight into the shared buffers and pl. The returned
                    // command keeps an empty name, so executeCommand does nothing more for it;
                    // with no comma nothing is printed.
                    int idxComa = strAux.IndexOf(",");
                    if (idxComa > -1)
                    {
                        string itemsName = strAux.Substring(0, idxComa);
                        string singleInstruction = strAux.Substring(idxComa + 1);
                        JToken items = fv[itemsName];
                        if (null != items)
                        {
                            foreach (JToken item in items)
                            {
                                if (item.HasValues)
                                {
                                    this.processBlock(singleInstruction, item, pl);
                                }
                            }
                        }
                    }
                }
                else if (name == "binary")
                {
                    command["name"] = name; // "binary";
                    command["params"] = strAux;
                }
                else if (name == "barcode")
                {
                    command["name"] = name; // "barcode";
                    // x is the field name between "{$" and "}" of the first placeholder; the
                    // replace then puts that field's value, or an empty string if missing, in
                    // place of every placeholder. With code "ABC", "128,80,2,1,{$code}" becomes
                    // "128,80,2,1,ABC".
                    Match match = Regex.Match(strAux, "\\{\\$(.*?)\\}");
                    if (match.Success)
                    {
                        string x = strAux.Substring(match.Index + 2, match.Length - 3);
                        strAux = Regex.Replace(strAux, "\\{\\$(.*?)\\}", (fv[x] == null ? string.Empty : fv[x].ToString()));
                    }
                    command["params"] = strAux;
                }
                else if (name == "font")
                {
                    command["name"] = name; // "font";
                    command["params"] = strAux;
                }
                else if (name == "page")
                {
                    command["name"] = name;
                    command["params"] = strAux;
                }
                else
                {
                    command["name"] = name;
                    if (strAux.Length > 0)
                    {
                        // The split output alternates literal pieces (even indexes) and captured
                        // "$name" text (odd indexes), so only odd entries are looked up. Only
                        // "$name" is replaced and the braces stay, so "{$logo}" becomes the value
                        // wrapped in braces, which is why executeCommand trims braces from image
                        // data.
                        string[] arrAux = Regex.Split(strAux, "[{$](.*?)[}]");
                        if (arrAux != null)
                        {
                            for (var j = 0; j < arrAux.Length; j++)
                            {
                                if (j % 2 == 1 && !string.IsNullOrWhiteSpace(arrAux[j]))
                                {
                                    string blockNameAux = arrAux[j];
                                    // Drops the leading '$'. Unknown fields become empty; the
                                    // literal pieces between placeholders stay as they are.
                                    string blockNameAux2 = blockNameAux.Substring(1, blockNameAux.Length - 1);

                                    if (null != fv[blockNameAux2])
                                    {
                                        strAux = strAux.Replace(arrAux[j].ToString(), fv[blockNameAux2].ToString());
                                    }
                                    else
                                    {
                                        strAux = strAux.Replace(arrAux[j].ToString(), string.Empty);
                                    }
                                }
                            }
                        }
                        command["params"] = strAux;
                    }
                }
            }
            return command;
        }
        /// <summary>
        /// executeCommand
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="pl"></param>
        private void executeCommand(Dictionary<string, object> cmd, ParsedLayout pl)
        {
            // Each recognised name becomes one block pushed onto pl; names not listed here add
            // nothing. Every branch that pushes a block calls pushTextBlock first, so text
            // gathered so far stays ahead of it in the layout.
            string cmdName = cmd["name"].ToString();

            if (cmdName == "line")
            {
                // Defaults used for any value not given: a line from (10,0) to (100,0), width 2,
                // rectangle "0". All values are kept as strings.
                Dictionary<string, object> lineData = new Dictionary<string, object>();
                lineData["type"] = "line";
                lineData["x1"] = "10";
                lineData["y1"] = "0";
                lineData["x2"] = "100";
                lineData["y2"] = "0";
                lineData["width"] = "2";
                lineData["rectangle"] = "0";

                // Params override the defaults by position: "0,5,384,5" replaces x1, y1, x2 and y2
                // and keeps width and rectangle.
                string[] structParameters = cmd["params"].ToString().Split(',');

                if (structParameters.Length >= 1)
                {
                    lineData["x1"] = structParameters[0];
                }
                if (structParameters.Length >= 2)
                {
                    lineData["y1"] = structParameters[1];
                }
                if (structParameters.Length >= 3)
                {
                    lineData["x2"] = structParameters[2];
                }
                if (structParameters.Length >= 4)
                {
                    lineData["y2"] = structParameters[3];
                }
                if (structParameters.Length >= 5)
                {
                    lineData["width"] = structParameters[4];
                }
                if (structParameters.Length >= 6)
                {
                    lineData["rectangle"] = structParameters[5];
                }

                this.pushTextBlock(pl);
                pl.PushBlock(lineData);
            }
            else if (cmdName == "barcode")
            {
                Dictionary<string, object> barcodeData = new Dictionary<string, object>();
                barcodeData["type"] = "barcode";
                barcodeData["data"] = "UNDEFINED";

                // Positional params are barcodetype, barcodeheight, barcodehsize,
                // barcodeprintchars and data; an empty entry leaves its key out, and data stays
                // "UNDEFINED" when no fifth entry is given.
                string[] structParameters = cmd["params"].ToString().Split(',');
                if (structParameters.Length >= 1 && structParameters[0].Length > 0)
                    barcodeData["barcodetype"] = structParameters[0];

                if (structParameters.Length >= 2 && structParameters[1].Length > 0)
                    barcodeData["barcodeheight"] = structParameters[1];

                if (structParameters.Length >= 3 && structParameters[2].Length > 0)
                    barcodeData["barcodehsize"] = structParameters[2];

                if (structParameters.Length >= 4 && structParameters[3].Length > 0)
                    barcodeData["barcodeprintchars"] = structParameters[3];

                if (structParameters.Length >= 5 && structParameters[4].Length > 0)
                    barcodeData["data"] = structParameters[4].Trim('{', '}');

                this.pushTextBlock(pl);
                pl.PushBlock(barcodeData);
            }
            else if (cmdName == "repeatblock")
            {
                this.processBlock(cmd["params"].ToString(), null, pl);
            }
            else if (cmdName == "image")
            {
                // Braces left by parseCommand's default branch are trimmed and the rest is read as
                // base64; Convert.FromBase64String throws FormatException on text that is not
                // base64. A blank value pushes nothing.
                var sData = cmd["params"].ToString().Trim('{', '}');
                if (!string.IsNullOrWhiteSpace(sData))
                {
                    var bytes = Convert.FromBase64String(sData);
                    var img = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                    Dictionary<string, object> imageData = new Dictionary<string, object>();
                    imageData["type"] = "image";
                    imageData["data"] = img;
                    this.pushTextBlock(pl);
                    pl.PushBlock(imageData);
                }
            }
            else if (cmdName == "printifnotempty" || cmdName == "printifdefined")
            {
                // Conditional text is added to textBlock rather than pushed as its own block, so
                // it merges with the text around it.
                this.textBlock += cmd["params"].ToString();
            }
            else if (cmdName.Equals("font"))
            {
                Dictionary<string, object> fontData = new Dictionary<string, object>();
                fontData["type"] = "font";
                // The params string is passed on unchanged as the block data.
                fontData["data"] = cmd["params"].ToString();
                this.pushTextBlock(pl);
                pl.PushBlock(fontData);
            }
            else if (cmdName.Equals("binary"))
            {
                Dictionary<string, object> binaryData = new Dictionary<string, object>();
                binaryData["type"] = "binary";
                // Android's Base64.Decode turns the params into a byte array, which is stored as
                // the block data.
                binaryData["data"] = Base64.Decode(cmd["params"].ToString(), Base64Flags.Default);
                this.pushTextBlock(pl);
                pl.PushBlock(binaryData);
            }
            else if (cmdName.Equals("page"))
            {
                Dictionary<string, object> pageData = new Dictionary<string, object>();
                pageData["type"] = "page";
                pageData["data"] = cmd["params"].ToString();
                this.pushTextBlock(pl);
                pl.PushBlock(pageData);
            }
        }
        /// <summary>
        /// extractBlocks
        /// </summary>
        /// <param name="str"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        private List<string> extractBlocks(string str, string format)
        {
            // Split begin ... end
            string regAux = @"^([\S\s]+?)\.\.\.([\S\s]+)";
            // The template is scanned unescaped; the same text is what gets sliced into
            // blocks.
            string[] arrFormat = Regex.Split(format, regAux);
            string start = arrFormat[1];
            string end = arrFormat[2];

            // A format length of 5, as in "{...}", means single-character delimiters, matched with
            // one character class; longer delimiters are matched as either escaped string.
            Regex reg = new Regex((format.Length == 5) ? "[" + this.escape(start + end) + "]" : this.escape(start) + "|" + this.escape(end));

            List<string> blocks = new List<string>();
            // level counts open brackets; left is where the current outer block's content starts;
            // offset is where the next literal text starts.
            int level = 0;
            int left = 0;
            int offset = 0;
            for (Match m = reg.Match(str); m.Success; m = m.NextMatch())
            {
                if (m.Groups[0].Value == start)
                {
                    if (level == 0)
                    {
                        // At nesting level 0 an opening bracket ends the literal text before it,
                        // which becomes its own block.
                        if (m.Index > offset)
                        {
                            blocks.Add(str.Substring(offset, m.Index - offset));
                            offset = m.Length;
                        }

                        left = m.Index + 1;
                    }
                    level = level + 1;
                }
                else if (level != 0)
                {
                    // A closing bracket at level 0 matches nothing and stays in the literal text;
                    // nested brackets stay inside the outer block, which is how a repeatblock
                    // template keeps its fields.
                    level = level - 1;
                    if (level == 0)
                    {
                        // For "A{$x}B" this emits "A", then "$x", and the tail adds "B"; "{}"
                        // yields an empty string.
                        blocks.Add(str.Substring(left, m.Index - left));
                        offset = m.Index + 1;
                    }
                }
            }

            if (offset < str.Length) { blocks.Add(str.Substring(offset)); }

            return blocks;
        }
        /// <summary>
        /// escape
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string escape(string str)
        {
            // "$&" in the replacement stands for the whole match, so each match is kept and gets a
            // backslash before it.
            return Regex.Replace(str, metaChar, "\\$&");
        }
        /// <summary>
        /// pushTextBlock
        /// </summary>
        /// <param name="pl"></param>
        private void pushTextBlock(ParsedLayout pl)
        {
            // Does nothing while textBlock is empty, so the layout never gets empty text blocks.
            if (textBlock.Length > 0)
            {
                Dictionary<string, object> textData = new Dictionary<string, object>();
                textData["type"] = "text";
                textData["data"] = textBlock;

                pl.PushBlock(textData);
                this.viewTextBlock = this.viewTextBlock + textBlock;
                textBlock = string.Empty;
            }
        }
        /// <summary>
        /// processBlock
        /// </summary>
        /// <param name="blockToProcess"></param>
        /// <param name="s"></param>
        /// <param name="pl"></param>
        private void processBlock(string blockToProcess, JToken s, ParsedLayout pl)
        {
            // Pieces come back in template order and the first character picks the path; an empty
            // piece, as from "{}", makes block[0] throw.
            List<string> blocks = this.extractBlocks(blockToProcess, "{...}");
            foreach (string block in blocks)
            {
                if (block[0] == '$')
                {
                    Dictionary<string, object> fieldforjson = this.parseField(block);
                    JToken values = s[fieldforjson["name"].ToString()];
                    if (null != values)
                    {
                        // A field with child values, such as an array, becomes their strings
                        // joined with no separator: ["a","b"] gives "ab".
                        if (values.HasValues)
                        {
                            IJEnumerable<JToken> valueCollection = values.Values();
                            string row = string.Empty;
                            foreach (JToken value in valueCollection)
                            {
                                row = row + value.ToObject<string>();
                            }
                            fieldforjson["value"] = row;
                        }
                        else
                        {
                            if (null != values.Value<string>())
                            {
                                fieldforjson["value"] = values.ToObject<string>();
                            }
                        }
                    }
                    // A missing field still goes through formatField with an empty value, so with
                    // a width it still prints that many pad characters.
                    textBlock = textBlock + formatField(fieldforjson);
                }
                else if (block[0] == '*')
                {
                    // s is the current field source: the root values, or one item inside a
                    // repeatblock.
                    Dictionary<string, object> commandobj = this.parseCommand(block, s, pl);
                    if (null != commandobj)
                    {
                        this.executeCommand(commandobj, pl);
                    }
                }
                else
                {
                    textBlock = textBlock + block;
                }
            }
        }

        /// <summary>
        /// renderFormStream
        /// </summary>
        /// <param name="templateContent"></param>
        /// <param name="fieldValues"></param>
        /// <returns></returns>
        public ParsedLayout renderFormStream(string templateContent, JToken fieldValues)
        {
            ParsedLayout pl = new ParsedLayout();
            textBlock = string.Empty;
            this.viewTextBlock = string.Empty;

            this.processBlock(templateContent, fieldValues, pl);
            // The closing newline makes textBlock non-empty, so every render ends with a flushed
            // text block ending in "\n".
            textBlock = textBlock + "\n";
            this.pushTextBlock(pl);

            // RenderedText is only the text blocks joined; lines, images and other blocks add
            // nothing to it.
            pl.RenderedText = this.viewTextBlock;
            return pl;
        }
    }
}
