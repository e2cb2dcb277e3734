/*
 * Turns JSON text into a tree of JSONData and writes that tree back as indented text. JSONLexer
 * scans the string once and reports each token to a callback as a type, an offset and a length, so
 * no text is copied while lexing. JSON.Parse gathers those events and gives up on any error event.
 * It then parses the token list by recursive descent, with ParseValue, ParseObject and ParseArray
 * sharing one index passed by reference. JSONObject keeps keys and values in two aligned lists in
 * insertion order. While writing, both containers share one StringifyOptions, so each nested level
 * is indented further, and StringifyObject reflects an object's public fields into a JSONObject.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Reflection;

namespace Welnevio
{
    /// <summary>
    /// Lex and its helpers share state through source and the callback, which each Lex call
    /// replaces. Every helper returns the offset of its token's last character, or -1 after it has
    /// reported its own error event.
    /// </summary>
    public class JSONLexer
    {
        /// <summary>
        /// Error events and the closing DONE event pass -1 as the length. Token events give the
        /// exact span, and for strings the span includes the quotes.
        /// </summary>
        public delegate void OnParse(JSONLexerEventType type, int offset, int length);
        private string source;
        private OnParse onParseCallback;

        /// <summary>
        /// Relies on the enum's declaration order: every value declared from
        /// ERROR_INFINITY_PREVENTION through ERROR_UNEXPECTED_ARRAY_SEPERATOR counts as an error,
        /// so new error kinds must be declared inside that range.
        /// </summary>
        public static bool IsErrorType(JSONLexerEventType type)
        {
            return type == JSONLexerEventType.DONE_ERROR
              || (type >= JSONLexerEventType.ERROR_INFINITY_PREVENTION && type <= JSONLexerEventType.ERROR_UNEXPECTED_ARRAY_SEPERATOR);
        }

        /// <summary>
        /// The result of LexJSON is reported last, after all token and error events. With a null
        /// callback the pass still runs but reports nothing.
        /// </summary>
        public void Lex(string source, OnParse onParseCallback = null)
        {
            this.source = source;
            this.onParseCallback = onParseCallback;
            Call(LexJSON(), 0, -1);
        }

        private void Call(JSONLexerEventType type, int offset, int length = -1)
        {
            if (onParseCallback != null)
            {
                onParseCallback(type, offset, length);
            }
        }

        /// <summary>
        /// Each branch leaves offset on the last character of its token, and the shared increment
        /// below steps past it. A character that matches no branch, such as a stray letter, is
        /// passed over without any event.
        /// </summary>
        private JSONLexerEventType LexJSON()
        {
            var offset = 0;
            offset = SkipWhiteSpace(offset);
            while (offset < source.Length)
            {
                var yOffset = offset;
                char c = source[offset];
                if (c == '{')
                {
                    Call(JSONLexerEventType.OBJECT_START, offset, 1);
                }
                else if (c == '}')
                {
                    Call(JSONLexerEventType.OBJECT_END, offset, 1);
                }
                else if (c == '[')
                {
                    Call(JSONLexerEventType.ARRAY_START, offset, 1);
                }
                else if (c == ']')
                {
                    Call(JSONLexerEventType.ARRAY_END, offset, 1);
                }
                else if (c == ',')
                {
                    Call(JSONLexerEventType.ARRAY_SEPERATOR, offset, 1);
                }
                else if (c == ':')
                {
                    Call(JSONLexerEventType.IDENTIFIER_SEPERATOR, offset, 1);
                }
                else if (c == '"')
                {
                    offset = LexString(offset);
                }
                else if (c == 't')
                {
                    offset = LexTrue(offset);
                }
                else if (c == 'f')
                {
                    offset = LexFalse(offset);
                }
                else if (c == 'n')
                {
                    offset = LexNull(offset);
                }
                else if (char.IsDigit(c) || c == '-')
                {
                    offset = LexNumber(offset);
                }

                // -1 means a helper has already reported the specific error; only the overall
                // DONE_ERROR is left for Lex to report.
                if (offset == -1)
                {
                    return JSONLexerEventType.DONE_ERROR;
                }
                offset++;
                offset = SkipWhiteSpace(offset);
                // This guard stops a pass that did not move past its starting offset, ending
                // lexing with ERROR_INFINITY_PREVENTION instead of looping.
                if (yOffset >= offset)
                {
                    Call(JSONLexerEventType.ERROR_INFINITY_PREVENTION, yOffset, -1);
                    return JSONLexerEventType.DONE_ERROR;
                }
            }
            return JSONLexerEventType.DONE_SUCCESS;
        }

        /// <summary>
        /// Returns source.Length when only whitespace remains, which ends the loop in LexJSON.
        /// </summary>
        private int SkipWhiteSpace(int offset)
        {
            while (offset < source.Length && char.IsWhiteSpace(source[offset]))
            {
                offset++;
            }
            return offset;
        }

        /// <summary>
        /// A lookahead only: it does not move the lexer. It tells LexString whether a colon follows
        /// the closing quote.
        /// </summary>
        private bool IsIdentifier(int offset)
        {
            offset = SkipWhiteSpace(offset);
            return (offset < source.Length && source[offset] == ':');
        }

        /// <summary>
        /// Escapes are only skipped here, not decoded, and the event span keeps both quotes for
        /// JSONStringConverter.Read. For "ab" at 0, the closing quote is at 3, the length is 4 and
        /// 3 is returned.
        /// </summary>
        private int LexString(int offset)
        {
            var start = offset;
            offset++;
            // Strings of 10000 or more characters end lexing with an error event.
            var prevent = 10000;
            var counter = 0;


            for (; offset < source.Length; offset++)
            {
                counter++;

                if (counter == prevent)
                {
                    Call(JSONLexerEventType.ERROR_INFINITY_PREVENTION, start);
                    return -1;
                }

                // A backslash escapes the next character, so an escaped backslash before a quote
                // leaves that quote closing the string.
                if (source[offset] == '\\')
                {
                    // Steps onto the escaped character, which the loop's own increment then
                    // passes, so an escaped quote cannot close the string. A backslash as the last
                    // character leads to ERROR_UNCLOSED_STRING.
                    offset++;
                }
                else if (source[offset] == '"')
                {
                    var length = offset - start + 1;
                    // A string followed, after any whitespace, by a colon becomes IDENTIFIER,
                    // which ParseObject requires as a key; any other string is STRING.
                    var type = IsIdentifier(offset + 1) ? JSONLexerEventType.IDENTIFIER : JSONLexerEventType.STRING;
                    Call(type, start, length);
                    return start + length - 1;
                }
            }
            Call(JSONLexerEventType.ERROR_UNCLOSED_STRING, start);
            return -1;
        }

        /// <summary>
        /// Entered on 't'. For "true" at 5, the event spans 5 to 8 and 8, the final 'e', is
        /// returned. Any other letters after the 't' report ERROR_EXPECTED_TRUE.
        /// </summary>
        private int LexTrue(int offset)
        {
            if (MatchNextThree(offset, 'r', 'u', 'e'))
            {
                Call(JSONLexerEventType.TRUE, offset, 4);
                return offset + 3;
            }
            Call(JSONLexerEventType.ERROR_EXPECTED_TRUE, offset);
            return -1;
        }

        /// <summary>
        /// The same pattern with four more letters: the event length is 5 and offset + 4 is
        /// returned.
        /// </summary>
        private int LexFalse(int offset)
        {
            if (MatchNextFour(offset, 'a', 'l', 's', 'e'))
            {
                Call(JSONLexerEventType.FALSE, offset, 5);
                return offset + 4;
            }
            Call(JSONLexerEventType.ERROR_EXPECTED_FALSE, offset);
            return -1;
        }

        /// <summary>
        /// A matched null later becomes a JSONValue built from a null string in JSON.ParseValue.
        /// </summary>
        private int LexNull(int offset)
        {
            if (MatchNextThree(offset, 'u', 'l', 'l'))
            {
                Call(JSONLexerEventType.NULL, offset, 4);
                return offset + 3;
            }
            Call(JSONLexerEventType.ERROR_EXPECTED_NULL, offset);
            return -1;
        }

        /// <summary>
        /// Digits, one leading minus, one dot and one exponent are accepted; for "-1.5" at 0 the length is 4 and
        /// 3 is returned.
        /// </summary>
        private int LexNumber(int offset)
        {
            bool seenDot = false;
            bool seenE = false;
            bool seenLeadingMinus = false;
            bool expectDigit = true;
            var start = offset;
            // Numbers of 100 or more characters end lexing with an error event.
            var prevent = 100;
            var counter = 0;
            // Each pass looks at one character. expectDigit is cleared first and set again only
            // when that character is accepted.
            while (expectDigit && offset < source.Length)
            {
                counter++;
                if (counter == prevent)
                {
                    Call(JSONLexerEventType.ERROR_INFINITY_PREVENTION, start);
                    return -1;
                }

                char n = source[offset];
                expectDigit = false;

                if (char.IsDigit(n))
                {
                    expectDigit = true;
                }
                else if (n == '-' && !seenLeadingMinus)
                {
                    seenLeadingMinus = true;
                    expectDigit = true;
                }
                else if (n == '.' && !seenDot)
                {
                    seenDot = true;
                    expectDigit = true;
                }
                else if ((n == 'e' || n == 'E'))
                {
                    if (!seenE)
                    {
                        // The exponent's sign is optional: 1e5, 1E5, 1e+5 and 1e-5. A sign is stepped
                        // over here, the e below.
                        if (offset + 1 < source.Length)
                        {
                            char m = source[offset + 1];
                            // seenE is set only when a sign or a digit follows. In "2e," the
                            // number therefore ends before the 'e', which LexJSON then passes over
                            // without an event.
                            seenE = m == '+' || m == '-' || char.IsDigit(m);
                            expectDigit = seenE;
                        }
                        // When the 'e' is the last character, expectDigit is still false here, so
                        // the short-circuit keeps source[offset + 1] from being read past the end.
                        if (expectDigit && !char.IsDigit(source[offset + 1]))
                        {
                            offset++;
                        }
                    }
                }
                // Only an accepted character advances offset. The loop stops on the first
                // character outside the number and leaves it for LexJSON.
                if (expectDigit)
                {
                    offset++;
                }
            }
            // For "12," at 0 the loop stops on the comma at 2. The length is 2, and 1 is returned
            // so that LexJSON's increment lands on the comma.
            var length = offset - start;
            Call(JSONLexerEventType.NUMBER, start, length);
            return start + length - 1;
        }

        /// <summary>
        /// Checks the three characters after offset. It returns false when the last of them would
        /// lie past the end, so a literal such as "tr" at the end of the text fails instead of
        /// reading out of range.
        /// </summary>
        private bool MatchNextThree(int offset, char next, char second, char third)
        {
            if ((offset + 3) >= source.Length)
            {
                return false;
            }
            if (source[offset + 1] != next)
            {
                return false;
            }
            if (source[offset + 2] != second)
            {
                return false;
            }
            if (source[offset + 3] != third)
            {
                return false;
            }
            return true;
        }

        private bool MatchNextFour(int offset, char next, char second, char third, char fourth)
        {
            if ((offset + 4) >= source.Length)
            {
                return false;
            }
            if (source[offset + 1] != next)
            {
                return false;
            }
            if (source[offset + 2] != second)
            {
                return false;
            }
            if (source[offset + 3] != third)
            {
                return false;
            }
            if (source[offset + 4] != fourth)
            {
                return false;
            }
            return true;
        }
    }

    public class JSONObject : JSONData
    {
        public override JSONDataType dataType => JSONDataType.OBJECT;

        /// <summary>
        /// Parallel lists: _keys[i] names _values[i]. Set and Delete change both at the same index,
        /// which keeps them aligned and keeps insertion order, the order Stringify writes. Lookups
        /// are linear IndexOf scans.
        /// </summary>
        private List<string> _keys = new List<string>();
        private List<JSONData> _values = new List<JSONData>();

        /// <summary>
        /// These return the live lists, not copies. A caller that adds or removes through one list
        /// must do the same through the other to keep keys and values paired.
        /// </summary>
        public List<string> keys => _keys;
        public List<JSONData> values => _values;

        public int size => _keys.Count;

        /// <summary>
        /// Returns null for a missing key. A key holding a parsed JSON null still returns its
        /// JSONValue.
        /// </summary>
        public JSONData Get(string key)
        {
            var index = _keys.IndexOf(key);
            if (index != -1)
            {
                return _values[index];
            }
            return null;
        }

        public bool HasKey(string key)
        {
            return keys.IndexOf(key) != -1;
        }

        /// <summary>
        /// GetString, GetNumber, GetInt, GetFloat and GetBoolean read a member of Get's result. A
        /// missing key therefore throws NullReferenceException rather than giving a default; check
        /// HasKey first or use GetNumberOr.
        /// </summary>
        public string GetString(string key)
        {
            return Get(key).stringValue;
        }

        public double GetNumber(string key)
        {
            return Get(key).numberValue;
        }

        public int GetInt(string key)
        {
            return Get(key).intValue;
        }

        public float GetFloat(string key)
        {
            return Get(key).floatValue;
        }

        public bool GetBoolean(string key)
        {
            return Get(key).booleanValue;
        }

        /// <summary>
        /// Array steps parse the segment as an index; a non-number or an index outside the array
        /// gives null.
        /// </summary>
        public T ByPath<T>(params string[] path) where T : JSONData
        {
            // Example: on {"items":[{"name":"a"}]}, the path "items", "0", "name" goes through an
            // object, an array and an object and ends on the "a" value. An empty path yields this
            // object cast to T, and a result of a type other than T gives null through the as
            // cast.
            JSONData r = this;
            for (var i = 0; i < path.Length; i++)
            {
                // Every segment steps into a container; only the last may reach a plain value.
                if (r.dataType != JSONDataType.OBJECT && r.dataType != JSONDataType.ARRAY)
                {
                    return null;
                }
                if (r.dataType == JSONDataType.OBJECT)
                {
                    JSONObject jsonObject = (JSONObject)r;
                    r = jsonObject.Get(path[i]);
                }
                else if (r.dataType == JSONDataType.ARRAY)
                {
                    JSONArray jsonArray = (JSONArray)r;
                    int index = RegexUtility.ParseInt(path[i], -1);
                    r = index >= 0 && index < jsonArray.size ? jsonArray.Get(index) : null;
                }
                if (r == null)
                {
                    return null;
                }
            }
            return r as T;
        }

        /// <summary>
        /// Gives null only for a missing key; what a present value of another type turns into is
        /// left to AsObject.
        /// </summary>
        public JSONObject GetObject(string key)
        {
            var result = Get(key);
            if (result == null)
            {
                return null;
            }
            return result.AsObject();
        }

        public JSONArray GetArray(string key)
        {
            var result = Get(key);
            if (result == null)
            {
                return null;
            }
            return result.AsArray();
        }

        /// <summary>
        /// Reads back the name written by SetEnum. Enum.Parse matches case-sensitively and throws
        /// ArgumentException for a name T does not define, and a missing key throws even before
        /// that.
        /// </summary>
        public T GetEnum<T>(string key)
        {
            return (T)Enum.Parse(typeof(T), GetString(key));
        }

        /// <summary>
        /// Falls back both for a missing key and for a value that is not a number. With {"n":"5"},
        /// GetNumberOr("n", 0) gives 0, not 5.
        /// </summary>
        public double GetNumberOr(string key, double defaultFallback)
        {
            var index = _keys.IndexOf(key);
            if (index != -1)
            {
                var value = _values[index];
                if (!value.isNumber)
                {
                    return defaultFallback;
                }
                return value.numberValue;
            }
            return defaultFallback;
        }

        public bool Contains(string key)
        {
            return _keys.Contains(key);
        }

        /// <summary>
        /// A missing key is ignored. Otherwise both lists drop the same index, shifting later
        /// entries down together.
        /// </summary>
        public void Delete(string key)
        {
            var index = _keys.IndexOf(key);
            if (index != -1)
            {
                _keys.RemoveAt(index);
                _values.RemoveAt(index);
            }
        }

        /// <summary>
        /// Replacing a value keeps the key at its original position; only a new key is appended.
        /// JSON.ParseObject goes through here, so a key repeated in the text keeps its first
        /// position and takes the last value.
        /// </summary>
        public void Set(string key, JSONData value)
        {
            var index = _keys.IndexOf(key);
            if (index == -1)
            {
                _keys.Add(key);
                _values.Add(value);
            }
            else
            {
                _values[index] = value;
            }
        }

        public void Set(string key, double value)
        {
            Set(key, new JSONValue(value));
        }

        public void Set(string key, string value)
        {
            Set(key, new JSONValue(value));
        }

        public void Set(string key, bool value)
        {
            Set(key, new JSONValue(value));
        }

        /// <summary>
        /// Stores the member name, so GetEnum can read it back. For a value T does not define,
        /// Enum.GetName returns null, which is stored as a null string.
        /// </summary>
        public void SetEnum<T>(string key, object value)
        {
            var name = Enum.GetName(typeof(T), value);
            Set(key, name);
        }

        /// <summary>
        /// options is shared with nested values. The indent is raised before the members so they
        /// sit one level deeper, and lowered before the closing brace so the brace lines up with
        /// the parent. Every return path lowers it again, which keeps the depth right for siblings.
        /// An empty object is written inline as {}.
        /// </summary>
        public override string Stringify(StringifyOptions options)
        {
            options.increaseIndent();
            StringBuilder sb = new StringBuilder();
            if (values.Count == 0)
            {
                sb.Append("{}");
                options.decreaseIndent();
                return sb.ToString();
            }
            sb.Append("{\n");
            if (values.Count > 0)
            {
                sb.Append(options.indent);
                JSONStringConverter.Write(sb, keys[0]);
                sb.Append(": ");
                sb.Append(values[0].Stringify(options));
            }

            for (int i = 1; i < values.Count; i++)
            {
                sb.Append(",\n");
                sb.Append(options.indent);
                JSONStringConverter.Write(sb, keys[i]);
                sb.Append(": ");
                sb.Append(values[i].Stringify(options));
            }
            options.decreaseIndent();
            sb.Append("\n");
            sb.Append(options.indent);
            sb.Append("}");
            return sb.ToString();
        }
    }

    public class JSONArray : JSONData
    {
        public override JSONDataType dataType => JSONDataType.ARRAY;

        private List<JSONData> _values = new List<JSONData>();

        public List<JSONData> values => _values;

        public int size => _values.Count;

        /// <summary>
        /// No bounds check here: an index outside 0 to size - 1 throws ArgumentOutOfRangeException
        /// from the list.
        /// </summary>
        public JSONData Get(int index)
        {
            return _values[index];
        }

        public void Delete(int index)
        {
            _values.RemoveAt(index);
        }

        /// <summary>
        /// Each element's numberValue is narrowed to float, so any precision beyond float is lost.
        /// </summary>
        public List<float> AsFloatList()
        {
            List<float> r = new List<float>();

            values.ForEach( v => r.Add((float)v.numberValue));

            return r;
        }

        public void Push(JSONData value)
        {
            _values.Add(value);
        }

        public void Push(string value)
        {
            Push((JSONData)new JSONValue(value));
        }

        public void Push(double value)
        {
            Push((JSONData)new JSONValue(value));
        }

        public void Push(bool value)
        {
            Push((JSONData)new JSONValue(value));
        }

        /// <summary>
        /// Pads with null-string values, the same form Parse gives a JSON null, up to index and
        /// then overwrites that slot. On an array of size 1, Set(3, x) pushes at 1, 2 and 3 and
        /// then replaces 3, leaving size 4. A negative index skips the loop and throws from the
        /// list.
        /// </summary>
        public void Set(int index, JSONData data)
        {
            while (index >= _values.Count)
            {
                Push(new JSONValue((string)null));
            }

            _values[index] = data;
        }

        public void Set(int index, string value)
        {
            Set(index, new JSONValue(value));
        }

        public void Set(int index, bool value)
        {
            Set(index, new JSONValue(value));
        }

        public void Set(int index, double value)
        {
            Set(index, new JSONValue(value));
        }

        /// <summary>
        /// Reading does not pad and throws when out of range. Writing goes through Set and pads.
        /// </summary>
        public JSONData this[int index]
        {
            get => Get(index);
            set => Set(index, value);
        }

        public JSONData Pop()
        {
            return Lists.PopLast<JSONData>(_values);
        }

        /// <summary>
        /// Uses the shared options the same way as JSONObject.Stringify; an empty array is written
        /// inline as [].
        /// </summary>
        public override string Stringify(StringifyOptions options)
        {
            StringBuilder sb = new StringBuilder();

            if (values.Count == 0)
            {
                options.increaseIndent();
                sb.Append("[]");
                options.decreaseIndent();
                return sb.ToString();
            }

            options.increaseIndent();
            sb.Append("[\n");
            if (values.Count > 0)
            {
                sb.Append(options.indent);
                sb.Append(values[0].Stringify(options));
            }
            for (int i = 1; i < values.Count; i++)
            {
                sb.Append(",\n");
                sb.Append(options.indent);
                sb.Append(values[i].Stringify(options));
            }
            options.decreaseIndent();
            sb.Append("\n");
            sb.Append(options.indent);
            sb.Append("]");
            return sb.ToString();
        }
    }

    /// <summary>
    /// Reads JSON text into JSONData (through JSONLexer) and writes objects as JSON text.
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// One lexer event. offset and length point into the source string, whose text is read only
        /// when a value or key is built from it.
        /// </summary>
        class Token
        {
            public JSONLexerEventType type;
            public int offset;
            public int length;
        }

        /// <summary>
        /// Returns null when the lexer reports an error or the tokens do not form one JSON value.
        /// </summary>
        public static JSONData Parse( string source )
        {
            var tokens = new List<Token>();
            var failed = false;

            // Error events only set failed. DONE_SUCCESS is dropped so that the list holds tokens
            // alone, and DONE_ERROR counts as an error type.
            new JSONLexer().Lex( source, ( type, offset, length ) =>
            {
                if( JSONLexer.IsErrorType( type ) )
                {
                    failed = true;
                }
                else if( type != JSONLexerEventType.DONE_SUCCESS )
                {
                    tokens.Add( new Token(){ type = type, offset = offset, length = length } );
                }
            });

            if( failed )
            {
                return null;
            }

            var index = 0;
            var result = ParseValue( source, tokens, ref index );

            // Leftover tokens reject the text: "1 2" parses 1 and leaves index at 1 of 2 tokens,
            // giving null. Empty or whitespace-only text has no tokens and gets null from
            // ParseValue.
            return index == tokens.Count ? result : null;
        }

        /// <summary>
        /// Consumes one token, and for a container every token up to its matching close, leaving
        /// index on the next unread token. Closing brackets, separators and IDENTIFIER tokens in
        /// value position match no case and give null.
        /// </summary>
        static JSONData ParseValue( string source, List<Token> tokens, ref int index )
        {
            if( index >= tokens.Count )
            {
                return null;
            }

            var token = tokens[ index ];
            index++;

            switch( token.type )
            {
                case JSONLexerEventType.OBJECT_START: return ParseObject( source, tokens, ref index );
                case JSONLexerEventType.ARRAY_START: return ParseArray( source, tokens, ref index );
                case JSONLexerEventType.STRING: return new JSONValue( JSONStringConverter.Read( source, token.offset, token.length ) );
                case JSONLexerEventType.TRUE: return new JSONValue( true );
                case JSONLexerEventType.FALSE: return new JSONValue( false );
                case JSONLexerEventType.NULL: return new JSONValue( (string) null );
                case JSONLexerEventType.NUMBER:
                {
                    double number;
                    // The invariant culture keeps '.' as the decimal separator on any system
                    // locale. Text the lexer accepted but double cannot read, such as a lone "-",
                    // gives null.
                    var text = source.Substring( token.offset, token.length );

                    if( double.TryParse( text, NumberStyles.Float, CultureInfo.InvariantCulture, out number ) )
                    {
                        return new JSONValue( number );
                    }

                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Called after OBJECT_START has been consumed. Each member must be an IDENTIFIER followed
        /// by IDENTIFIER_SEPERATOR. The lexer marks only strings followed by a colon as IDENTIFIER,
        /// so a STRING here means a key without a colon and gives null.
        /// </summary>
        static JSONObject ParseObject( string source, List<Token> tokens, ref int index )
        {
            var jsonObject = new JSONObject();

            if( Next( tokens, index, JSONLexerEventType.OBJECT_END ) )
            {
                index++;
                return jsonObject;
            }

            while( index < tokens.Count )
            {
                var key = tokens[ index ];

                if( key.type != JSONLexerEventType.IDENTIFIER || ! Next( tokens, index + 1, JSONLexerEventType.IDENTIFIER_SEPERATOR ) )
                {
                    return null;
                }

                // Skips the key and the colon; the key token stays in key so it can be decoded
                // once its value has parsed.
                index += 2;

                var value = ParseValue( source, tokens, ref index );

                if( value == null )
                {
                    return null;
                }

                jsonObject.Set( JSONStringConverter.Read( source, key.offset, key.length ), value );

                if( Next( tokens, index, JSONLexerEventType.OBJECT_END ) )
                {
                    index++;
                    return jsonObject;
                }

                // The lexer reports every comma as ARRAY_SEPERATOR, in objects as in arrays. A
                // trailing comma, as in {"a":1,}, brings the loop to an OBJECT_END where a key is
                // required, which gives null.
                if( ! Next( tokens, index, JSONLexerEventType.ARRAY_SEPERATOR ) )
                {
                    return null;
                }

                index++;
            }

            // Reached when the tokens run out before the closing brace.
            return null;
        }

        /// <summary>
        /// Called after ARRAY_START. A trailing comma, as in [1,], hands ARRAY_END to ParseValue,
        /// which gives null.
        /// </summary>
        static JSONArray ParseArray( string source, List<Token> tokens, ref int index )
        {
            var jsonArray = new JSONArray();

            if( Next( tokens, index, JSONLexerEventType.ARRAY_END ) )
            {
                index++;
                return jsonArray;
            }

            while( index < tokens.Count )
            {
                var value = ParseValue( source, tokens, ref index );

                if( value == null )
                {
                    return null;
                }

                jsonArray.Push( value );

                if( Next( tokens, index, JSONLexerEventType.ARRAY_END ) )
                {
                    index++;
                    return jsonArray;
                }

                if( ! Next( tokens, index, JSONLexerEventType.ARRAY_SEPERATOR ) )
                {
                    return null;
                }

                index++;
            }

            return null;
        }

        /// <summary>
        /// Peeks without advancing, and returns false past the end of the list.
        /// </summary>
        static bool Next( List<Token> tokens, int index, JSONLexerEventType type )
        {
            return index < tokens.Count && tokens[ index ].type == type;
        }

        /// <summary>
        /// Writes the public fields of obj as one JSON object: numbers, booleans and strings as
        /// they are, null as null and anything else (enums, references) by its ToString.
        /// </summary>
        public static string StringifyObject( object obj )
        {
            var jsonObject = new JSONObject();

            // Only public instance fields are written, not properties, in the order GetFields
            // returns them, and a nested object's fields are not walked. A null obj throws at
            // GetType.
            foreach( var field in obj.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance ) )
            {
                jsonObject.Set( field.Name, ToJSONValue( field.GetValue( obj ) ) );
            }

            return jsonObject.Stringify( new StringifyOptions() );
        }

        static JSONValue ToJSONValue( object value )
        {
            if( value == null )
            {
                return new JSONValue( (string) null );
            }

            if( value is bool )
            {
                return new JSONValue( (bool) value );
            }

            if( value is string || value is Enum )
            {
                return new JSONValue( value.ToString() );
            }

            if( value is IConvertible && Type.GetTypeCode( value.GetType() ) != TypeCode.Char && Type.GetTypeCode( value.GetType() ) != TypeCode.DateTime )
            {
                return new JSONValue( Convert.ToDouble( value, CultureInfo.InvariantCulture ) );
            }

            return new JSONValue( value.ToString() );
        }
    }
}
