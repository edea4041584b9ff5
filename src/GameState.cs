using UnityEngine;

public class GameState : MonoBehaviour {
	

	
	// 1是菜单 2是游戏 3是游戏结束 4是检查存储
	public static int state = 2;
	public static int level = 16;
	public static int curLevel = 1;
	 
	public static int playerIndex = 0;
	
	public static int duration = 500;
	
	public static bool bShowFPS = false;
	
	public static bool[] levelComplete=new bool[3];

	public static int starCount;
	public static int gemCount;
	public static int enemyScore;
	public static int gameTime;
	
	// Use this for initialization
	void Start () {
		// Records the current scene so the loader can return to it.
		LoadingScript.levelName = Application.loadedLevelName;
	}
	

	
	
	// Update is called once per frame
	void Update () {
	}
	
}
