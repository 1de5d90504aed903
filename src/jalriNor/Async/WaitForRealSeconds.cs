/*
 * Waits frame by frame until the given seconds of real time since startup have passed, so it is
 * unaffected by Time.timeScale.
 */
using System.Collections;
using UnityEngine;

namespace jalriNor.Async
{
	public class WaitForRealSeconds : AbsCustomCoroutine
	{
		private float time;

		public WaitForRealSeconds(float time)
		{
			this.time = time;
		}

		public override IEnumerator CoroutineMethod()
		{
			var start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < start + time)
			{
				yield return null;
			}
		}
	}
}
