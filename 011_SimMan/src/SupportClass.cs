using System;

namespace SimMan
{
    /// <summary>
    /// Helpers of the converted code.
    /// </summary>
    public class SupportClass
    {
        /// <summary>
        /// Splits a text at any of the delimiter characters, like Java's StringTokenizer: NextToken
        /// skips empty tokens, while NextLine returns the text up to the next delimiter even when it
        /// is empty, so that empty fields keep their position. Both consume the delimiter that ends
        /// what they return.
        /// </summary>
        public class Tokenizer
        {
            private readonly string text;
            private readonly string delimiters;
            private int pos;

            public Tokenizer(string text, string delimiters)
            {
                this.text = text ?? "";
                this.delimiters = delimiters;
            }

            private int SkipDelimiters(int from)
            {
                while (from < text.Length && delimiters.IndexOf(text[from]) >= 0)
                {
                    from++;
                }
                return from;
            }

            /// <summary>True when a non-empty token is left.</summary>
            public bool HasMoreTokens()
            {
                return SkipDelimiters(pos) < text.Length;
            }

            public string NextToken()
            {
                pos = SkipDelimiters(pos);
                if (pos >= text.Length)
                {
                    throw new InvalidOperationException("No more tokens");
                }
                return NextLine();
            }

            public string NextLine()
            {
                if (pos >= text.Length)
                {
                    throw new InvalidOperationException("No more tokens");
                }
                int end = pos;
                while (end < text.Length && delimiters.IndexOf(text[end]) < 0)
                {
                    end++;
                }
                string token = text.Substring(pos, end - pos);
                pos = Math.Min(end + 1, text.Length);
                return token;
            }
        }
    }
}
