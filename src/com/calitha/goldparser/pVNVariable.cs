/*
 * Integer operand: either a literal number or a story variable, read once at construction from the
 * data manager, with special variables checked first. Its truth value is value > 0, so 0 and
 * negatives such as -2 count as false while 3 counts as true.
 */
namespace com.calitha.goldparser
{
	public class pVNVariable : Value
	{
		public int variableValue;

		public pVNVariable(int val)
		{
			variableValue = val;
		}
		public pVNVariable(string varName)
		{
			if (VNDataManager.Instance.HasSpecialVariable(varName))
			{
				// int.Parse throws if the stored text is not a whole number, and the same holds
				// for the regular lookup below.
				variableValue = int.Parse(VNDataManager.Instance.GetSpecialVariable(varName));
				return;
			}
			variableValue = int.Parse(VNDataManager.Instance.GetData(varName));
		}
		public override Value Evaluate()
		{
		  return this;
		}
		public override Value Evaluate(UnaryExpression op)
		{
			return (Utils.CreateValue(op.Evaluate(GetBool())));
		}
		public override Value Evaluate(Value right, BinaryExpression op)
		{
		  bool a = right.GetBool();
		  return Utils.CreateValue(op.Evaluate(GetBool(), a));
		}
		public override bool GetBool()
		{
			return (variableValue > 0);
		}
		public override int GetInt()
		{
			return (variableValue);
		}
	}
}
