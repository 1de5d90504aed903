/*
 * Runs command objects on a singleton MonoBehaviour in one of four ways: immediately through a
 * coroutine, after a delay, synchronously for commands that return a value, or through a component
 * on a child object named after the command type. Plain commands can be chained:
 * ExecuteCommandQueue links each one to the next, and a later command only runs when the previous
 * one calls OnExecuteEnd. Exceptions thrown by plain commands are logged rather than propagated.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

using jalriNor.Unity;
using jalriNor.Devs;
using jalriNor.Commands;

public class Commander : SingletonScript<Commander>
{
	#region Execute

	public virtual void Execute(AbsCommand command)
	{
		// The null argument binds to the object overload, not the float one, so the command runs
		// without delay.
		Execute(command, null);
	}

	public virtual void Execute(AbsCommand command, float delay)
	{
		StartCoroutine(StartCommandC(command, null, delay));
	}

	public virtual void Execute(AbsCommand command, object obj)
	{
		// StartCoroutine runs the coroutine up to its first yield at once, so the command executes
		// before this call returns.
		StartCoroutine(StartCommandC(command, obj));
	}
	
	public virtual T Execute<T>(AbsResultCommand<T> command)
	{
		return Execute(command, null);
	}

	public virtual T Execute<T>(AbsResultCommand<T> command, object obj)
	{
		return command.Execute(this, obj);
	}

	public virtual void Execute(Type updateCommandType)
	{
		Execute(updateCommandType, null);
	}

	public virtual void Execute(Type updateCommandType, object obj)
	{
		var updateCommand = FindOrNewUpdateCommand(updateCommandType);
		if (updateCommand != null)
		{
			updateCommand.Execute(this, obj);
		}
	}
	
	/// <summary>
	/// Reuses the child named after the type and its component if they exist, so repeated calls for
	/// the same type share one component and its state. A type that does not derive from
	/// AbsUpdateCommand makes the cast yield null, and the caller then does nothing.
	/// </summary>
	public AbsUpdateCommand FindOrNewUpdateCommand(Type updateCommandType)
	{
		var updateCommandTransform = transform.Find(updateCommandType.Name);
		GameObject updateCommandGameObject = null;
		if (updateCommandTransform == null)
		{
			updateCommandGameObject = new GameObject(updateCommandType.Name);
			updateCommandGameObject.transform.parent = transform;
		}
		else
		{
			updateCommandGameObject = updateCommandTransform.gameObject;
		}

		AbsUpdateCommand result = null;
		if(updateCommandGameObject.GetComponent(updateCommandType) != null)
		{
			result = updateCommandGameObject.GetComponent(updateCommandType) as AbsUpdateCommand;
		}
		else
		{
			result = updateCommandGameObject.AddComponent(updateCommandType) as AbsUpdateCommand;
		}
		return result;
	}

	#endregion

	#region COROUTINES

	public IEnumerator StartCommandC(AbsCommand command, object obj)
	{
		try
		{
			command.Execute(this, obj);
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.E(e);
		}

		yield return null;
	}
	
	public IEnumerator StartCommandC(AbsCommand command, object obj, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		try
		{
			command.Execute(this, obj);
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.E(e);
		}

		yield return null;
	}

	#endregion
	
	#region HANDLERS

	public virtual void ExecuteCommandQueue(params AbsCommand[] commands)
	{
		ExecuteCommandQueue(null, commands);
	}

	/// <summary>
	/// For three commands A, B, C this sets A.nextCommand to B and B.nextCommand to C, then starts
	/// A; an empty array runs nothing.
	/// </summary>
	public virtual void ExecuteCommandQueue(object obj, params AbsCommand[] commands)
	{
		for (var i=0; i<commands.Length-1; i++)
		{
			var command = commands[i];
			var nextCommand = commands[i+1];
			command.nextCommand = nextCommand;
		}
		
		if (commands.Length >= 1)
		{
			Execute(commands[0], obj);
		}
	}

	#endregion
	
	public virtual GameObject GetGameObject<T>()
	{
		var child = transform.Find(typeof(T).Name);
		if (child == null)
		{
			child = new GameObject(typeof(T).Name)
			{
				transform = { parent = transform }
			}.transform;
		}

		return child.gameObject;
	}
}
