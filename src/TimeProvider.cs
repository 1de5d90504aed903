/*
 * Time for the game, as the router's PROVIDER_TIME: named timers that count game time up to a
 * limit, the time scale and fixed step, and background timers that fall due at a moment of real
 * (UTC) time. Background timers are kept in PlayerPrefs, so they survive a restart of the game;
 * when one is due it is removed and posted as an event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Legion.Routers;
using jalriNor.Legion.Routers.Action;

public class TimeProvider : AbsSingletonScriptProvider<TimeProvider>
{
	public const string PROVIDER_TIME = "PROVIDER_TIME";
	public const string ACTION_TIMER_GET_TIMER = "ACTION_TIMER_GET_TIMER";
	public const string ACTION_TIMER_GET_BGTIMER = "ACTION_TIMER_GET_BGTIMER";
	public const string ACTION_TIMER_SET_TIMESCALE = "ACTION_TIMER_SET_TIMESCALE";
	public const string ACTION_TIMER_SET_FIXEDDELTA = "ACTION_TIMER_SET_FIXEDDELTA";

	private const string PREF_BGTIMERS = "BG_TIMERS";

	/// <summary>
	/// Counts game time from 0 up to the limit it is started with, telling its listeners each step.
	/// </summary>
	public class Timer
	{
		public enum TimerEvent
		{
			OnStart,
			OnPause,
			OnContinue,
			OnStop,
			OnUpdate,
			OnTimeUp
		}

		public event Action<TimerEvent> onTimerEvent;
		public float currentTime = -1;
		private float limitTime;
		private bool running;

		public float CurrentTime
		{
			get { return currentTime; }
		}

		private void Post(TimerEvent timerEvent)
		{
			if (onTimerEvent != null)
			{
				onTimerEvent(timerEvent);
			}
		}

		public void Start(float limitTime)
		{
			this.limitTime = limitTime;
			currentTime = 0;
			running = true;
			Post(TimerEvent.OnStart);
		}

		public void Pause()
		{
			running = false;
			Post(TimerEvent.OnPause);
		}

		public void Continue()
		{
			running = true;
			Post(TimerEvent.OnContinue);
		}

		public void Stop()
		{
			running = false;
			Post(TimerEvent.OnStop);
		}

		public void Update(float deltaTime)
		{
			if (!running)
			{
				return;
			}
			currentTime += deltaTime;
			Post(TimerEvent.OnUpdate);
			if (currentTime >= limitTime)
			{
				running = false;
				Post(TimerEvent.OnTimeUp);
			}
		}
	}

	/// <summary>
	/// Falls due at a moment of UTC time; the tag says what it is for.
	/// </summary>
	public class BgTimer
	{
		public string key;
		public DateTime time;
		public string tag;

		public string GetTimeStr()
		{
			TimeSpan left = time - DateTime.UtcNow;
			if (left < TimeSpan.Zero)
			{
				left = TimeSpan.Zero;
			}
			return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
		}
	}

	private Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
	private List<BgTimer> bgTimers;

	protected override void RegisterActions()
	{
		RegisterAction(ACTION_TIMER_GET_TIMER, new GetTimerAction(this));
		RegisterAction(ACTION_TIMER_GET_BGTIMER, new GetBgTimerAction(this));
		RegisterAction(ACTION_TIMER_SET_TIMESCALE, new SetTimeScaleAction());
		RegisterAction(ACTION_TIMER_SET_FIXEDDELTA, new SetFixedDeltaAction());
	}

	public Timer GetTimer(string key)
	{
		Timer timer;
		if (!timers.TryGetValue(key, out timer))
		{
			timer = new Timer();
			timers[key] = timer;
		}
		return timer;
	}

	private List<BgTimer> BgTimers
	{
		get
		{
			if (bgTimers == null)
			{
				bgTimers = new List<BgTimer>();
				foreach (string line in PlayerPrefs.GetString(PREF_BGTIMERS, string.Empty).Split('\n'))
				{
					string[] parts = line.Split('\t');
					if (parts.Length == 3)
					{
						bgTimers.Add(new BgTimer { key = parts[0], time = new DateTime(long.Parse(parts[1], CultureInfo.InvariantCulture), DateTimeKind.Utc), tag = parts[2] });
					}
				}
			}
			return bgTimers;
		}
	}

	private void SaveBgTimers()
	{
		List<string> lines = BgTimers.ConvertAll(t => t.key + "\t" + t.time.Ticks.ToString(CultureInfo.InvariantCulture) + "\t" + t.tag);
		PlayerPrefs.SetString(PREF_BGTIMERS, string.Join("\n", lines.ToArray()));
	}

	public BgTimer GetBgTimer(string key)
	{
		return BgTimers.Find(t => t.key == key);
	}

	/// <summary>
	/// Starts (or starts again) the timer named key, due after the given hours, minutes and seconds.
	/// </summary>
	public BgTimer AddOrUpdateBgTimer(string key, int hours, int minutes, int seconds, string tag = "")
	{
		BgTimer bgTimer = GetBgTimer(key);
		if (bgTimer == null)
		{
			bgTimer = new BgTimer { key = key };
			BgTimers.Add(bgTimer);
		}
		bgTimer.time = DateTime.UtcNow + new TimeSpan(hours, minutes, seconds);
		bgTimer.tag = tag ?? string.Empty;
		SaveBgTimers();
		return bgTimer;
	}

	public void RemoveBgTimer(string key)
	{
		if (BgTimers.RemoveAll(t => t.key == key) > 0)
		{
			SaveBgTimers();
		}
	}

	private void Update()
	{
		foreach (Timer timer in new List<Timer>(timers.Values))
		{
			timer.Update(Time.deltaTime);
		}
		foreach (BgTimer bgTimer in BgTimers.FindAll(t => t.time <= DateTime.UtcNow))
		{
			RemoveBgTimer(bgTimer.key);
			Singleton<DoodleLegion>.Instance.EventPost(bgTimer);
		}
	}

	private class GetTimerAction : IAction_Result_0
	{
		private TimeProvider provider;

		public GetTimerAction(TimeProvider provider)
		{
			this.provider = provider;
		}

		public object ActWithResult(params object[] data)
		{
			return provider.GetTimer((string)data[0]);
		}
	}

	private class GetBgTimerAction : IAction_Result_0
	{
		private TimeProvider provider;

		public GetBgTimerAction(TimeProvider provider)
		{
			this.provider = provider;
		}

		public object ActWithResult(params object[] data)
		{
			return provider.GetBgTimer((string)data[0]);
		}
	}

	private class SetTimeScaleAction : IAction_Void_0
	{
		public void Act(params object[] data)
		{
			Time.timeScale = (float)data[0];
		}
	}

	private class SetFixedDeltaAction : IAction_Void_0
	{
		public void Act(params object[] data)
		{
			Time.fixedDeltaTime = (float)data[0];
		}
	}
}
