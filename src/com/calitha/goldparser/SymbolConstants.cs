/*
 * Numbers the grammar symbols. Terminals, including EOF, error and whitespace, take 0 to 14, and
 * the nonterminals Expression, SingleExp and Value take 15 to 17.
 */
namespace com.calitha.goldparser
{
	internal enum SymbolConstants : int { 
		SYMBOL_EOF = 0, //(EOF)
		SYMBOL_ERROR = 1, //(Error)
		SYMBOL_WHITESPACE = 2, //Whitespace
		SYMBOL_EXCLAM = 3, //'!'
		SYMBOL_AMPAMP = 4, //'&&'
		SYMBOL_LPAREN = 5, //'('
		SYMBOL_RPAREN = 6, //')'
		SYMBOL_PIPEPIPE = 7, //'||'
		SYMBOL_LT = 8, //'<'
		SYMBOL_LTEQ = 9, //'<='
		SYMBOL_EQ = 10, //'='
		SYMBOL_GT = 11, //'>'
		SYMBOL_GTEQ = 12, //'>='
		SYMBOL_ID = 13, //ID
		SYMBOL_INTEGER = 14, //INTEGER
		SYMBOL_EXPRESSION = 15, //<Expression>
		SYMBOL_SINGLEEXP = 16, //<SingleExp>
		SYMBOL_VALUE = 17 //<Value>
	}

}
