/*
 * Watches GameContext keys for a condition built as AbsYxExpression nodes. Literals become
 * ValueNode, and unquoted names become GameContextNode, which reads the live value on each
 * evaluation. StartListening parses, then registers OnKeyChange for each key. The single onTrigger
 * callback runs whenever a key changes while Value() is true.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using jalriNor.Cs;
using jalriNor.Cs.Expressions;
using jalriNor.Utils;

namespace jalriNor.Cs
{
	public class GameContextBoolYxExpression : AbsBoolYxExpression
	{
		public Action onTrigger;
		public List<string> gameContextKeys = new List<string>();
		public List<Type> valueTypes = new List<Type>();

		public GameContextBoolYxExpression(string expressionStr) : base(expressionStr)
		{
		}

		/// <summary>
		/// Names are added to gameContextKeys but not to valueTypes, so valueTypes lists literal
		/// types only.
		/// </summary>
		public override AbsYxExpression DefaultValueNode(string str)
		{
			AbsYxExpression expNode = null;
			if (str.IsBool())
			{
				expNode = new ValueNode(Convert.ToBoolean(str));
				valueTypes.Add(typeof(bool));
			}
			else if (str.ContainsLetter() || str.Contains("\""))
			{
				if (str.Contains("\""))
				{
					expNode = new ValueNode(str.Trim('"'));
					valueTypes.Add(typeof(string));
				}
				else
				{
					expNode = new GameContextNode(str);
					gameContextKeys.Add(str);
				}
			}
			else if (str.IsInteger())
			{
				expNode = new ValueNode(Convert.ToInt32(str));
				valueTypes.Add(typeof(int));
			}
			else
			{
				expNode = new ValueNode(Convert.ToSingle(str));
				valueTypes.Add(typeof(float));
			}

			return expNode;
		}

		/// <summary>
		/// Replaces any earlier callback; only one is held.
		/// </summary>
		public virtual void StartListening(Action onTrigger)
		{
			Parse();
			this.onTrigger = onTrigger;
			for (int i = 0; i < gameContextKeys.Count; i++)
			{
				Singleton<GameContext>.Instance.RegisterKeyListener(gameContextKeys[i], OnKeyChange);
			}
		}

		public virtual void StopListening()
		{
			this.onTrigger = null;
			for (int i = 0; i < gameContextKeys.Count; i++)
			{
				Singleton<GameContext>.Instance.UnregisterKeyListener(gameContextKeys[i], OnKeyChange);
			}
		}

		protected virtual void OnKeyChange(string key, object[] messages)
		{
			if (Value())
			{
				if (onTrigger != null)
					onTrigger();
			}
		}

		public class GameContextNode : AbsValueNode<System.IComparable>
		{
			public string key;

			public GameContextNode(string key)
			{
				this.key = key;
			}

			public override System.IComparable Result()
			{
				var newKey = Parse(key);
				return Singleton<GameContext>.Instance.GetValue(newKey);
			}

			/// <summary>
			/// The pattern matches text between an innermost pair of brackets. Each "[x]" is
			/// replaced by the string of GetValue(x), and the loop repeats until no brackets
			/// remain, so nesting resolves inside out. If key "who" holds 2, "hp[who]" becomes
			/// "hp2".
			/// </summary>
			public static string Parse(string str)
			{
				var regex = new Regex("(?<=[\\[])[^\\[\\]]*(?=[\\]])");
				MatchCollection mc;
				do
				{
					mc = regex.Matches(str);
					foreach (Match m in mc)
					{
						str = str.Replace("[" + m.Value + "]", Singleton<GameContext>.Instance.GetValue(m.Value).ToString());
					}
				} while (mc.Count > 0);

				return str;
			}
		}

		public class ValueNode : AbsValueNode<System.IComparable>
		{
			public System.IComparable value;

			public ValueNode(System.IComparable value)
			{
				this.value = value;
			}

			public override System.IComparable Result()
			{
				return value;
			}
		}
	}
}
