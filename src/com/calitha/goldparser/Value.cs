/*
 * Evaluated results: subclasses report themselves as a bool or an int and apply operators to their
 * own truth value.
 */
namespace com.calitha.goldparser
{
  public abstract class Value : Expression
  {
    public abstract Value Evaluate(UnaryExpression op);
    public abstract Value Evaluate(Value otherValue, BinaryExpression expression);
    public abstract bool GetBool();
    public abstract int GetInt();
  }
}
