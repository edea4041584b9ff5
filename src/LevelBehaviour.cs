/*
 * Drives a level-select map. On start it finds fifteen "green" objects and fifteen "desert"
 * objects, hides child 4 of each, and through checkStatus gives child 3 a gray-star or lock
 * texture. On a Fire1 press it raycasts from the pointer through mainCamera. When the ray hits a
 * "StarGray" object, it uses the parent's name to pick a level, stores that level in
 * LoadingScript, LevelBtnAction and GameState, and loads the "Loading" scene. Nothing is set up
 * when GameState.level is below 1.
 */
using UnityEngine;

public class LevelBehaviour : MonoBehaviour {


	private int levelPassed;
	private GameObject[] greenhills;
	private GameObject[] desertLs;
	public Texture redTex;
	public Texture startTex;
	public Texture graystarTex;
	public Camera mainCamera;
    Texture2D lockTexture;
	// Use this for initialization
	void Start () {
        levelPassed = GameState.level;
        if (levelPassed< 1)
        {
            // Returning here leaves greenhills and desertLs null, so checkStatus must not run in
            // this case.
            return;
        }
        lockTexture = (Texture2D)Resources.Load("lock_1");
		greenhills =new GameObject[15];
		desertLs = new GameObject[15];
		for(int i=0;i<15;i++)
		{
			string greenName = "green"+(i+1);
			// GameObject.Find returns null for a missing name. Each of the thirty objects must
			// therefore exist and have at least five children, or the next line throws.
			greenhills[i] = GameObject.Find(greenName);
			greenhills[i].transform.GetChild(4).gameObject.renderer.enabled = false;
			
			string desertName = "desert"+(i+1);
			desertLs[i] =GameObject.Find(desertName);
			desertLs[i].transform.GetChild(4).gameObject.renderer.enabled = false;
			Debug.Log(greenhills[i].name);
			Debug.Log(desertLs[i].name);
		}
		checkStatus();
	}


	
	// Update is called once per frame
	void Update () {

		if(Input.GetButtonDown("Fire1"))
		{

			Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
			Debug.Log("321");
			RaycastHit hitInfo;
			if(Physics.Raycast(ray,out hitInfo))
			{
				Debug.Log(hitInfo.transform.name);
				if(hitInfo.transform.name.Equals("StarGray"))
				{

                    Debug.Log(hitInfo.transform.parent.gameObject.name);
                    string name = hitInfo.transform.parent.gameObject.name;
                    if (name.Equals("green1") || name.Equals("green2") || name.Equals("green3"))
                    {
                        if (name.StartsWith("green"))
                        {
                            // "green" has five letters, so "green2" parses to 2 and becomes
                            // "Desert_017".
                            int level = int.Parse(name.Substring(5));
							string levelName = string.Empty;
								levelName = "Desert_0" + (level+15);
                            Debug.Log("levelname = " + levelName);
                            LoadingScript.levelName = levelName;
                            LevelBtnAction.SetCurLevel(levelName);
                            // All three static values are written before LoadLevel switches
                            // scenes.
                            GameState.level = level + 15;
                            Application.LoadLevel("Loading");
                        }
                        else if (name.StartsWith("desert"))
                        {
                            int level = int.Parse(name.Substring(6));
							string levelName = string.Empty;
							// Pads the number to three digits, so 7 gives "Desert_007" and 12
							// gives "Desert_012".
							if(level < 10)
							{
								levelName = "Desert_00" + level;
							}
							else
							{
								levelName = "Desert_0" + level;
							}

                            LoadingScript.levelName = levelName;
                            LevelBtnAction.SetCurLevel(levelName);
                            GameState.level = level;
                            Application.LoadLevel("Loading");
                        }
                    }
				}
			}
		}
	}



	private void checkStatus()
	{

        // A fixed local scale that is applied to every lock icon.
        Vector3 localsize = new Vector3(0.1302986f, 2.684584f, 0.142283f);

        for (int i = 0; i < 15; i++)
        {                   
			(desertLs[i].transform.GetChild(3).gameObject).renderer.material.mainTexture = lockTexture;
			(desertLs[i].transform.GetChild(3).gameObject).transform.localScale = localsize;
            // Only the first three green entries get the gray star, matching the three names that
            // Update accepts. The remaining green entries and all desert entries show the lock.
            if (i < 3)
            {
				(greenhills[i].transform.GetChild(3).gameObject).renderer.material.mainTexture = graystarTex; ;
            }
            else
            {
				(greenhills[i].transform.GetChild(3).gameObject).renderer.material.mainTexture = lockTexture;
				(greenhills[i].transform.GetChild(3).gameObject).transform.localScale = localsize;

            }
        }
	}
}
