/*
 * Handles the level result screen's buttons. Each one sets LoadingScript.levelName before loading
 * the Loading scene, and all but the shop button play the button sound.
 */
using UnityEngine;

public class ScoreMenu : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void onHomeBtnClick ()
	{
		LoadingScript.levelName="cj";
		SoundManager.PlaySound("button");
		Application.LoadLevel("Loading");
	}
	
	void onRePlayBtnClick ()
	{
		Debug.Log(LoadingScript.levelName);
		SoundManager.PlaySound("button");	
		LoadingScript.levelName = GameData.GetInstance().GetCurLevelInfo().GetLevelName();
		Application.LoadLevel("Loading");
	}
	
	void onNextBtnClick()
	{
		SoundManager.PlaySound("button");
		int curLevelIdx = GameData.GetInstance().GetCurLevelIdx();
		// From level index 29, FinalScene loads only when every level reports status 1. Otherwise,
		// and from any other level, the quest advances and is saved, and the new current level
		// loads.
		if(curLevelIdx == 29)
		{
			bool allLevelsDone = true;
			for(int i=0;i<GameData.GetInstance().GetAllGameLevelInfos().Length;i++)
			{
				if(GameData.GetInstance().GetAllGameLevelInfos()[i].GetStatus() != 1)
				{
					 allLevelsDone = false;
				}
			}
			if(allLevelsDone)
			{
				LoadingScript.levelName="FinalScene";
				Application.LoadLevel("Loading");
				return;
			}
		}
		GameData.GetInstance().AdvanceQuestLevel();
		GameData.GetInstance().Save(null);
		LoadingScript.levelName = GameData.GetInstance().GetCurLevelInfo().GetLevelName();
		Application.LoadLevel("Loading");
	}
	
	void onShopBtnClick()
	{
		// Going to the shop also advances and saves the quest, and it sets ShopMenu.bFromEndScene.
		GameData.GetInstance().AdvanceQuestLevel();
		GameData.GetInstance().Save(null);
		LoadingScript.levelName="Shop";
		ShopMenu.bFromEndScene = true;
		Application.LoadLevel("Loading");
	}
}
