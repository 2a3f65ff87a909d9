/*
 * Tests left <= right on the two subexpressions' integers; for example, 2 <= 2 produces a pBool
 * holding true, and 3 <= 2 one holding false.
 */
namespace com.calitha.goldparser
{
	public class LessThanEqualExpression : Expression
	{
		public Expression varName;
		public Expression myInt;

		public LessThanEqualExpression(Expression v1, Expression v2):base()
		{
			varName = v1;
			myInt = v2;
		}
	    /// <returns>Returns the value of this expression</returns> 
		public override Value Evaluate()
		{
			return Utils.CreateValue(varName.Evaluate().GetInt() <= myInt.Evaluate().GetInt());
		}
	}
}
