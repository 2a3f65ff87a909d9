/*
 * Holds the boolean result of a comparison or logical node. It evaluates to itself and applies
 * unary and binary operators to its stored flag. In numeric comparisons it reads as 1 for true and
 * 0 for false.
 */
namespace com.calitha.goldparser
{
	public class pBool : Value
	{
		public bool boolValue;

		public pBool(bool toSet)
		{
			boolValue = toSet;
		}

		public override Value Evaluate()
		{
		  Value v = this;
		  return v;
		}

		public override Value Evaluate(UnaryExpression op)
		{
			return(Utils.CreateValue(op.Evaluate(GetBool())));
		}

		public override Value Evaluate(Value otherValue, BinaryExpression expression)
		{
		  // The receiver's flag is passed as the first bool and otherValue's flag as the second.
		  bool a = otherValue.GetBool();
		  return(Utils.CreateValue(expression.Evaluate(GetBool(), a)));
		}

		public override bool GetBool()
		{
			return(boolValue);
		}

		public override int GetInt()
		{
			if (boolValue)
				return(1);
			else
				return(0);

		}
	}
}
