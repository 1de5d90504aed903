/*
 * Base types for expression tree nodes: every node accepts children through AddNode, leaves ignore
 * them, and binary nodes keep a typed left and right child whose Result calls drive evaluation
 * down the tree.
 */
namespace jalriNor.Cs.Expressions
{
	public abstract class AbsYxExpression
	{
		public abstract void AddNode(AbsYxExpression node);
	}

	public abstract class AbsResultNode<TResult> : AbsYxExpression
	{
		public abstract TResult Result();
	}

	public abstract class AbsValueNode<TResult> : AbsResultNode<TResult>
	{
		public override void AddNode(AbsYxExpression node)
		{
		}
	}

	public abstract class AbsExpressionNode<TResult, TLeftResult, TRightResult> : AbsResultNode<TResult>
	{
		public AbsResultNode<TLeftResult> left;

		public AbsResultNode<TRightResult> right;

		public virtual AbsYxExpression Left
		{
			get { return left; }
			set { left = (AbsResultNode<TLeftResult>) value; }
		}

		public virtual AbsYxExpression Right
		{
			get { return right; }
			set { right = (AbsResultNode<TRightResult>) value; }
		}

		/// <summary>
		/// Fills Left first, then Right, and silently ignores any further node. The setters cast,
		/// so a child of the wrong result type throws InvalidCastException.
		/// </summary>
		public override void AddNode(AbsYxExpression node)
		{
			if (Left == null)
			{
				Left = node;
			}
			else if (Right == null)
			{
				Right = node;
			}
		}
	}

	public abstract class
		AbsComparableExpressionNode<TResult, TLeftResult, TRightResult> : AbsExpressionNode<TResult, TLeftResult,
			TRightResult>
		where TResult : System.IComparable
		where TLeftResult : System.IComparable
		where TRightResult : System.IComparable
	{
	}

	public abstract class AbsBoolExpressionNode : AbsComparableExpressionNode<bool, bool, bool>
	{
	}
}
