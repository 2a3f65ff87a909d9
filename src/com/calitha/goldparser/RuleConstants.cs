/*
 * Numbers the productions of a boolean expression grammar over identifiers and integers, with &&,
 * ||, ! and comparisons.
 */
namespace com.calitha.goldparser
{
	/// <summary>
	/// &amp;&amp; and || share one left-recursive level and have no precedence between them. So a
	/// || b &amp;&amp; c groups as (a || b) &amp;&amp; c.
	/// </summary>
	internal enum RuleConstants : int { 
		RULE_EXPRESSION_AMPAMP = 0, //<Expression> ::= <Expression> '&&' <SingleExp>
		RULE_EXPRESSION_PIPEPIPE = 1, //<Expression> ::= <Expression> '||' <SingleExp>
		RULE_EXPRESSION = 2, //<Expression> ::= <SingleExp>
		RULE_SINGLEEXP_EXCLAM = 3, //<SingleExp> ::= '!' <SingleExp>
		RULE_SINGLEEXP = 4, //<SingleExp> ::= <Value>
		RULE_VALUE_ID = 5, //<Value> ::= ID
		RULE_VALUE_INTEGER = 6, //<Value> ::= INTEGER
		RULE_VALUE_ID_EQ_INTEGER = 7, //<Value> ::= ID '=' INTEGER
		RULE_VALUE_ID_LT = 8, //<Value> ::= ID '<' INTEGER
		RULE_VALUE_ID_LTEQ = 9, //<Value> ::= ID '<=' INTEGER
		RULE_VALUE_ID_GT = 10, //<Value> ::= ID '>' INTEGER
		RULE_VALUE_ID_GTEQ = 11, //<Value> ::= ID '>=' INTEGER
		RULE_VALUE_LPAREN_RPAREN = 12 //<Value> ::= '(' <Expression> ')'
	}

}
