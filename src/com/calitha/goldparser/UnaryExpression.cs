/*
 * Base for one-operand boolean nodes. Evaluate() first evaluates the child to a Value. That Value
 * then calls back into Evaluate(bool) with its own truth value and wraps the answer as a new
 * Value.
 */
namespace com.calitha.goldparser
{
	public abstract class UnaryExpression : Expression
	{
        private Expression expression;

        public abstract bool Evaluate(bool value);

        public Expression GetExpression()
        {
          return expression;
        }
        public UnaryExpression(Expression exp)
        {
          expression = exp;
        }
        public override Value Evaluate()
        {
          return ((GetExpression().Evaluate()).Evaluate(this));
        }
    }
}
