/*
 * Boolean and comparison nodes that combine the results of their left and right children into a
 * bool; each tolerates a missing child rather than failing.
 */
namespace jalriNor.Cs.Expressions
{
	public class AndExpressionNode : AbsBoolExpressionNode
	{
		public override bool Result()
		{
			// Short-circuits, so right is not evaluated when left is false. With one child the
			// result is that child's, and with none it is false.
			if (left != null && right != null)
				return left.Result() && right.Result();
			else if (left != null)
				return left.Result();
			else if (right != null)
				return right.Result();
			return false;
		}
	}

	public class OrExpressionNode : AbsBoolExpressionNode
	{
		public override bool Result()
		{
			if (left != null && right != null)
				return left.Result() || right.Result();
			else if (left != null)
				return left.Result();
			else if (right != null)
				return right.Result();
			return false;
		}
	}

	public class NotExpressionNode : AbsBoolExpressionNode
	{
		public override bool Result()
		{
			if (left != null)
				return !left.Result();
			return false;
		}
	}

	public abstract class AbsCompareExpressionNode : AbsExpressionNode<bool, System.IComparable, System.IComparable>
	{
	}

	public class EqualsCompareExpressionNode : AbsCompareExpressionNode
	{
		public override void AddNode(AbsYxExpression node)
		{
			base.AddNode(node);
		}

		public override bool Result()
		{
			// Uses object Equals on the boxed values, so values of different types, such as int 1
			// and float 1.0, are not equal.
			if (left != null && right != null)
				return left.Result().Equals(right.Result());
			return false;
		}
	}

	public class LessThanCompareExpressionNode : AbsCompareExpressionNode
	{
		public override bool Result()
		{
			// CompareTo on built-in types throws ArgumentException when the two values differ in
			// type. A missing left counts as smaller than any right, and a missing right as
			// smaller than any left; the greater-than nodes keep the same rule.
			if (left != null && right != null)
				return left.Result().CompareTo(right.Result()) < 0;
			else if (left != null)
				return false;
			else if (right != null)
				return true;
			return false;
		}
	}

	public class LessThanOrEqualsCompareExpressionNode : AbsCompareExpressionNode
	{
		public override bool Result()
		{
			if (left != null && right != null)
				return left.Result().CompareTo(right.Result()) <= 0;
			else if (left != null)
				return false;
			else if (right != null)
				return true;
			return false;
		}
	}

	public class GreaterThanCompareExpressionNode : AbsCompareExpressionNode
	{
		public override bool Result()
		{
			if (left != null && right != null)
				return left.Result().CompareTo(right.Result()) > 0;
			else if (left != null)
				return true;
			else if (right != null)
				return false;
			return false;
		}
	}

	public class GreaterThanOrEqualsCompareExpressionNode : AbsCompareExpressionNode
	{
		public override bool Result()
		{
			if (left != null && right != null)
				return left.Result().CompareTo(right.Result()) >= 0;
			else if (left != null)
				return true;
			else if (right != null)
				return false;
			return false;
		}
	}
}
