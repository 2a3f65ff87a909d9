/*
 * Compares the integer values of two subexpressions for equality and wraps the outcome as a
 * boolean Value, so 7 = 7 yields a pBool holding true.
 */
namespace com.calitha.goldparser
{
	public class EqualExpression : Expression
	{
		public Expression varName;
		public Expression myInt;

		public EqualExpression(Expression v1, Expression v2):base()
		{
			varName = v1;
			myInt = v2;
		}
		public override Value Evaluate()
		{
			return Utils.CreateValue(varName.Evaluate().GetInt() == myInt.Evaluate().GetInt());
		}
	}

}
