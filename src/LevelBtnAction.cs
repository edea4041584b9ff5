/*
 * Routes level-map button presses to a stage. Each handler writes a level number to
 * GameState.level and a scene name to LoadingScript.levelName, passes that same name to
 * SetCurLevel so GameData records the matching entry, and then opens the Loading scene.
 * SetCurLevel is static, so other map code can register a level without a button instance.
 * onLevelBtnClick is the one handler that touches no level state.
 */
using UnityEngine;

/// <summary>
/// Button handlers; green n sets GameState.level to n + 15 with scene Desert_0(n + 15), and desert
/// n uses level n with a three-digit zero-padded scene name. The level number and scene name must
/// be changed together.
/// </summary>
public class LevelBtnAction : MonoBehaviour {
	// Use this for initialization
	void Start () {
    }
	/// <summary>
	/// Makes the chosen scene GameData's current level, which every screen after the map reads.
	/// </summary>
	public static void SetCurLevel(string levelName)
	{
		// The search compares names with ordinal string equality and does not stop at the first
		// hit. If no entry matches, the current index is left as it was. If two entries share a
		// name, say entries 3 and 7, the later one (7) becomes current.
		GameLevelInfo[] levels = GameData.GetInstance().GetAllGameLevelInfos();
		for (int i = 0; i < levels.Length; i++)
			if (levels[i].GetLevelName() == levelName) GameData.GetInstance().SetCurLevelIndex(i);
	}

	/// <summary>
	/// Goes straight to CharacterScene rather than through Loading, and leaves GameState.level and
	/// LoadingScript.levelName as they were.
	/// </summary>
	public void onLevelBtnClick()
	{

		Application.LoadLevel("CharacterScene");
	}

	public void onGreen1Click()
	{
        // green1 maps to level 16, the first number after the fifteen desert levels.
        GameState.level = 16;
        // Prints 16. This is the only handler that logs the level it sets.
        Debug.Log(GameState.level);
		// The name is stored before SetCurLevel because SetCurLevel is given
		// LoadingScript.levelName. If the two lines were swapped, GameData would register the
		// previously selected scene instead of this one.
		LoadingScript.levelName = "Desert_016";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");
	}
    
	/// <summary>
	/// The remaining green handlers repeat the onGreen1Click steps in the same order. Only the
	/// number and the two matching digits of the scene name change, and those two values must stay
	/// in step.
	/// </summary>
	public void onGreen2Click()
	{
		GameState.level = 17;
		LoadingScript.levelName = "Desert_017";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");
	}
	public void onGreen3Click()
	{
		GameState.level = 18;
		LoadingScript.levelName = "Desert_018";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");  	
	}
    
    /// <summary>
    /// Green4 through green15 get this handler, but the map taps handled in LevelBehaviour reach
    /// only the first three green markers. These methods are therefore the only route to levels 19
    /// to 30 shown here.
    /// </summary>
    public void onGreen4Click()
    {
		GameState.level = 19;
		LoadingScript.levelName = "Desert_019";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    
    public void onGreen5Click()
    {
		GameState.level = 20;
		LoadingScript.levelName = "Desert_020";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    
    public void onGreen6Click()
    { 
		GameState.level = 21;
		LoadingScript.levelName = "Desert_021";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onGreen7Click()
    {
		GameState.level = 22;
		LoadingScript.levelName = "Desert_022";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   		
    }
    public void onGreen8Click()
    {
        GameState.level = 23;
		LoadingScript.levelName = "Desert_023";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onGreen9Click()
    {
        GameState.level = 24;
		LoadingScript.levelName = "Desert_024";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   		
    }
    public void onGreen10Click()
    {
         GameState.level = 25;
		LoadingScript.levelName = "Desert_025";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   		
    }
    public void onGreen11Click()
    {
       GameState.level = 26;
		LoadingScript.levelName = "Desert_026";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onGreen12Click()
    {
       GameState.level = 27;
		LoadingScript.levelName = "Desert_027";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onGreen13Click()
    {
       GameState.level = 28;
		LoadingScript.levelName = "Desert_028";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onGreen14Click()
    {
        GameState.level = 29;
		LoadingScript.levelName = "Desert_029";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onGreen15Click()
    {
		GameState.level = 30;
		LoadingScript.levelName = "Desert_030";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    
    /// <summary>
    /// The desert handlers use levels 1 to 15 and the green ones use 16 to 30, so no two buttons
    /// share a level number or a scene name.
    /// </summary>
    public void onDesert1Click()
    {
		GameState.level = 1;
		LoadingScript.levelName = "Desert_001";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onDesert2Click()
    {
        GameState.level = 2;
		LoadingScript.levelName = "Desert_002";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");        
    }
    public void onDesert3Click()
    {
        GameState.level = 3;
		LoadingScript.levelName = "Desert_003";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onDesert4Click()
    {
       GameState.level = 4;
		LoadingScript.levelName = "Desert_004";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onDesert5Click()
    {
        GameState.level = 5;
		LoadingScript.levelName = "Desert_005";
		SetCurLevel(LoadingScript.levelName);

		Application.LoadLevel("Loading");   	
    }
    public void onDesert6Click()
    {
        GameState.level = 6;
		LoadingScript.levelName = "Desert_006";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onDesert7Click()
    { 
        GameState.level = 7;
		LoadingScript.levelName = "Desert_007";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onDesert8Click()
    {
        GameState.level = 8;
		LoadingScript.levelName = "Desert_008";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onDesert9Click()
    {
        GameState.level = 9;
		LoadingScript.levelName = "Desert_009";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    /// <summary>
    /// From level 10 the padding shrinks to one zero, which keeps the three-digit form. Here
    /// "Desert_010" is "Desert_0" followed by 10.
    /// </summary>
    public void onDesert10Click()
    {
        GameState.level = 10;
		LoadingScript.levelName = "Desert_010";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");           
    }
    public void onDesert11Click()
    {
        GameState.level = 11;
		LoadingScript.levelName = "Desert_011";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onDesert12Click()
    {
        GameState.level = 12;
		LoadingScript.levelName = "Desert_012";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onDesert13Click()
    {
        GameState.level = 13;
		LoadingScript.levelName = "Desert_013";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    public void onDesert14Click()
    {
        GameState.level = 14;
		LoadingScript.levelName = "Desert_014";
		SetCurLevel(LoadingScript.levelName);
		Application.LoadLevel("Loading");   	
    }
    /// <summary>
    /// This is the last desert level. Level 16 and Desert_016 continue the sequence through the
    /// green handlers.
    /// </summary>
    public void onDesert15Click()
    {
        GameState.level = 15;
		LoadingScript.levelName = "Desert_015";
		SetCurLevel(LoadingScript.levelName);
		// As in every handler, the scene switch comes last so that the level number and GameData's
		// current level are already set.
		Application.LoadLevel("Loading");   	
    }
}
