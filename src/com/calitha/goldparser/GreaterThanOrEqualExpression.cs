/*
 * Tests left >= right on the integer values of both subexpressions, so equal operands such as 4
 * and 4 give true, returned as a pBool.
 */
namespace com.calitha.goldparser
{
	public class GreaterThanOrEqualExpression : Expression
	{
		public Expression varName;
		public Expression myInt;

		public GreaterThanOrEqualExpression(Expression v1, Expression v2):base()
		{
			varName = v1;
			myInt = v2;
		}
	    /// <returns>Returns the value of this expression</returns> 
		public override Value Evaluate()
		{
			return Utils.CreateValue(varName.Evaluate().GetInt() >= myInt.Evaluate().GetInt());
		}
	}

}
