using System;
using UnityEngine;
using org.critterai.nav;

namespace org.critterai.nav.u3d
{
	public enum NavEventType
	{
		ReachedGoal,
		NewGoal,
		NavFailed,
		NavSuspended,
		NavActivated
	}

	public class NavigationEvent : EventArgs
	{
		public NavEventType navEvent;

		public NavigationEvent(NavEventType navEvent)
		{
			this.navEvent = navEvent;
		}
	}

	/// <summary>
	/// Moves its object straight towards targetPosition at the speed of its group (0 walk,
	/// 1 run, 2 car, 3 sneak), facing the way it goes, and tells OnNavEvent of each new goal
	/// and of the arrival.
	/// </summary>
	public class NormalAgent : MonoBehaviour
	{
		public int agentGroup;

		public float[] groupSpeeds = new float[] { 1.5f, 4f, 10f, 1f };

		public Vector3 targetPosition;

		// The goal being walked to; a different targetPosition starts a new walk.
		public Vector3 lastTargetPositionTmp;

		public float arriveDistance = 0.1f;

		public event EventHandler<NavigationEvent> OnNavEvent;

		private bool moving;

		public void ChangeGroup(int group)
		{
			agentGroup = group;
		}

		/// <summary>
		/// With no navigation mesh here, every point is its own nearest point.
		/// </summary>
		public NavmeshPoint GetNearestPoint(Vector3 position)
		{
			NavmeshPoint navmeshPoint = new NavmeshPoint();
			navmeshPoint.point = position;
			return navmeshPoint;
		}

		private void Awake()
		{
			lastTargetPositionTmp = targetPosition;
		}

		private void OnEnable()
		{
			Post(NavEventType.NavActivated);
		}

		private void OnDisable()
		{
			if (moving)
			{
				Post(NavEventType.NavSuspended);
			}
		}

		private void Update()
		{
			if (targetPosition != lastTargetPositionTmp)
			{
				lastTargetPositionTmp = targetPosition;
				moving = true;
				Post(NavEventType.NewGoal);
			}
			if (!moving)
			{
				return;
			}
			Vector3 position = transform.position;
			Vector3 direction = targetPosition - position;
			direction.y = 0;
			if (direction.sqrMagnitude > 0.0001f)
			{
				transform.rotation = Quaternion.LookRotation(direction);
			}
			float speed = groupSpeeds[Mathf.Clamp(agentGroup, 0, groupSpeeds.Length - 1)];
			transform.position = Vector3.MoveTowards(position, targetPosition, speed * Time.deltaTime);
			if (Vector3.Distance(transform.position, targetPosition) <= arriveDistance)
			{
				moving = false;
				Post(NavEventType.ReachedGoal);
			}
		}

		private void Post(NavEventType navEventType)
		{
			if (OnNavEvent != null)
			{
				OnNavEvent(this, new NavigationEvent(navEventType));
			}
		}
	}
}
