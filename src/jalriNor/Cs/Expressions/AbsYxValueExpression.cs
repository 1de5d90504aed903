/*
 * Turns an infix condition string into a tree of AbsYxExpression nodes in one left-to-right pass
 * with two stacks. Operands go straight onto expressionStack. Operators wait on operatorStack
 * until an operator of equal or lower precedence, a closing parenthesis or the end of input forces
 * them to be applied. EvaluateWhile does every reduction: it pops an operator and its operands and
 * pushes the built node back, so the last node left is the root. Subclasses decide what each
 * operand becomes through DefaultValueNode, and Value reads the root after Parse() has stored it
 * in rootNode.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace jalriNor.Cs.Expressions
{
	/// <summary>
	/// expression tree. all nodes must have the same return type TResult.
	/// </summary>
	public abstract class AbsYxValueExpression<TResult>
	{
		public string expressionStr;
		protected readonly Stack<AbsYxExpression> expressionStack = new Stack<AbsYxExpression>();
		protected readonly Stack<string> operatorStack = new Stack<string>();
		protected readonly List<string> parameters = new List<string>();
		public AbsYxExpression rootNode;

		public AbsYxValueExpression(string expressionStr)
		{
			// All spaces are stripped here, so the space branch in Parse only matters when
			// Parse(string) is given other text, and quoted strings cannot hold spaces.
			this.expressionStr = expressionStr.Replace(" ", string.Empty);
		}

		/// <summary>
		/// Called once per operand token, in reading order; the returned node is pushed as a leaf.
		/// </summary>
		public abstract AbsYxExpression DefaultValueNode(string str);

		/// <summary>
		/// Clears the shared stacks first, so one instance must not parse two strings at once.
		/// Returns null for null or empty input. Throws ArgumentException on a character that is
		/// neither operand, operator nor parenthesis. Throws InvalidCastException on an operator
		/// run missing from the table, such as a lone '='.
		/// </summary>
		public virtual AbsYxExpression Parse(string str)
		{
			var result = (AbsYxExpression) null;
			parameters.Clear();
			operatorStack.Clear();
			expressionStack.Clear();
			if (!string.IsNullOrEmpty(str))
			{
				using (var reader = new StringReader(str))
				{
					int i;
					var afterOperand = false;
					while ((i = reader.Peek()) > -1)
					{
						var c = (char) i;
						// The operand test comes first, so a '-' at the start, after an operator or
						// after "(" starts an operand such as a negative number; after an operand
						// or ")" it reaches the operator branch as a subtraction.
						if (IsOperand(c) && !(c == '-' && afterOperand))
						{
							expressionStack.Push(ReadOperand(reader));
							afterOperand = true;
						}
						else if (Operation.IsInDefined(c))
						{
							var operation = ReadOperation(reader);
							afterOperand = false;
							var currentOperation = (Operation) operation;
							// Pops operators of equal or higher precedence, which makes operators
							// left-associative. For "1+2*3" the '*' (2) does not pop '+' (1), so 2
							// and 3 are bound first. For "a>1&&b<2" the '&&' (-1) pops '>' before
							// it is pushed. The "(" test must come before the cast, because
							// casting "(" throws.
							EvaluateWhile(() =>
								operatorStack.Count > 0 &&
								operatorStack.Peek() != "(" &&
								!(currentOperation.Precedence >
								  ((Operation) operatorStack.Peek()).Precedence));

							operatorStack.Push(operation);
						}
						else if (c == '(')
						{
							reader.Read();
							operatorStack.Push("(");
						}
						else if (c == ')')
						{
							reader.Read();
							EvaluateWhile(() => operatorStack.Count > 0 && operatorStack.Peek() != "(");
							// Discards the matching "("; with no "(" on the stack this Pop throws
							// InvalidOperationException, so parentheses must balance.
							operatorStack.Pop();
							afterOperand = true;
						}
						else if (c == ' ')
						{
							reader.Read();
						}
						else
						{
							throw new ArgumentException(string.Format("Encountered invalid character {0}", c),
								"expression");
						}
					}
				}

				// Applies the operators that remain, lowest precedence last, leaving the root on
				// top.
				EvaluateWhile(() => operatorStack.Count > 0 && operatorStack.Peek() != "(");
				result = expressionStack.Peek();
			}

			return result;
		}

		public virtual void Parse()
		{
			rootNode = Parse(expressionStr);
		}

		/// <summary>
		/// Yields default(TResult) before any successful parse, and throws InvalidCastException
		/// when the root's result type is not TResult.
		/// </summary>
		public virtual TResult Value()
		{
			if (rootNode == null) return default(TResult);
			var node = (AbsResultNode<TResult>) rootNode;
			return node.Result();
		}

		/// <summary>
		/// Each operation takes ApplyCount nodes from the top of expressionStack. They come off
		/// right operand first, so the list is reversed to put the left operand at index 0 before
		/// the node is built.
		/// </summary>
		protected void EvaluateWhile(Func<bool> condition)
		{
			while (condition())
			{
				var operation = (Operation) operatorStack.Pop();
				var nodes = new List<AbsYxExpression>();
				for (var j = 0; j < operation.ApplyCount; j++)
				{
					nodes.Add(expressionStack.Pop());
				}

				nodes.Reverse();
				expressionStack.Push(operation.Apply(nodes));
			}
		}

		protected bool IsOperand(char next)
		{
			return char.IsLetterOrDigit(next) || next == '-' || next == '"';
		}

		/// <summary>
		/// Reads the first character without a check, which lets '-' or '"' start a token. It then
		/// takes letters, digits, '.', '_', brackets and quotes, so "hp[slot]" and "-1.5" each
		/// become one operand.
		/// </summary>
		protected AbsYxExpression ReadOperand(TextReader reader)
		{
			var operand = string.Empty + (char) reader.Read();
			int i;
			while ((i = reader.Peek()) > -1)
			{
				var c = (char) i;
				if (char.IsLetterOrDigit(c) || c == '.' || c == '_' || c == '[' || c == ']' || c == '"')
				{
					reader.Read();
					operand += c;
				}
				else
				{
					break;
				}
			}

			return DefaultValueNode(operand);
		}

		/// <summary>
		/// Reads the longest run of operator characters but stops before '+', '-' or '!'. In
		/// "&gt;=-1" the operator is therefore "&gt;=", and "-1" is left for ReadOperand.
		/// </summary>
		protected string ReadOperation(TextReader reader)
		{
			var operation = string.Empty + (char) reader.Read();
			int i;
			while ((i = reader.Peek()) > -1)
			{
				var c = (char) i;
				if (Operation.IsInDefined(c) && !Operation.IsMustStart(c))
				{
					reader.Read();
					operation += c;
				}
				else
				{
					break;
				}
			}

			return operation;
		}

		/// <summary>
		/// Operator table. Precedence is 2 for '*' and '/', 1 for '+' and '-', 0 for comparisons
		/// and -1 for '&amp;&amp;' and '||'. Every operator takes two operands.
		/// </summary>
		internal sealed class Operation
		{
			private static readonly Dictionary<string, Operation> Operations;

			public static readonly Operation Addition = new Operation(1, 2, AddMethod, "Addition");

			public static readonly Operation Subtraction = new Operation(1, 2, SubMethod, "Subtraction");

			public static readonly Operation Multiplication = new Operation(2, 2, MulMethod, "Multiplication");

			public static readonly Operation Division = new Operation(2, 2, DivMethod, "Division");

			public static readonly Operation Equal = new Operation(0, 2, EqualMethod, "Equal");

			public static readonly Operation GreaterThan = new Operation(0, 2, GreaterThanMethod, "GreaterThan");

			public static readonly Operation GreaterThanOrEqual = new Operation(0, 2, GreaterThanOrEqualsMethod,
				"GreaterThanOrEqual");

			public static readonly Operation LessThan = new Operation(0, 2, LessThanMethod, "LessThan");

			public static readonly Operation LessThanOrEqual = new Operation(0, 2, LessThanOrEqualsMethod,
				"LessThanOrEqual");

			public static readonly Operation And = new Operation(-1, 2, AndMethod, "And");

			public static readonly Operation Or = new Operation(-1, 2, OrMethod, "Or");

			public static readonly string InDefined = "+-*/=><&|";

			private readonly int applyCount;
			private readonly string name;
			private readonly Func<List<AbsYxExpression>, AbsYxExpression> operation;
			private readonly int precedence;

			private Operation(int precedence, int applyCount,
				Func<List<AbsYxExpression>, AbsYxExpression>
					operation, string name)
			{
				this.precedence = precedence;
				this.applyCount = applyCount;
				this.operation = operation;
				this.name = name;
			}

			/// <summary>
			/// Static field initializers run before this body, so every Operation instance already
			/// exists when the dictionary is filled.
			/// </summary>
			static Operation()
			{
				var operations = new Dictionary<string, Operation>();
				operations.Add("+", Addition);
				operations.Add("-", Subtraction);
				operations.Add("*", Multiplication);
				operations.Add("/", Division);
				operations.Add("==", Equal);
				operations.Add(">", GreaterThan);
				operations.Add(">=", GreaterThanOrEqual);
				operations.Add("<", LessThan);
				operations.Add("<=", LessThanOrEqual);
				operations.Add("&&", And);
				operations.Add("||", Or);
				Operations = operations;
			}

			public int Precedence
			{
				get { return precedence; }
			}

			public int ApplyCount
			{
				get { return applyCount; }
			}

			public AbsYxExpression Apply(List<AbsYxExpression> nodes)
			{
				return operation(nodes);
			}

			/// <summary>
			/// Tests single characters only; whether a multi-character run is a real operator is
			/// decided by the explicit cast.
			/// </summary>
			public static bool IsInDefined(char c)
			{
				return InDefined.Contains(c.ToString());
			}

			public static bool IsDefined(string operation)
			{
				return Operations.ContainsKey(operation);
			}

			public static bool IsMustStart(char c)
			{
				return c == '-' || c == '+' || c == '!';
			}

			public static AbsYxExpression EqualMethod(List<AbsYxExpression> nodes)
			{
				AbsYxExpression node = new EqualsCompareExpressionNode();
				node.AddNode(nodes[0]);
				node.AddNode(nodes[1]);
				return node;
			}

			public static AbsYxExpression GreaterThanMethod(List<AbsYxExpression> nodes)
			{
				AbsYxExpression node = new GreaterThanCompareExpressionNode();
				node.AddNode(nodes[0]);
				node.AddNode(nodes[1]);
				return node;
			}

			public static AbsYxExpression GreaterThanOrEqualsMethod(List<AbsYxExpression> nodes)
			{
				AbsYxExpression node = new GreaterThanOrEqualsCompareExpressionNode();
				node.AddNode(nodes[0]);
				node.AddNode(nodes[1]);
				return node;
			}

			public static AbsYxExpression LessThanMethod(List<AbsYxExpression> nodes)
			{
				AbsYxExpression node = new LessThanCompareExpressionNode();
				node.AddNode(nodes[0]);
				node.AddNode(nodes[1]);
				return node;
			}

			public static AbsYxExpression LessThanOrEqualsMethod(List<AbsYxExpression> nodes)
			{
				AbsYxExpression node = new LessThanOrEqualsCompareExpressionNode();
				node.AddNode(nodes[0]);
				node.AddNode(nodes[1]);
				return node;
			}


			public static AbsYxExpression AndMethod(List<AbsYxExpression> nodes)
			{
				AbsYxExpression node = new AndExpressionNode();
				node.AddNode(nodes[0]);
				node.AddNode(nodes[1]);
				return node;
			}

			public static AbsYxExpression OrMethod(List<AbsYxExpression> nodes)
			{
				AbsYxExpression node = new OrExpressionNode();
				node.AddNode(nodes[0]);
				node.AddNode(nodes[1]);
				return node;
			}

			/// <summary>
			/// Calls Result on both operands while parsing to pick the node: float if either
			/// current value is a float, else int if either is an int. Other value kinds, or a left
			/// node that is not an AbsResultNode&lt;IComparable&gt;, yield null.
			/// </summary>
			public static AbsYxExpression AddMethod(List<AbsYxExpression> nodes)
			{
				if (nodes[0] is AbsResultNode<IComparable> leftNode)
				{
					var l = leftNode.Result();
					var r = ((AbsResultNode<IComparable>) nodes[1]).Result();
					if (l is float || r is float)
					{
						var node = new FloatAddExpressionNode();
						node.AddNode(nodes[0]);
						node.AddNode(nodes[1]);
						return node;
					}
					else if (l is int || r is int)
					{
						var node = new IntAddExpressionNode();
						node.AddNode(nodes[0]);
						node.AddNode(nodes[1]);
						return node;
					}

					return null;
				}

				return null;
			}

			/// <summary>
			/// Chooses the node by the operands' current values as AddMethod does: float if either
			/// is a float, else int if either is an int; other value kinds yield null. MulMethod and
			/// DivMethod follow the same rule.
			/// </summary>
			public static AbsYxExpression SubMethod(List<AbsYxExpression> nodes)
			{
				var l = (nodes[0] as AbsResultNode<IComparable>)?.Result();
				var r = (nodes[1] as AbsResultNode<IComparable>)?.Result();
				if (!(l is float || r is float) && (l is int || r is int))
				{
					AbsYxExpression node = new IntSubExpressionNode();
					node.AddNode(nodes[0]);
					node.AddNode(nodes[1]);
					return node;
				}
				else if (l is float || r is float)
				{
					AbsYxExpression node = new FloatSubExpressionNode();
					node.AddNode(nodes[0]);
					node.AddNode(nodes[1]);
					return node;
				}

				return null;
			}

			public static AbsYxExpression MulMethod(List<AbsYxExpression> nodes)
			{
				var l = (nodes[0] as AbsResultNode<IComparable>)?.Result();
				var r = (nodes[1] as AbsResultNode<IComparable>)?.Result();
				if (!(l is float || r is float) && (l is int || r is int))
				{
					AbsYxExpression node = new IntMulExpressionNode();
					node.AddNode(nodes[0]);
					node.AddNode(nodes[1]);
					return node;
				}
				else if (l is float || r is float)
				{
					AbsYxExpression node = new FloatMulExpressionNode();
					node.AddNode(nodes[0]);
					node.AddNode(nodes[1]);
					return node;
				}

				return null;
			}

			public static AbsYxExpression DivMethod(List<AbsYxExpression> nodes)
			{
				var l = (nodes[0] as AbsResultNode<IComparable>)?.Result();
				var r = (nodes[1] as AbsResultNode<IComparable>)?.Result();
				if (!(l is float || r is float) && (l is int || r is int))
				{
					AbsYxExpression node = new IntDivExpressionNode();
					node.AddNode(nodes[0]);
					node.AddNode(nodes[1]);
					return node;
				}
				else if (l is float || r is float)
				{
					AbsYxExpression node = new FloatDivExpressionNode();
					node.AddNode(nodes[0]);
					node.AddNode(nodes[1]);
					return node;
				}

				return null;
			}

			/// <summary>
			/// Used for every operator token and stack entry; a string not in the table throws
			/// InvalidCastException.
			/// </summary>
			public static explicit operator Operation(string operation)
			{
				var op = (Operation) null;
				if (Operations.TryGetValue(operation, out op)) return op;
				throw new InvalidCastException();
			}
		}
	}
}
