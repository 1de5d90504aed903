/*
 * Connects platform callbacks to game state. Handlers are subscribed on Awake and unsubscribed on
 * OnDestroy. On Awake, a purchase id left under a stored key is replayed. Each purchase is applied
 * 0.4 s later by id range, and the key is then deleted. When the daily record accepts a server
 * time, the UI is unlocked after 1 s, and the daily screen opens if the player is on the main
 * screen and has finished the MainPlay tutorial.
 */
using System;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Unity;

public class SniperUnityHandler : MonoBehaviour
{
	public static bool sIsShowDaily = false;

	private void Awake()
	{
		UnityHandler.Instance.onHandle += OnHandle;
		UnityHandler.Instance.onPurchaseSuccess += OnPurchaseSuccess;
		UnityHandler.Instance.onGetServerTime += OnGetServerTime;

		// -1 means no stored purchase id. Any id of 0 or more is applied again through the same
		// handler.
		int id = PlayerPrefs.GetInt("AAA", -1);

		if (id >= 0)
		{
			OnPurchaseSuccess(id);
		}
	}

	private void OnDestroy()
	{
		UnityHandler.Instance.onHandle -= OnHandle;
		UnityHandler.Instance.onPurchaseSuccess -= OnPurchaseSuccess;
		UnityHandler.Instance.onGetServerTime -= OnGetServerTime;
	}

	private void Start()
	{
	}

	private void OnHandle(UnityHandler.Message message)
	{
		switch (message)
		{
			case UnityHandler.Message.onFullScreenClosed:

				// A full-screen close while the quit screen is showing steps back one screen.
				if (DoodleLegion.Instance.UICurrent().Key().Equals("QuitState"))
				{
					DoodleLegion.Instance.UILast();
				}

				break;
		}
	}

	private void OnPurchaseSuccess(int id)
	{
		Handler.Instance.HandleDelay(() =>
		{
			switch (id)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:

					// Ids 0–5 index the Bucks rows directly. The amount is scaled by the VIP
					// diamond_extra and truncated by the cast, for example a count of 100 with 1.5
					// gives 150.
					Bucks bucks = GameData.Instance.SelectAll<Bucks>()[id];
					GameData.Instance.UpdateItemInfo("item01", (int)(bucks.count * GameData.Instance.GetCurrentVipInfo().diamond_extra), true);
					GameContext.Instance.st_vippoint += bucks.vip_point;

					if (SingletonScript<NGUIManager>.Instance.CurrentState is PaymentState)
					{
						SingletonScript<NGUIManager>.Instance.GetState<PaymentState>().Reset("item01");
					}
					break;

				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:

					// Ids 6–11 map to Golds rows 0–5, for example id 8 reads row 2.
					Golds golds = GameData.Instance.SelectAll<Golds>()[id - 6];
					GameData.Instance.UpdateItemInfo("item02", (int)(golds.count * GameData.Instance.GetCurrentVipInfo().diamond_extra), true);
					GameContext.Instance.st_vippoint += golds.vip_point;

					if (SingletonScript<NGUIManager>.Instance.CurrentState is PaymentState)
					{
						SingletonScript<NGUIManager>.Instance.GetState<PaymentState>().Reset("item02");
					}
					break;

				case 12:
				case 13:
				case 14:

					// Ids 12–14 all grant the package stored under sPurchaseLtoKey. The id is not
					// used to choose which package.
					GameData.Instance.UpdateLtoInfo(GameData.Instance.GetLtoInfoByKey(GameData.sPurchaseLtoKey));

					if (SingletonScript<NGUIManager>.Instance.CurrentState is PaymentState)
					{
						SingletonScript<NGUIManager>.Instance.GetState<PaymentState>().Reset("Package");
					}

					LtoInfo info = GameData.Instance.GetLtoInfo(GameData.sPurchaseLtoKey);
					DoodleLegion.Instance.UINext<RewardState>(info.name, GameData.Instance.GetItemInfos(info));
					break;
			}

			// The stored id is deleted after every handled call, whatever the id was.
			PlayerPrefs.DeleteKey("AAA");
		}, 0.4f, true);
	}

	public void OnGetServerTime(long time)
	{
		// Nothing below runs unless the daily record accepts this server time.
		if (SingletonScript<Global>.Instance.daily.FromServer(time))
		{
			Handler.Instance.HandleDelay(delegate()
			{
				SingletonScript<NGUIManager>.Instance.IsLocked = false;

				if (DoodleLegion.Instance.UICurrent().Key().Equals("MainState"))
				{
					if (SniperTutorialManager.Instance.GetOrNew<MainPlay>().IsDone)
					{
						DoodleLegion.Instance.UINext<DailyState>();
					}
				}
			}, 1f, true);
		}
	}
}
