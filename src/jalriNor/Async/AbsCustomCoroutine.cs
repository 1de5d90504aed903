/*
 * Base for objects that Handler and CoroutineStoppable unwrap when yielded, running the enumerator
 * from CoroutineMethod in their place.
 */
using System.Collections;
using UnityEngine;

namespace jalriNor.Async
{
	public abstract class AbsCustomCoroutine
	{
		public abstract IEnumerator CoroutineMethod();
	}
}
