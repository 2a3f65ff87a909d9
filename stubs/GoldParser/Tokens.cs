// Stand-in for the GOLD parser engine (com.calitha.goldparser): the grammar's symbols and rules, and the
// tokens of a parse tree: terminals with their symbol and text, nonterminals with their rule and children.
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace com.calitha.goldparser
{
    internal enum SymbolKind { Nonterminal, Terminal, Noise, End, Error }

    public class Symbol
    {
        internal Symbol(int id, string name, SymbolKind kind, Regex pattern)
        {
            Id = id;
            Name = name;
            Kind = kind;
            Pattern = pattern;
        }

        public int Id { get; }
        public string Name { get; }
        internal SymbolKind Kind { get; }
        /// <summary>Matches the symbol's text at a position (\G-anchored); null for nonterminals, end and error.</summary>
        internal Regex Pattern { get; }

        public override string ToString() { return Name; }
    }

    public class Rule
    {
        internal Rule(int id, Symbol lhs, Symbol[] rhs)
        {
            Id = id;
            Lhs = lhs;
            Rhs = rhs;
        }

        public int Id { get; }
        public Symbol Lhs { get; }
        public Symbol[] Rhs { get; }

        public override string ToString() { return Lhs + " ::= " + string.Join(" ", Rhs.Select(s => s.Name)); }
    }

    public class Location
    {
        internal Location(int position, int lineNr, int columnNr)
        {
            Position = position;
            LineNr = lineNr;
            ColumnNr = columnNr;
        }

        public int Position { get; }
        public int LineNr { get; }
        public int ColumnNr { get; }

        public override string ToString() { return "(" + LineNr + "," + ColumnNr + ")"; }
    }

    public abstract class Token
    {
    }

    public class TerminalToken : Token
    {
        internal TerminalToken(Symbol symbol, string text, Location location)
        {
            Symbol = symbol;
            Text = text;
            Location = location;
        }

        public Symbol Symbol { get; }
        public string Text { get; }
        public Location Location { get; }

        public override string ToString() { return Symbol.Kind == SymbolKind.End ? Symbol.Name : Text; }
    }

    public class NonterminalToken : Token
    {
        internal NonterminalToken(Rule rule, Token[] tokens)
        {
            Rule = rule;
            Tokens = tokens;
        }

        public Rule Rule { get; }
        /// <summary>The children in the order of the rule's right-hand side.</summary>
        public Token[] Tokens { get; }

        public override string ToString() { return Rule.ToString(); }
    }

    public class RuleException : Exception
    {
        public RuleException(string message) : base(message) { }
    }

    public class SymbolException : Exception
    {
        public SymbolException(string message) : base(message) { }
    }
}
