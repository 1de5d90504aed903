/*
 * Tracks a daily-reward streak whose per-day states are stored in PlayerPrefs as a comma-separated
 * list under the key plus "_daily", with the last check date under the key plus "_time". OnHappen
 * compares now with that date. It opens the next day after one elapsed day or restarts the streak
 * after more. Reward marks an available day as rewarded and calls the subclass's OnReward(int).
 * States are cached in a field and reloaded only when it is null or a refresh is requested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.Achievements
{
	public abstract class AbsDaily : AbsAchievement
	{
		public const string KEY = "Daily";

		protected List<DailyState> dailyStates;

		public enum DailyState
		{
			Unavailable,
			Available,
			Rewarded,
		}

		public abstract int GetDayCount();
		public abstract void OnReward(int dayIndex);

		public override string GetKey()
		{
			return KEY;
		}
		
		public override bool OnHappen(object value)
		{
			bool happened = false;
			//Difference of now and last happened in days
			var timeSpan = DateTime.UtcNow - GetLastDateTime();

			// On a first run the stored date defaults to yesterday's midnight, so the whole-day
			// difference is 1. With nothing available or rewarded, day -1 + 1 = 0 is opened. Less
			// than one whole day returns false without changes.
			if ((int)timeSpan.TotalDays == 1)
			{
				//Previous day available.
				var day = GetLastRewardedDay() + 1;
				//End of refresh
				if (day >= GetDayCount())
				{
					//Clear states
					ClearDailyStates();
					// ClearDailyStates stores just "Available" and drops the cache. This reload
					// therefore parses index 0 as Available and sets every other day, whose entry
					// is missing, to Unavailable.
					SetDailyState(0, DailyState.Available);
				}
				else
				{
					//Enable next day
					SetDailyState(day, DailyState.Available);
				}
				happened = true;
				SetLastDateTime();
			}
			else if (((int) timeSpan.TotalDays) > 1)
			{
				//More than previous day
				//Restart the streak
				ClearDailyStates();
				SetDailyState(0, DailyState.Available);
				happened = true;
				SetLastDateTime();
			}
			return happened;
		}

		protected AbsDaily()
		{
		}

		#region EVENTS

		public override void OnReward()
		{
			Reward(GetNewDay());
		}

		#endregion

		public bool Reward(int dayIndex)
		{
			// Rewards only the first available day from 0 up to dayIndex. With states Rewarded,
			// Available, Available and dayIndex 2, day 1 is rewarded and the loop stops.
			for (var i=0;i<=dayIndex;i++)
			{
				if (i >= 0 && i < GetDayCount() && GetDailyState(i) == DailyState.Available)
				{
					SetDailyState(i, DailyState.Rewarded);
					OnReward(i);
					return true;
				}
			}
			return false;
		}
		
		public bool RewardOne(int dayIndex)
		{
			if (dayIndex >= 0 && dayIndex < GetDayCount() && GetDailyState(dayIndex) == DailyState.Available)
			{
				SetDailyState(dayIndex, DailyState.Rewarded);
				OnReward(dayIndex);
				return true;
			}
			return false;
		}

		#region HELPERS

		public static DateTime GetToday()
		{
			var now = DateTime.UtcNow;
			return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
		}
		
		public static DateTime GetYestoday()
		{
			var now = DateTime.UtcNow;
			var today = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
			return today.AddDays(-1);
		}

		public DateTime GetLastDateTime()
		{
			// The date is stored with DateTime.ToString and read back with DateTime.Parse, both
			// using the current culture.
			var time = PlayerPrefs.GetString(GetKey() + "_time", GetYestoday().ToString());
			return DateTime.Parse(time);
		}
		
		public DateTime GetLastDateTime(DateTime serverYestoday)
		{
			var time = PlayerPrefs.GetString(GetKey() + "_time", serverYestoday.ToString());
			return DateTime.Parse(time);
		}

		public void SetLastDateTime()
		{
			SetLastDateTime(GetToday());
		}

		public void SetLastDateTime(DateTime dateTime)
		{
			PlayerPrefs.SetString(GetKey() + "_time", dateTime.ToString());
		}

		public List<DailyState> GetDailyStates(bool refresh)
		{
			if (dailyStates == null || refresh)
			{
				// A missing or short stored list leaves the remaining days Unavailable, since
				// indexing past the split entries throws and is caught.
				var states = PlayerPrefs.GetString(GetKey() + "_daily", DailyState.Unavailable.ToString()).Split(',');
				dailyStates = new List<DailyState>();
				while (dailyStates.Count < GetDayCount())
				{
					dailyStates.Add(DailyState.Unavailable);
				}
				for (var i=0;i<GetDayCount();i++)
				{
					try
					{
						dailyStates[i] = (DailyState)Enum.Parse(typeof(DailyState), states[i]);
					}
					catch (Exception)
					{
						dailyStates[i] = DailyState.Unavailable;
					}
				}
			}
			return dailyStates;
		}
		
		public void SetDailyStates(List<DailyState> dailyStates)
		{
			this.dailyStates = dailyStates;

			var str = string.Empty;
			if (dailyStates != null)
			{
				for (var i = 0; i < dailyStates.Count; i++)
				{
					str += dailyStates[i] + (i == dailyStates.Count - 1 ? string.Empty : ",");
				}
			}
			else
			{
				str += DailyState.Available;
			}
			
			PlayerPrefs.SetString(GetKey() + "_daily", str);
		}

		public void ClearDailyStates()
		{
			SetDailyStates(null);
		}

		public int GetNewDay()
		{
			return GetLastRewardedDay() + 1;
		}

		public int GetLastRewardedDay()
		{
			// Returns the highest index that is Available or Rewarded, or -1 when there is none,
			// so GetNewDay returns 0 for a fresh streak.
			var dayIndex = -1;
			var states = GetDailyStates(false);
			for (var i = states.Count - 1; i >= 0; i--)
			{
				if (states[i] == DailyState.Available
				    || states[i] == DailyState.Rewarded)
				{
					dayIndex = i;
					break;
				}
			}
			return dayIndex;
		}

		public DailyState GetDailyState(int dayIndex)
		{
			return GetDailyStates(false)[dayIndex];
		}

		public virtual void SetDailyState(int dayIndex, DailyState state)
		{
			var dailyStates = GetDailyStates(false);
			dailyStates[dayIndex] = state;
			SetDailyStates(dailyStates);
		}

		public override bool IsDone()
		{
			return false;
		}

		public override void Done()
		{
		}
		
		public override bool IsRewarded()
		{
			return false;
		}

		public override void Rewarded()
		{
		}

		public int GetAvailableDayCount()
		{
			var count = 0;
			var dailyStates = GetDailyStates(false);
			for (var i = dailyStates.Count - 1; i >= 0; i--)
			{
				if (dailyStates[i] == DailyState.Available)
				{
					count++;
				}
			}
			return count;
		}

		#endregion
	}
}
