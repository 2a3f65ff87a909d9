/*
 * Loads a GOLD grammar table, turns condition text into a tree of Expression nodes and evaluates
 * that tree to a single bool. Parse runs the LALR parser, then CreateObject walks the resulting
 * token tree depth first. Terminals become numeric Values, and nonterminal rules become
 * comparison, and, or and not nodes. One shared instance is created by InitParser, which must run
 * before Instance is used. Story variables are read while the tree is built, so each Parse call
 * sees their current values.
 */
using System;
using System.Reflection;
using System.IO;

using com.calitha.commons;

namespace com.calitha.goldparser
{
  public class MyParser
  {
    LALRParser parser;
    /// <summary>
    /// Shared parser set by InitParser; null until that has run.
    /// </summary>
    static public MyParser Instance;

    /// <summary>
    /// Uses the grammar table shipped in Unity's StreamingAssets folder.
    /// </summary>
    static public void InitParser()
    {
      UnityEngine.Debug.Log("Initializing boolean parser");
      InitParser(UnityEngine.Application.streamingAssetsPath + "/belrenex-bool-parser.cgt");
    }
    static public void InitParser(string cgtFilePath)
    {
        // Only the first call creates the instance; later calls, even with a different path, keep
        // the existing parser.
        if(Instance == null)
        {
            Instance = new MyParser(cgtFilePath);
        }
    }
    public MyParser(string filename)
    {
      // Opens the table read-only with shared read access; the stream is needed only while the
      // table is loaded.
      FileStream fs = new FileStream(filename,FileMode.Open,FileAccess.Read,FileShare.Read);
      Init(fs);
      fs.Close();
    }
    /// <summary>
    /// Reads the table from a resource embedded in the executing assembly instead of from a file.
    /// </summary>
    public MyParser(System.String baseName, System.String resourceName)
    {
      byte[] byteArray = ResourceUtil.GetByteArrayResource(Assembly.GetExecutingAssembly(),
                                                           baseName,
                                                           resourceName);
      MemoryStream mem = new MemoryStream(byteArray);
      Init(mem);
      mem.Close();
    }
    public MyParser(Stream stream)
    {
      Init(stream);
    }
    private void Init(Stream stream)
    {
      CGTReader reader = new CGTReader(stream);
      parser = reader.CreateNewParser();
      // Keeping untrimmed reductions means pass-through rules such as <Expression> ::=
      // <L1Expression> still arrive as nonterminals, which is why several cases below just unwrap
      // Tokens[0].
      parser.TrimReductions = false;
      // Tree building reads each reduction's child tokens by position, so they must stay stored on
      // the NonterminalToken.
      parser.StoreTokens = LALRParser.StoreTokensMode.NoUserObject;
      parser.OnTokenError += new LALRParser.TokenErrorHandler(this.TokenErrorEvent);
      parser.OnParseError += new LALRParser.ParseErrorHandler(this.ParseErrorEvent);
    }

    /// <summary>
    /// Example: "gold &gt;= 10 and not met = 1" builds And(GreaterThanOrEqual(gold, 10),
    /// Negate(Equal(met, 1))) and returns its truth value.
    /// </summary>
    public bool Parse(string source)
    {
      NonterminalToken token = parser.Parse(source);
      // If parsing returns no token, the method answers false, which looks the same as a condition
      // that evaluated to false.
      if (token == null) return false;
      Expression expression = (Expression) CreateObject(token);
      Value v = expression.Evaluate();
      bool result = (bool)v.GetBool();

      return(result);
    }

    private Expression CreateExpression(Token token)
    {
        return (Expression)CreateObject(token);
    }

    /// <summary>
    /// Terminals are leaves, while nonterminals recurse through their child tokens.
    /// </summary>
    private object CreateObject(Token token)
    {
        if(token is TerminalToken)
        {
            return (CreateObjectFromTerminal((TerminalToken)token));
        }
        else
        {
            return (CreateObjectFromNonterminal((NonterminalToken)token));
        }
    }

    private object CreateObjectFromTerminal(TerminalToken token)
    {
        // Symbol ids come from the loaded table, so these cases must stay in step with it; the
        // inline comments name each symbol.
        int index = token.Symbol.Id;
        switch (index) {
        case 0: //(Integer)
          
          // Keywords, operators and punctuation carry no value; the rule cases below skip their
          // positions.
          return (null);
        case 1: //(VariableName)
          
          return (null);
        case 2: //'='
          
          return (null);
        case 3: //'else'
          
          return (null);
        case 4: //'if'
          
          return (null);
        case 5: //'not'
          
          return (null);
        case 6: //'('
          
          return (null);
        case 7: //')'
          
          return (null);
        case 8: //'-->'
          
          return (null);
        case 9: //'and'
          
          return (null);
        case 10: //'or'
          
          return (null);
        case 11: //'<'
          
          return (null);
        case 12: //'<='
          
          return (null);
        case 15: //'>'
          
          return (null);
        case 16: //'>='
          
          return (null);
        case 17: //'end'
          
          return (null);
        // The token text is looked up as a story variable at this moment.
        case 13: //BoolVariable
          return(Utils.CreateValue(token.Text));
        case 14: //Number
          // Int32.Parse throws for literals outside the int range.
          return(Utils.CreateValue(Int32.Parse(token.Text)));
        default:
          throw new SymbolException("Unknown symbol");
        }
    }

    public object CreateObjectFromNonterminal(NonterminalToken token)
    {
        // Rule ids also come from the table. Each case builds the node for one production and
        // reads its operands by their position in the rule, such as Tokens[0] and Tokens[2] around
        // an operator.
        int index = token.Rule.Id;
        switch (index) {
        // 'and' and 'or' share one left-recursive level, so they have equal precedence and group
        // left to right: x<1 or y<2 and z<3 becomes (x<1 or y<2) and z<3.
        case 0: //<Expression> ::= <Expression> 'and' <L1Expression>
          
          return new AndExpression(CreateExpression(token.Tokens[0]),
                                   CreateExpression(token.Tokens[2]));
        case 1: //<Expression> ::= <Expression> 'or' <L1Expression>
          
          return new OrExpression(CreateExpression(token.Tokens[0]),
                                   CreateExpression(token.Tokens[2]));
        case 2: //<Expression> ::= <L1Expression>
          
          return CreateExpression(token.Tokens[0]);
        case 3: //<L1Expression> ::= 'not' <L1Expression>
          
          // 'not' applies to an L1Expression, so it binds tighter than and/or: not x = 1 negates
          // only that comparison.
          return new NegateExpression(CreateExpression(token.Tokens[1]));
        case 4: //<L1Expression> ::= <L2Expression>
          
          return CreateExpression(token.Tokens[0]);
        case 5: //<L2Expression> ::= <L3Expression>
          
          return CreateExpression(token.Tokens[0]);
        case 6: //<L2Expression> ::= <L4Expression>
          
          return CreateExpression(token.Tokens[0]);
        case 7: //<L3Expression> ::= <VariableMath> '=' <VariableMath>
          
          return new EqualExpression(CreateExpression(token.Tokens[0]),
                                   CreateExpression(token.Tokens[2]));
        case 8: //<L4Expression> ::= <VariableMath> '<' <VariableMath>
          
          return new LessThanExpression(CreateExpression(token.Tokens[0]),
                                   CreateExpression(token.Tokens[2]));
        case 9: //<L4Expression> ::= <VariableMath> '<=' <VariableMath>
          
          return new LessThanEqualExpression(CreateExpression(token.Tokens[0]),
                                   CreateExpression(token.Tokens[2]));
        case 10: //<L4Expression> ::= <VariableMath> '>' <VariableMath>
          
          return new GreaterThanExpression(CreateExpression(token.Tokens[0]),
                                   CreateExpression(token.Tokens[2]));
        case 11: //<L4Expression> ::= <VariableMath> '>=' <VariableMath>
          
          return new GreaterThanOrEqualExpression(CreateExpression(token.Tokens[0]),
                                   CreateExpression(token.Tokens[2]));
        case 12: //<L4Expression> ::= '(' <Expression> ')'
          
          // Parentheses return the inner expression directly, because Tokens[0] and Tokens[2] are
          // the brackets.
          return CreateExpression(token.Tokens[1]);
        default:
          throw new RuleException("Unknown rule");
        }
    }

    /// <summary>
    /// Both handlers format a message from the event data and log it; nothing is thrown or returned
    /// to Parse.
    /// </summary>
    private void TokenErrorEvent(LALRParser parser,TokenErrorEventArgs args)
    {
      string message = "Token error with input: '" + args.Token.ToString()+"'";
      UnityEngine.Debug.LogError(message);
    }
        private void ParseErrorEvent(LALRParser parser,ParseErrorEventArgs args)
    {
      string message = "Parse error caused by token: '" + args.UnexpectedToken.ToString()+"'";
      UnityEngine.Debug.LogError(message);
    }
  }
}
