/*
 * Arithmetic nodes for int and float that unbox (the float nodes convert) both child results,
 * combine them and box the answer back as IComparable.
 */
namespace jalriNor.Cs.Expressions
{
	public abstract class AbsIntExpressionNode : AbsComparableExpressionNode<System.IComparable, System.IComparable,
		System.IComparable>
	{
	}

	public class IntAddExpressionNode : AbsIntExpressionNode
	{
		public override System.IComparable Result()
		{
			// Unboxing needs the exact type, so a float or string child here throws
			// InvalidCastException; the float nodes convert an int child to float.
			return (int) left.Result() + (int) right.Result();
		}
	}

	public class IntSubExpressionNode : AbsIntExpressionNode
	{
		public override System.IComparable Result()
		{
			return (int) left.Result() - (int) right.Result();
		}
	}

	public class IntMulExpressionNode : AbsIntExpressionNode
	{
		public override System.IComparable Result()
		{
			return (int) left.Result() * (int) right.Result();
		}
	}

	public class IntDivExpressionNode : AbsIntExpressionNode
	{
		public override System.IComparable Result()
		{
			var l = (int) left.Result();
			var r = (int) right.Result();
			// Integer division truncates toward zero (7/2 is 3, -7/2 is -3) and throws
			// DivideByZeroException when r is 0, while the float version returns infinity or NaN.
			return l / r;
		}
	}

	public abstract class AbsFloatExpressionNode : AbsComparableExpressionNode<System.IComparable, System.IComparable,
		System.IComparable>
	{
	}

	public class FloatAddExpressionNode : AbsFloatExpressionNode
	{
		public override System.IComparable Result()
		{
			return System.Convert.ToSingle(left.Result()) + System.Convert.ToSingle(right.Result());
		}
	}

	public class FloatSubExpressionNode : AbsFloatExpressionNode
	{
		public override System.IComparable Result()
		{
			return System.Convert.ToSingle(left.Result()) - System.Convert.ToSingle(right.Result());
		}
	}

	public class FloatMulExpressionNode : AbsFloatExpressionNode
	{
		public override System.IComparable Result()
		{
			return System.Convert.ToSingle(left.Result()) * System.Convert.ToSingle(right.Result());
		}
	}

	public class FloatDivExpressionNode : AbsFloatExpressionNode
	{
		public override System.IComparable Result()
		{
			var l = System.Convert.ToSingle(left.Result());
			var r = System.Convert.ToSingle(right.Result());
			return l / r;
		}
	}
}
