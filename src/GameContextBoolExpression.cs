/*
 * Builds a condition as a System.Linq.Expressions tree over GameContext and caches one instance
 * per condition text. It calls every registered callback whenever a watched key changes while the
 * condition evaluates to true. While parsing, each operand is recorded in values and valueTypes,
 * and unquoted names also go into gameContextKeys. StartListening later uses those keys to
 * register with GameContext.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using jalriNor.Cs;
using jalriNor.Cs.Expressions;
using jalriNor.Utils;

public class GameContextBoolExpression : AbsBoolExpression
{
	public List<string> gameContextKeys = new List<string>();
	public List<Type> valueTypes = new List<Type>();
	public List<string> values = new List<string>();
	public List<Action<string, object[]>> onTriggers = new List<Action<string, object[]>>();
	/// <summary>
	/// Shared by all callers: the same text always returns the same instance, together with its
	/// listener list.
	/// </summary>
	private static readonly Dictionary<string, GameContextBoolExpression> sExpDict = new Dictionary<string, GameContextBoolExpression>();

	public GameContextBoolExpression(string expressionStr) : base(expressionStr)
	{
	}
	public static GameContextBoolExpression Get(string expressionStr)
	{
		GameContextBoolExpression gameContextBoolExpression = null;
		if (!sExpDict.TryGetValue(expressionStr, out gameContextBoolExpression))
		{
			gameContextBoolExpression = new GameContextBoolExpression(expressionStr);
			sExpDict[expressionStr] = gameContextBoolExpression;
		}
		if (!gameContextBoolExpression.parsed)
			gameContextBoolExpression.Parse();
		return gameContextBoolExpression;
	}

	/// <summary>
	/// Checked in the order bool, name, integer, float, so "true" is a literal and "a1" is a name.
	/// Each call appends to values and valueTypes.
	/// </summary>
	public override Expression DefaultValueNode(string str)
	{
		Expression expNode = null;
		values.Add(str);
		if (str.IsBool())
		{
			expNode = Expression.Constant(Convert.ToBoolean(str),typeof(bool));
			valueTypes.Add(typeof(bool));
		}
		else if (str.ContainsLetter() || str.Contains("\""))
		{
			if (str.Contains("\""))
			{
				expNode = Expression.Constant(str.Trim('"'), typeof(string));
				valueTypes.Add(typeof(string));
			}
			else
			{
				ConstantExpression instanceExpression =
					Expression.Constant(Singleton<GameContext>.Instance);
				
				// A name becomes a call on the GameContext singleton, and a method that takes
				// parameters gets the name itself as its argument. If no method is found the node
				// stays null, but the key is still watched.
				MethodInfo methodInfo = Singleton<GameContext>.Instance.GetMethodInfo(str);
				if (methodInfo != null)
				{
					if (methodInfo.GetParameters().Length > 0)
					{
						ConstantExpression keyExpression = 
							Expression.Constant(str);
						expNode =
							Expression.Call(instanceExpression, methodInfo, keyExpression);
					}
					else
					{
						expNode =
							Expression.Call(instanceExpression, methodInfo);
					}
				}
				gameContextKeys.Add(str);
				valueTypes.Add(typeof(string));
			}
		}
		else if (str.IsInteger())
		{
			expNode = Expression.Constant(Convert.ToInt32(str), typeof(int));
			valueTypes.Add(typeof(int));
		}
		else
		{
			// Any other text is read as a float, and text that is not a number throws
			// FormatException.
			expNode = 
				Expression.Constant(Convert.ToSingle(str), typeof(float));
			valueTypes.Add(typeof(float));
		}

		return expNode;
	}

	public virtual void StartListening(Action<string, object[]> onTrigger)
	{
		// Parses before registering, so gameContextKeys is filled by the time the loop reads it.
		Parse();
		if (onTriggers != null)
			onTriggers.Add(onTrigger);
		for (int i = 0; i < gameContextKeys.Count; i++)
		{
			Singleton<GameContext>.Instance.RegisterKeyListener(gameContextKeys[i], OnKeyChange);
		}
	}

	public virtual void StopListening(Action<string, object[]> onTrigger)
	{
		if (onTriggers != null)
			onTriggers.Remove(onTrigger);
		if (onTriggers != null && onTriggers.Count > 0)
			return;
		for (int i = 0; i < gameContextKeys.Count; i++)
		{
			Singleton<GameContext>.Instance.UnregisterKeyListener(gameContextKeys[i], OnKeyChange);
		}
	}

	public void ClearListeners()
	{
		if (onTriggers != null)
			onTriggers.Clear();
	}

	/// <summary>
	/// Any exception while evaluating is swallowed and read as false, so a failing condition never
	/// fires triggers.
	/// </summary>
	public override bool Value()
	{
		try
		{
			return base.Value();
		}
		catch (Exception)
		{
		}

		return false;
	}

	protected virtual void OnKeyChange(string key,object[] messages)
	{
		if (Value())
		{
			if (onTriggers != null)
			{
				for (int i = 0; i < onTriggers.Count; i++)
				{
					var onTrigger = onTriggers[i];
					if (onTrigger != null)
						onTrigger(key,messages);
				}
			}
		}
	}
}
