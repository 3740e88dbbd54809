/*
 * Splits a text stream into tokens for a parser that reads one token ahead. The constructor reads
 * the first token, so CurrentToken is ready at once. NextToken replaces it, Take checks and
 * consumes it, and SkipItem consumes a whole parenthesised element. Malformed input raises
 * EBoldBLDParseError instead of returning a token.
 */
using System.IO;
using System.Text;

namespace Modlr.Logic
{
    /// <summary>
    /// Reads the tokens of a BLD model file one at a time: parentheses, keywords, quoted strings (a
    /// doubled quote inside stands for one) and integers; CurrentToken is ENDOFFILE at the end.
    /// </summary>
    public class TReader
    {
        readonly TextReader _reader;

        public TReader(TextReader reader)
        {
            _reader = reader;
            // Primes the lookahead; an empty reader yields ENDOFFILE here.
            NextToken();
        }

        public TToken CurrentToken { get; private set; }

        /// <summary>Moves to the next token.</summary>
        public void NextToken()
        {
            // Whitespace between tokens is dropped; Peek returns a negative value at the end of
            // input, which stops the loop.
            while (_reader.Peek() >= 0 && char.IsWhiteSpace((char)_reader.Peek()))
                _reader.Read();
            var token = new TToken();
            int c = _reader.Peek();
            if (c < 0)
                token.Kind = BLDTokenKind.ENDOFFILE;
            else if (c == '(' || c == ')')
            {
                _reader.Read();
                token.Kind = c == '(' ? BLDTokenKind.LPAR : BLDTokenKind.RPAR;
            }
            else if (c == '"')
            {
                _reader.Read();
                var sb = new StringBuilder();
                while (true)
                {
                    int ch = _reader.Read();
                    if (ch < 0)
                        throw new EBoldBLDParseError("Unterminated string");
                    if (ch == '"')
                    {
                        // A quote followed by another quote is an escaped quote: the second is
                        // consumed and one quote is appended. For input "a""b" the value is a"b.
                        if (_reader.Peek() != '"')
                            break;
                        _reader.Read();
                    }
                    sb.Append((char)ch);
                }
                token.Kind = BLDTokenKind.QSTRING;
                token.StringValue = sb.ToString();
            }
            else if (c == '-' || char.IsDigit((char)c))
            {
                var sb = new StringBuilder();
                // The first character may be a minus sign. A lone minus gives "-", which TryParse
                // rejects, as it does a value beyond the int range such as 99999999999.
                sb.Append((char)_reader.Read());
                while (_reader.Peek() >= 0 && char.IsDigit((char)_reader.Peek()))
                    sb.Append((char)_reader.Read());
                int value;
                if (!int.TryParse(sb.ToString(), out value))
                    throw new EBoldBLDParseError("Bad integer " + sb);
                token.Kind = BLDTokenKind.INTVALUE;
                token.IntegerValue = value;
            }
            else if (char.IsLetter((char)c) || c == '_')
            {
                var sb = new StringBuilder();
                // After the first letter or underscore, digits, underscores and dots continue the
                // keyword, so Eco.Name reads as one keyword.
                while (_reader.Peek() >= 0 && (char.IsLetterOrDigit((char)_reader.Peek()) || _reader.Peek() == '_' || _reader.Peek() == '.'))
                    sb.Append((char)_reader.Read());
                token.Kind = BLDTokenKind.KEYWORD;
                token.StringValue = sb.ToString();
            }
            else
                throw new EBoldBLDParseError("Unexpected character '" + (char)c + "'");
            CurrentToken = token;
        }

        /// <summary>Checks that the current token is of the kind and moves past it.</summary>
        public TToken Take(BLDTokenKind kind)
        {
            // Returns the token that was current before the move, so the caller gets the value it
            // checked.
            TToken token = CurrentToken;
            if (token.Kind != kind)
                throw new EBoldBLDParseError(kind + " expected, " + token.Kind + " found");
            NextToken();
            return token;
        }

        /// <summary>Moves past the current token, or past the whole element when it opens one.</summary>
        public void SkipItem()
        {
            if (CurrentToken.Kind != BLDTokenKind.LPAR)
            {
                NextToken();
                return;
            }
            NextToken();
            // Nested elements are skipped by recursion: for ( a ( b 1 ) c ) d, the outer call
            // stops with d current. A missing closing parenthesis reaches the end of input and
            // raises an error rather than looping.
            while (CurrentToken.Kind != BLDTokenKind.RPAR)
            {
                if (CurrentToken.Kind == BLDTokenKind.ENDOFFILE)
                    throw new EBoldBLDParseError("Unbalanced parentheses");
                SkipItem();
            }
            NextToken();
        }
    }
}
