/*
 * Base for two-operand boolean nodes: it evaluates the right operand, then the left, and passes
 * the right result and this node to the left result's Evaluate.
 */
namespace com.calitha.goldparser
{
	public abstract class BinaryExpression : Expression
	{
        private Expression rhs;
        private Expression lhs;

        public abstract bool Evaluate(bool r, bool l);

		public BinaryExpression(Expression _lhs, Expression _rhs)
		{
            lhs = _lhs;
            rhs = _rhs;            
        }

        public override Value Evaluate()
        {
            Value right = rhs.Evaluate();
            return lhs.Evaluate().Evaluate(right, this);
        }
    }
}
