// Stand-in for the GOLD parser engine (com.calitha.goldparser): LALRParser. Splits the text into tokens
// by the terminals' patterns (longest match, the lower symbol number on a tie; noise is skipped), runs the
// LR table that CGTReader built and returns the token tree. Bad input raises OnTokenError (no terminal
// matches) or OnParseError (a token the grammar does not allow there), and Parse returns null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace com.calitha.goldparser
{
    public class LALRParser
    {
        internal const int Accept = int.MinValue;

        /// <summary>The stand-in makes no user objects, so every nonterminal token keeps its children.</summary>
        public enum StoreTokensMode { NoUserObject }

        public delegate void TokenErrorHandler(LALRParser parser, TokenErrorEventArgs args);
        public delegate void ParseErrorHandler(LALRParser parser, ParseErrorEventArgs args);

        private readonly Symbol[] symbols;
        private readonly Rule[] rules;
        private readonly int[][] table;

        internal LALRParser(Symbol[] symbols, Rule[] rules, int[][] table)
        {
            this.symbols = symbols;
            this.rules = rules;
            this.table = table;
        }

        /// <summary>When set, a reduction by a rule whose body is one nonterminal yields that child's token.</summary>
        public bool TrimReductions { get; set; }
        public StoreTokensMode StoreTokens { get; set; }
        public event TokenErrorHandler OnTokenError;
        public event ParseErrorHandler OnParseError;

        public NonterminalToken Parse(string input)
        {
            var states = new Stack<int>();
            var tokens = new Stack<Token>();
            states.Push(0);
            int position = 0;
            TerminalToken lookahead = NextToken(input, ref position);
            while (lookahead != null)
            {
                int action = table[states.Peek()][lookahead.Symbol.Id];
                if (action == Accept)
                    return tokens.Pop() as NonterminalToken;
                if (action > 0)
                {
                    states.Push(action - 1);
                    tokens.Push(lookahead);
                    lookahead = NextToken(input, ref position);
                }
                else if (action < 0)
                {
                    Rule rule = rules[-action - 1];
                    var children = new Token[rule.Rhs.Length];
                    for (int i = children.Length - 1; i >= 0; i--)
                    {
                        states.Pop();
                        children[i] = tokens.Pop();
                    }
                    bool trim = TrimReductions && children.Length == 1 && rule.Rhs[0].Kind == SymbolKind.Nonterminal;
                    tokens.Push(trim ? children[0] : new NonterminalToken(rule, children));
                    states.Push(table[states.Peek()][rule.Lhs.Id] - 1);
                }
                else
                {
                    OnParseError?.Invoke(this, new ParseErrorEventArgs(lookahead));
                    return null;
                }
            }
            return null;
        }

        /// <summary>The next token that is not noise, or null after raising OnTokenError.</summary>
        private TerminalToken NextToken(string input, ref int position)
        {
            while (true)
            {
                string before = input.Substring(0, position);
                var location = new Location(position, before.Count(c => c == '\n') + 1, position - before.LastIndexOf('\n'));
                if (position >= input.Length)
                    return new TerminalToken(symbols.First(s => s.Kind == SymbolKind.End), "", location);
                Symbol best = null;
                int length = 0;
                foreach (Symbol symbol in symbols.Where(s => s.Pattern != null))
                {
                    Match m = symbol.Pattern.Match(input, position);
                    if (m.Success && m.Length > length)
                    {
                        best = symbol;
                        length = m.Length;
                    }
                }
                if (best == null)
                {
                    var bad = new TerminalToken(symbols.First(s => s.Kind == SymbolKind.Error), input.Substring(position, 1), location);
                    OnTokenError?.Invoke(this, new TokenErrorEventArgs(bad));
                    return null;
                }
                var token = new TerminalToken(best, input.Substring(position, length), location);
                position += length;
                if (best.Kind != SymbolKind.Noise)
                    return token;
            }
        }
    }

    public class TokenErrorEventArgs : EventArgs
    {
        public TokenErrorEventArgs(TerminalToken token) { Token = token; }

        /// <summary>The character that no terminal matches, as an (Error) token.</summary>
        public TerminalToken Token { get; }
    }

    public class ParseErrorEventArgs : EventArgs
    {
        public ParseErrorEventArgs(TerminalToken unexpectedToken) { UnexpectedToken = unexpectedToken; }

        public TerminalToken UnexpectedToken { get; }
    }
}
