/*
 * Tests left < right strictly on integer values, so 3 < 3 is false and 2 < 3 is true; the result
 * is wrapped as a pBool.
 */
namespace com.calitha.goldparser
{
	public class LessThanExpression : Expression
	{
		public Expression varName;
		public Expression myInt;

		public LessThanExpression(Expression v1, Expression v2):base()
		{
			varName = v1;
			myInt = v2;
		}
	    /// <returns>Returns the value of this expression</returns> 
		public override Value Evaluate()
		{
			return Utils.CreateValue(varName.Evaluate().GetInt() < myInt.Evaluate().GetInt());
		}
	}

}
