/*
 * After the inherited delay, finds the target spawn item by ID and registers the path under this
 * operator's ID. It puts the target on the first node, facing the second. It then moves the target
 * along the nodes over duration, either through iTween or through its own coroutine. OnComplete
 * runs at the end and is the hook that subclasses override.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

public class PathOperator : AbsOperator
{
    public iTweenPath itweenPath;

	private Transform lookTrans;

	public bool useItween = false;
	public float rotateSpeed = 1;

	public override void WakeUp()
	{
		base.WakeUp();

		// A helper child is created on every wake-up and is used only to work out the facing
		// toward the next node.
		lookTrans = new GameObject("lookTrans").transform;
		lookTrans.parent = this.transform;
		
		SingletonScript<Handler>.Instance.HandleDelay(() =>
		{
			targetItem = SingletonScript<SpawnManager>.Instance.GetSpawnItem(targetId);

			itweenPath.pathName = spawnInfo.ID;
			itweenPath.AddToPath();

			targetItem.gameObject.transform.position = itweenPath.nodes[0];
			targetItem.gameObject.transform.LookAt(itweenPath.nodes[1], Vector3.up);

			if (useItween)
			{
				// Linear, one-shot iTween path movement that faces along the path. At the end,
				// iTween calls OnComplete on this object by name.
				iTween.MoveTo(targetItem.gameObject, iTween.Hash("path", itweenPath.nodes.ToArray(),
					"time", duration,
					"looptype", iTween.LoopType.none,
					"easetype", iTween.EaseType.linear,
					"looktime", 0.1f,
					"orienttopath", true,
					"oncomplete", "OnComplete",
					"oncompletetarget", this.gameObject));
			}
			else
			{
				StartCoroutine(MoveTo());
			}
		}, delay, true);
	}

	private IEnumerator MoveTo()
	{
		var trans = targetItem.gameObject.transform;

		int currentIndex = 0;
		int lastIndex = 0;
		int nextIndex = 0;

		var currentTime = 0f;
		var totalTime = duration;

		// weight[i] is the cumulative distance up to node i+1. For nodes 3 and then 7 units apart,
		// weight is [3,10] and totalWeight is 10.
		var weight = new float[itweenPath.nodes.Count - 1];
		var totalWeight = 0f;
		for (int i = 0 ; i < itweenPath.nodes.Count - 1 ; i++)
		{
			var nodeCurrent = itweenPath.nodes[i];
			var nodeNext = itweenPath.nodes[i + 1];
			totalWeight += Vector3.Distance(nodeCurrent, nodeNext);
			weight[i] = totalWeight;
		}
		while (currentTime <= totalTime)
		{
			// The current segment is set by whichever node lies within 0.1 units of the target.
			// Otherwise the previous indices are kept.
			for (int i = 0 ; i < itweenPath.nodes.Count ; i++)
			{
				var node = itweenPath.nodes[ i ];
				if (Vector3.Distance(trans.position, node) < 0.1f)
				{
					currentIndex = i;
					lastIndex = currentIndex == 0 ? 0 : currentIndex - 1;
					nextIndex = currentIndex == itweenPath.nodes.Count - 1 ? currentIndex : currentIndex + 1;
				}
			}
			var nodeCurrent = itweenPath.nodes[currentIndex];
			var nodeNext = itweenPath.nodes[nextIndex];

			// These give the path fractions at the segment's start and end. With weights [3,10],
			// the first segment spans 0 to 0.3, so timeP 0.15 gives t 0.5. The second spans 0.3 to
			// 1.0, so timeP 0.65 also gives t 0.5.
			var weightLastP = lastIndex == currentIndex ? 0 : weight[lastIndex] / totalWeight;
			var weightCurrentP = weight[Mathf.Min(currentIndex, weight.Length - 1)] / totalWeight;
			var timeP = currentTime / totalTime;

			// Lerp clamps t, so the target holds at the segment end until it comes within reach of
			// that node and the next segment is picked.
			trans.position = Vector3.Lerp(nodeCurrent, nodeNext, (timeP - weightLastP) / (weightCurrentP - weightLastP));
			lookTrans.position = trans.position;
			lookTrans.LookAt(nodeNext, Vector3.up);
			// Eases the facing toward the next node at rotateSpeed rather than snapping.
			trans.rotation = Quaternion.Lerp(trans.rotation, lookTrans.rotation, Time.deltaTime * rotateSpeed);
			currentTime += Time.deltaTime;
			yield return null;
		}
		// Called once after the time runs out, matching the iTween oncomplete callback.
		OnComplete();
	}
	
	public virtual void OnComplete()
	{
		
	}
}
