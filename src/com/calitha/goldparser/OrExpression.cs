/*
 * Logical or of two operand truth values, so the order in which they arrive does not change the
 * result.
 */
namespace com.calitha.goldparser
{
	public class OrExpression : BinaryExpression
	{
        public OrExpression(Expression left,Expression right):base(left,right)
		{ }

        public override bool Evaluate(bool r,bool l)
		{
		  return l || r;
		}
	}
}
