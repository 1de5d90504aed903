/*
 * Adds each frame's deltaTime until the total reaches the time; for 0.05 seconds at 0.02 per frame
 * it yields three frames.
 */
using System.Collections;
using UnityEngine;

namespace jalriNor.Async
{
	public class WaitForSecondsByFrame : AbsCustomCoroutine
	{
		private float time;

		public WaitForSecondsByFrame(float time)
		{
			this.time = time;
		}

		public override IEnumerator CoroutineMethod()
		{
			var currentTime = 0f;
			while(time - currentTime > 0)
			{
				currentTime += Time.deltaTime;
				yield return null;
			}
		}
	}
}
