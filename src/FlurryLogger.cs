/*
 * The game's analytics events, each sent to the analytics SDK with its parameters.
 */
using System.Collections.Generic;
using jalriNor.Cs;

/// <summary>
/// Each method sends one event whose id is the method's own name, with one parameter; Gold_Spent
/// and Cash_Spent send two.
/// </summary>
public class FlurryLogger : Singleton<FlurryLogger>
{
	/// <summary>
	/// Every event goes out with a new dictionary holding the single key and value.
	/// </summary>
	private void Log(string eventId, string key, string value)
	{
		FlurryAgent.LogEvent(eventId, new Dictionary<string, string> { { key, value } });
	}

	/// <summary>
	/// The event ids and keys are the strings the analytics side sees, so changing one sends the
	/// event under a new name.
	/// </summary>
	public void btn_MainPage(string button) { Log("btn_MainPage", "button", button); }
	public void btn_Mission(string button) { Log("btn_Mission", "button", button); }
	public void btn_Play(string button) { Log("btn_Play", "button", button); }
	public void btn_Weapon(string button) { Log("btn_Weapon", "button", button); }
	/// <summary>
	/// First and retry starts are separate events keyed by the same mission parameter.
	/// </summary>
	public void Mission_First_Start(string missionId) { Log("Mission_First_Start", "mission", missionId); }
	public void Mission_Retry_Start(string missionId) { Log("Mission_Retry_Start", "mission", missionId); }
	public void Achievement(string id) { Log("Achievement", "id", id); }
	public void Daily_Task(string id) { Log("Daily_Task", "id", id); }
	public void open_Vip(string from) { Log("open_Vip", "from", from); }
	public void Weapon(string id) { Log("Weapon", "id", id); }
	public void Tutorial_Start(string tutorial) { Log("Tutorial_Start", "tutorial", tutorial); }
	public void Tutorial_Complete(string tutorial) { Log("Tutorial_Complete", "tutorial", tutorial); }
	public void Download_Start(string id) { Log("Download_Start", "id", id); }
	public void Download_Complete(string id) { Log("Download_Complete", "id", id); }
	public void Gold_Out(string where) { Log("Gold_Out", "where", where); }
	/// <summary>
	/// Count arrives already as a string, as every parameter value here must be.
	/// </summary>
	public void Gold_Spent(string what, string count) { FlurryAgent.LogEvent("Gold_Spent", new Dictionary<string, string> { { "what", what }, { "count", count } }); }
	public void Cash_Out(string where) { Log("Cash_Out", "where", where); }
	public void Cash_Spent(string what, string count) { FlurryAgent.LogEvent("Cash_Spent", new Dictionary<string, string> { { "what", what }, { "count", count } }); }
	/// <summary>
	/// The level is turned into text, since parameter values are strings.
	/// </summary>
	public void VIP(int level) { Log("VIP", "level", level.ToString()); }
}
