/*
 * Tests whether the left subexpression's integer exceeds the right's; for example, a variable
 * holding 5 against the literal 3 yields a pBool holding true.
 */
namespace com.calitha.goldparser
{
	public class GreaterThanExpression : Expression
	{
		public Expression varName;
		public Expression myInt;

		public GreaterThanExpression(Expression v1, Expression v2):base()
		{
			varName = v1;
			myInt = v2;
		}
	    /// <returns>Returns the value of this expression</returns> 
		public override Value Evaluate()
		{
			return Utils.CreateValue(varName.Evaluate().GetInt() > myInt.Evaluate().GetInt());
		}
	}
}
