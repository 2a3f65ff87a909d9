/*
 * Logical not: UnaryExpression passes in the operand's truth value, and this method inverts it.
 */
namespace com.calitha.goldparser
{
	public class NegateExpression : UnaryExpression
	{
	    public NegateExpression(Expression expression):base(expression)
		{ }

		public override bool Evaluate(bool value)
		{
		  return !(value);
		}
	}
}
