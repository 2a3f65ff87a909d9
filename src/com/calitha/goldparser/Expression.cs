/*
 * Root of every condition tree: each node evaluates to a Value.
 */
namespace com.calitha.goldparser
{
	public abstract class Expression
	{
	    /// <returns>Returns the value of this expression</returns> 
		public abstract Value Evaluate();
	}
}
