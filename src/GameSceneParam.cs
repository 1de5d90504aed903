/*
 * Defines the parameter objects handed to the main menu and playing scenes. It also provides a
 * fallback that builds a fresh default parameter when none was passed.
 */
using jalriNor.Unity.Scenes;

public class GameSceneParam : ISceneParam {
	public static T GetSceneParamDebug<T>(string sceneName) where T : ISceneParam {
		ISceneParam sceneParam = null;
		switch (sceneName) {
		case "Main":
			sceneParam = new MainSceneParam();
			break;
		case "Playing":
			sceneParam = new PlayingSceneParam();
			break;
		}
		// For "Main" or "Playing" this is a new object with field defaults. Any other name leaves
		// it null.
		return (T)sceneParam;
	}
}



public class MainSceneParam : GameSceneParam {
	public const int STATE_MAIN = 1;
	public const int STATE_MISSION = 2;
	public const int STATE_POWERUPS = 3;
	public const int STATE_UPGRADE = 4;
	public const int STATE_VIP = 5;
	public int nextState = STATE_MAIN;
	public int gunType = 1;
	public jalriNor.Excel.MissionInfo missionInfo;
}



public class PlayingSceneParam : GameSceneParam {
	public jalriNor.Excel.MissionInfo missionInfo;
}
