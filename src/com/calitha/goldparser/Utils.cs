/*
 * Factory for Value nodes: ints and variable names become pVNVariable and bools become pBool; the
 * string overload reads the variable immediately.
 */
namespace com.calitha.goldparser
{
	public static class Utils
	{
        public static Value CreateValue(int val)
        {
          return(new pVNVariable(val));
        }

        public static Value CreateValue(string vnVariable)
        {
            return (new pVNVariable(vnVariable));
        }

        public static Value CreateValue(bool boolToSet)
        {
          return(new pBool(boolToSet));
        }
	}
}
