// Stand-in for the GOLD parser engine (com.calitha.goldparser): CGTReader. No grammar table compiler
// exists here, so the grammar file is the grammar's text (format: Assets/StreamingAssets/
// belrenex-bool-parser.cgt explains itself) and the reader builds the LR parse table from it (SLR(1)).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace com.calitha.goldparser
{
    public class CGTReader
    {
        private static readonly Regex SymbolLine = new Regex(@"^symbol\s+(\d+)\s+(\w+)\s+(\S+)(?:\s+(.*))?$");
        private static readonly Regex RuleLine = new Regex(@"^rule\s+(\d+)\s+(\S+)\s+::=(.*)$");
        private static readonly Regex StartLine = new Regex(@"^start\s+(\S+)$");

        private readonly List<Symbol> symbols = new List<Symbol>();
        private readonly List<Rule> rules = new List<Rule>();
        private int[][] table;

        public CGTReader(Stream stream)
        {
            var byName = new Dictionary<string, Symbol>();
            Symbol start = null;
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
            {
                string line;
                for (int nr = 1; (line = reader.ReadLine()) != null; nr++)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line[0] == '!') continue;
                    Match m;
                    if ((m = SymbolLine.Match(line)).Success && int.Parse(m.Groups[1].Value) == symbols.Count)
                    {
                        var kind = (SymbolKind)Enum.Parse(typeof(SymbolKind), m.Groups[2].Value, true);
                        string name = m.Groups[3].Value, pattern = m.Groups[4].Success ? m.Groups[4].Value : null;
                        if (pattern == null && kind == SymbolKind.Terminal && name.Length > 2 && name[0] == '\'')
                            pattern = Regex.Escape(name.Substring(1, name.Length - 2));
                        var symbol = new Symbol(symbols.Count, name, kind, pattern == null ? null : new Regex(@"\G(?:" + pattern + ")"));
                        symbols.Add(symbol);
                        byName[name] = symbol;
                    }
                    else if ((m = RuleLine.Match(line)).Success && int.Parse(m.Groups[1].Value) == rules.Count)
                    {
                        Symbol[] rhs = m.Groups[3].Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(n => byName[n]).ToArray();
                        rules.Add(new Rule(rules.Count, byName[m.Groups[2].Value], rhs));
                    }
                    else if ((m = StartLine.Match(line)).Success)
                        start = byName[m.Groups[1].Value];
                    else
                        throw new FormatException("Grammar line " + nr + " not understood: " + line);
                }
            }
            BuildTable(start);
        }

        public LALRParser CreateNewParser()
        {
            return new LALRParser(symbols.ToArray(), rules.ToArray(), table);
        }

        /// <summary>
        /// One row per LR(0) state, one column per symbol: for terminals 0 = error, n &gt; 0 = shift to state n-1,
        /// n &lt; 0 = reduce by rule -n-1, LALRParser.Accept; for nonterminals the goto state + 1.
        /// Reductions are entered on the FOLLOW set of the rule's head (SLR(1)); a conflict fails the load.
        /// </summary>
        private void BuildTable(Symbol start)
        {
            int n = symbols.Count, augmented = rules.Count;
            Symbol[][] rhs = rules.Select(r => r.Rhs).Append(new[] { start }).ToArray();
            int eof = symbols.First(s => s.Kind == SymbolKind.End).Id;

            // FIRST, nullable and FOLLOW of every symbol.
            var nullable = new bool[n];
            var first = Enumerable.Range(0, n).Select(i => new HashSet<int>()).ToArray();
            var follow = Enumerable.Range(0, n).Select(i => new HashSet<int>()).ToArray();
            foreach (Symbol s in symbols)
                if (s.Kind != SymbolKind.Nonterminal) first[s.Id].Add(s.Id);
            follow[start.Id].Add(eof);
            for (bool changed = true; changed; )
            {
                changed = false;
                foreach (Rule r in rules)
                {
                    int a = r.Lhs.Id;
                    bool allNullable = true;
                    foreach (Symbol x in r.Rhs)
                    {
                        changed |= Union(first[a], first[x.Id]);
                        if (!nullable[x.Id]) { allNullable = false; break; }
                    }
                    if (allNullable && !nullable[a]) nullable[a] = changed = true;
                    for (int i = 0; i < r.Rhs.Length; i++)
                    {
                        if (r.Rhs[i].Kind != SymbolKind.Nonterminal) continue;
                        int j = i + 1;
                        for (; j < r.Rhs.Length; j++)
                        {
                            changed |= Union(follow[r.Rhs[i].Id], first[r.Rhs[j].Id]);
                            if (!nullable[r.Rhs[j].Id]) break;
                        }
                        if (j == r.Rhs.Length) changed |= Union(follow[r.Rhs[i].Id], follow[a]);
                    }
                }
            }

            // LR(0) states; an item is (production << 8) | dot.
            var states = new List<int[]>();
            var rows = new List<int[]>();
            var index = new Dictionary<string, int>();
            Func<IEnumerable<int>, int> addState = kernel =>
            {
                var set = new SortedSet<int>(kernel);
                var work = new Stack<int>(set);
                while (work.Count > 0)
                {
                    int item = work.Pop(), p = item >> 8, dot = item & 255;
                    if (dot < rhs[p].Length && rhs[p][dot].Kind == SymbolKind.Nonterminal)
                        foreach (Rule r in rules.Where(r => r.Lhs == rhs[p][dot]))
                            if (set.Add(r.Id << 8)) work.Push(r.Id << 8);
                }
                string key = string.Join(",", set);
                if (!index.TryGetValue(key, out int state))
                {
                    index[key] = state = states.Count;
                    states.Add(set.ToArray());
                    rows.Add(new int[n]);
                }
                return state;
            };
            addState(new[] { augmented << 8 });
            for (int s = 0; s < states.Count; s++)
            {
                foreach (var next in states[s].Where(it => (it & 255) < rhs[it >> 8].Length).GroupBy(it => rhs[it >> 8][it & 255].Id).ToList())
                    rows[s][next.Key] = addState(next.Select(it => it + 1)) + 1;
                foreach (int item in states[s].Where(it => (it & 255) == rhs[it >> 8].Length))
                {
                    int p = item >> 8;
                    foreach (int t in p == augmented ? new HashSet<int> { eof } : follow[rules[p].Lhs.Id])
                    {
                        if (rows[s][t] != 0)
                            throw new FormatException("Grammar is not SLR(1): conflict in state " + s + " on " + symbols[t].Name);
                        rows[s][t] = p == augmented ? LALRParser.Accept : -(p + 1);
                    }
                }
            }
            table = rows.ToArray();
        }

        private static bool Union(HashSet<int> into, HashSet<int> from)
        {
            int count = into.Count;
            into.UnionWith(from);
            return into.Count != count;
        }
    }
}
