/*
 * Logical AND node whose operands are evaluated by BinaryExpression.
 */
namespace com.calitha.goldparser
{
	public class AndExpression : BinaryExpression
	{
		public AndExpression(Expression left, Expression right) : base(left, right) 
		{ }

		override public bool Evaluate(bool r, bool l)
		{
			return r && l;
		}
	}
}
