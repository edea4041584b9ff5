/*
 * Lays out and drives the in-level HUD: the pause button, side panels, pause layer, arrow and jump
 * controls, and equipment-card buttons are placed from the camera's orthographic size, and each
 * registers an AnimBody hit rectangle in one btns array. Update turns Escape presses, mouse
 * press-release pairs and touch releases into ExecuteMenu calls, which branch on each button's
 * stored id. Pausing sets Time.timeScale to 0 and slides the panels in, moving the pause-layer hit
 * rects with them. Resuming slides the panels back out and hides them later. While tips show, a
 * set of overlays is spawned and revealed in sequence, then removed by Escape, any release or the
 * know button.
 */
using UnityEngine;
using System.Collections;

public class GameSceneMenu : MonoBehaviour {
	
	/// <summary>
	/// Ids stored with SetId; ExecuteMenu branches on these rather than on array position, so each
	/// id must stay distinct.
	/// </summary>
	private const int KMenuPause = 1;
	private const int KMenuHome = 2;
	private const int KMenuLevel = 3;
	private const int KMenuReplay = 4;
	private const int KMenuResume = 5;
    private const int KMenuKnow = 6;

    /// <summary>
    /// Card ids are consecutive so Awake can assign KEquipCard1 + z to card slot z: slot 0 gets 7
    /// and slot 2 gets 9.
    /// </summary>
    private const int KEquipCard1 = 7;
    private const int KEquipCard2 = 8;
    private const int KEquipCard3 = 9;

    public Camera camera;
	public GameObject leftupPart;
	public GameObject rightupPart;       
	public GameObject pauseBtn;
	public GameObject pauselayer;

    public GameObject arrowPart;
    public GameObject jumpBtn;
    public GameObject[] equipBtns;
    public Texture2D[] equipBtnTexs;

    /// <summary>
    /// Half-extents of the visible area in world units, set by Layout: screenheight is the camera's
    /// orthographic size and screenwidth is that times the aspect ratio.
    /// </summary>
    private float screenwidth;
	private float screenheight;
	private float ratio;
		
	/// <summary>
	/// Index 0 is the pause button, 1 to 4 the pause-layer buttons, 5 the know button (set in Start
	/// only when tips show) and 6 to 8 the card buttons. Update's mouse test scans the first six
	/// and CheckExtraCardUsed the last three.
	/// </summary>
	private AnimBody[] btns;
	public PauseEffect effect;
	private CameraPauseEffect camaraEffect;

    public GameObject tipTimeLife;
    public GameObject tipProgress;
    public GameObject tipStarGem;
    public GameObject tipArrow;
    public GameObject tipJump;
    public GameObject tipKnow;
    public GameObject mask;

    GameObject clockIcon,progressBar,starIcon,arrow,jump;

    AnimBody labelTime, labelProgress,labelStar,labelArrow,labelJump,btnKnow;
	
	/// <summary>
	/// Hidden and shown local y of the pause layer; their difference, 17, is the offset MovePlane
	/// and ExitPlane apply to the pause-layer hit rects.
	/// </summary>
	private float startY;
	private float endY;
    /// <summary>
    /// Static, so it is shared by every instance and keeps its value across scene loads until Awake
    /// sets it again; while true, tips are re-laid out each frame and menu clicks and card buttons
    /// are held back.
    /// </summary>
    public static bool bShowTips;
    private Player player;
    /// <summary>
    /// Escape is handled only while this is true; Awake sets it to true.
    /// </summary>
    public bool bBackKeyFunc;

    /// <summary>
    /// Real time of the last Escape toggle; Update ignores Escape until 2 seconds after it. It
    /// starts at 0, so Escape is also ignored during the first 2 seconds after startup.
    /// </summary>
    private float pressedTime;
    private float lastPressedTime;
    /// <summary>
    /// True while the pause menu is open; it blocks card use and a second pause, and decides
    /// whether Escape pauses or resumes.
    /// </summary>
    private bool bPausePressed;
    private bool bPressedItem;

    /// <summary>
    /// Index into btns of the button hit at mouse press, or -1; the release acts only if it hits
    /// the same index.
    /// </summary>
    private int pressedItem = -1;
	
	void Awake() {
        //UMeng
        if (Application.platform == RuntimePlatform.Android)
        {
            // Reports the current level index as an analytics event through a platform-specific
            // native bridge; other platforms send nothing.
            AndroidPlugin.CallAndroidFunction("onUMengPlayEvent", 
                "" + GameData.GetInstance().GetCurLevelIdx());
        }else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            UMengBinding.UMengOnEvent("play_level",
                GameData.GetInstance().GetCurLevelIdx().ToString());
        }

		// Layout must run before the hit rects below, because each rect is built from the
		// transform position Layout has just set.
		Layout ();
        GameData.GetInstance().accumulatePlayGameCount();
        // init buttons
        btns = new AnimBody[9];

        btns[0] = GameObject.Find("/GUI/PauseBtn").GetComponent<AnimBody>();
        btns[0].SetId(KMenuPause);
        // A hit rect is 3.1 by 3.1 world units, built from the button's position at this moment;
        // it does not follow later moves, so any code that moves a button must reset its rect.
        btns[0].SetHitRect(Utils.CreateRect(btns[0].transform.position, 3.1f, 3.1f));

        btns[1] = GameObject.Find("/GUI/PauseLayer/HomeBtn").GetComponent<AnimBody>();
		btns[1].SetId(KMenuHome);
		btns[1].SetHitRect(Utils.CreateRect(btns[1].transform.position, 3.1f, 3.1f));
		
		btns[2] = GameObject.Find("/GUI/PauseLayer/LevelBtn").GetComponent<AnimBody>();
		btns[2].SetId(KMenuLevel);
		btns[2].SetHitRect(Utils.CreateRect(btns[2].transform.position, 3.1f, 3.1f));
		
		btns[3] = GameObject.Find("/GUI/PauseLayer/ReplayBtn").GetComponent<AnimBody>();
		btns[3].SetId(KMenuReplay);
		btns[3].SetHitRect(Utils.CreateRect(btns[3].transform.position, 3.1f, 3.1f));
		
		btns[4] = GameObject.Find("/GUI/PauseLayer/ResumeBtn").GetComponent<AnimBody>();
		btns[4].SetId(KMenuResume);
		btns[4].SetHitRect(Utils.CreateRect(btns[4].transform.position, 3.1f, 3.1f));
		
        // Card slot z goes to btns[z + 6]. With three cards this fills indices 6, 7 and 8, the
        // slots CheckExtraCardUsed scans.
        for (int z = 0; z < equipBtns.Length; z++)
        {
            int i = z + 6;
            btns[i] = equipBtns[z].GetComponent<AnimBody>();
            btns[i].SetId(KEquipCard1 + z);
            btns[i].SetHitRect(Utils.CreateRect(btns[i].transform.position, 3.1f, 3.1f));
        }
        camaraEffect = GameObject.FindWithTag("MainCamera").GetComponent<CameraPauseEffect>();

      
        // Tips show until the know state is recorded; otherwise any tip objects already in the
        // scene are removed and the flag is cleared.
        if (!GameData.GetInstance().IsKnowPressed())
        {
            bShowTips = true;
        }
        else
        {
            bShowTips = false;
            DismissTip();
        }
        // The player is used for the death check before card use and to run equipped cards.
        player = GameObject.Find("/kwySquirrel").GetComponent<Player>();
        bBackKeyFunc = true;
	}

    void Start()
    {
        // Tip setup runs only when Awake decided to show tips.
        if (bShowTips)
        {
            clockIcon = GameObject.Find("/GUI/GameInfo/Time/ClockIcon");
            progressBar = GameObject.Find("/GUI/GameInfo/ProgressBar");
            starIcon = GameObject.Find("/GUI/GameInfo/Star/StarIcon");
            int lang = GameData.GetInstance().GetLang();
            // Each tip prefab is chosen by language and spawned under /GUI only if an object of
            // that name is not already there; when one exists, the field keeps whatever it already
            // referenced.
            if (lang == GameData.LANG_CHN)
            {
                if (GameObject.Find("/GUI/TipArrow") == null)
                {
                    tipArrow = Instantiate(Resources.Load("GameComponent/TipArrow")) as GameObject;
                    tipArrow.name = "TipArrow";
                    tipArrow.transform.parent = GameObject.Find("/GUI").transform;
                }
                if (GameObject.Find("/GUI/TipIKnow") == null)
                {
                    tipKnow = Instantiate(Resources.Load("GameComponent/TipIKnow")) as GameObject;
                    tipKnow.name = "TipIKnow";
                    tipKnow.transform.parent = GameObject.Find("/GUI").transform;
                }
                if (GameObject.Find("/GUI/TipJump") == null)
                {
                    tipJump = Instantiate(Resources.Load("GameComponent/TipJump")) as GameObject;
                    tipJump.name = "TipJump";
                    tipJump.transform.parent = GameObject.Find("/GUI").transform;
                }
                if (GameObject.Find("/GUI/TipLifeTime") == null)
                {
                    tipTimeLife = Instantiate(Resources.Load("GameComponent/TipLifeTime")) as GameObject;
                    tipTimeLife.name = "TipLifeTime";
                    tipTimeLife.transform.parent = GameObject.Find("/GUI").transform;
                }
                if (GameObject.Find("/GUI/TipProgress") == null)
                {
                    tipProgress = Instantiate(Resources.Load("GameComponent/TipProgress")) as GameObject;
                    tipProgress.name = "TipProgress";
                    tipProgress.transform.parent = GameObject.Find("/GUI").transform;
                }
                if (GameObject.Find("/GUI/TipStarGem") == null)
                {
                    tipStarGem = Instantiate(Resources.Load("GameComponent/TipStarGem")) as GameObject;
                    tipStarGem.name = "TipStarGem";
                    tipStarGem.transform.parent = GameObject.Find("/GUI").transform;
                } 
            }
            else
            {
                if (GameObject.Find("/GUI/TipArrowEn") == null)
                {
                    tipArrow = Instantiate(Resources.Load("GameComponent/TipArrowEn")) as GameObject;
                    tipArrow.name = "TipArrowEn";
                    tipArrow.transform.parent = GameObject.Find("/GUI").transform;
                }
                if (GameObject.Find("/GUI/TipIKnowEn") == null)
                {
                    tipKnow = Instantiate(Resources.Load("GameComponent/TipIKnowEn")) as GameObject;
                    tipKnow.name = "TipIKnowEn";
                    tipKnow.transform.parent = GameObject.Find("/GUI").transform;
                }
                if (GameObject.Find("/GUI/TipJumpEn") == null)
                {
                    tipJump = Instantiate(Resources.Load("GameComponent/TipJumpEn")) as GameObject;
                    tipJump.name = "TipJumpEn";
                    tipJump.transform.parent = GameObject.Find("/GUI").transform;
                }
                if (GameObject.Find("/GUI/TipLifeTimeEn") == null)
                {

                    tipTimeLife = Instantiate(Resources.Load("GameComponent/TipLifeTimeEn")) as GameObject;
                    tipTimeLife.name = "TipLifeTimeEn";
                    tipTimeLife.transform.parent = GameObject.Find("/GUI").transform;
                }
                if (GameObject.Find("/GUI/TipProgressEn") == null)
                {
                    tipProgress = Instantiate(Resources.Load("GameComponent/TipProgressEn")) as GameObject;
                    tipProgress.name = "TipProgressEn";
                    tipProgress.transform.parent = GameObject.Find("/GUI").transform;
                }
                if (GameObject.Find("/GUI/TipStarGemEn") == null)
                {
                    tipStarGem = Instantiate(Resources.Load("GameComponent/TipStarGemEn")) as GameObject;
                    tipStarGem.name = "TipStarGemEn";
                    tipStarGem.transform.parent = GameObject.Find("/GUI").transform;
                }
            }
            // The mask is spawned the same way for both languages and later removed by DismissTip.
            if (GameObject.Find("/GUI/TipMask") == null)
            {
                mask = Instantiate(Resources.Load("GameComponent/TipMask")) as GameObject;
                mask.name = "TipMask";
                mask.active = true;
                mask.transform.parent = GameObject.Find("/GUI").transform;
            }
            // The time, progress and star tips share the time tip's y, 10 units below the clock,
            // and start inactive so that starEx can reveal them. LayoutTip then overrides these
            // three positions every frame while tips show.
            Vector3 pos = tipTimeLife.transform.position;
            pos.x = clockIcon.transform.position.x + 1;
            pos.y = clockIcon.transform.position.y - 10;
            tipTimeLife.transform.position = pos;
            tipTimeLife.SetActiveRecursively(false);
            pos = tipProgress.transform.position;
            pos.x = progressBar.transform.position.x;
            pos.y = tipTimeLife.transform.position.y;
            tipProgress.transform.position = pos;
            tipProgress.SetActiveRecursively(false);
            pos = tipStarGem.transform.position;
            pos.x = starIcon.transform.position.x+ 1;
            pos.y = tipTimeLife.transform.position.y;
            tipStarGem.transform.position = pos;
            tipStarGem.SetActiveRecursively(false);
            // The arrow and jump tips stay active but start 13 units below the arrow control;
            // starEx later raises them by 14.
            pos = tipArrow.transform.position;
            pos.x = arrowPart.transform.position.x +2.5f;
            pos.y = arrowPart.transform.position.y -13;
            tipArrow.transform.position = pos;
            pos = tipJump.transform.position;
            pos.x = jumpBtn.transform.position.x -4.5f;
            pos.y = tipArrow.transform.position.y;
            tipJump.transform.position = pos;
            // The know button is centred on the camera's x, 2 units below the arrow control.
            pos = tipKnow.transform.position;
            pos.x = camera.transform.position.x;
            pos.y = arrowPart.transform.position.y -2;
            tipKnow.transform.position = pos;
           
                // The know button gets a wider rect (6.1 by 3.1) and takes btns[5], which Update's
                // mouse test covers.
                if (tipKnow != null)
                {
                    btns[5] = tipKnow.GetComponent<AnimBody>();
                    btns[5].SetId(KMenuKnow);
                    btns[5].SetHitRect(Utils.CreateRect(btns[5].transform.position, 6.1f, 3.1f));
                    btns[5].SetHitRect(Utils.CreateRect(btns[5].transform.position, 6.1f, 3.1f));
                }
            
            StartCoroutine(starEx());
            
        }
    }

    /// <summary>
    /// After 2 seconds it shows the time tip, then the progress and star tips 0.2 seconds apart,
    /// each with an elastic zoom, and finally slides the arrow and jump tips up by 14 over one
    /// second. WaitForSeconds counts scaled time, so a timeScale of 0 holds the sequence.
    /// </summary>
    IEnumerator starEx()
    {
        yield return new WaitForSeconds(2);
        if (tipTimeLife != null)
        {
            tipTimeLife.SetActiveRecursively(true);
            // If the tips were dismissed during the wait, the tip is destroyed right after being
            // activated.
            if (!bShowTips)
            {
                Destroy(tipTimeLife.gameObject);
            }        
        }
        labelTime = tipTimeLife.GetComponent<AnimBody>();
        labelTime.Zoom(-1, 0.5f, 1, 1.0f, EaseMotionEffect.Elastic, 0, WrapMode.Once);
        yield return new WaitForSeconds(0.2f);
        if (tipProgress != null)
        {
            tipProgress.SetActiveRecursively(true);
            if (!bShowTips)
            {
                Destroy(tipProgress.gameObject);
            }   
        }
        labelProgress = tipProgress.GetComponent<AnimBody>();
        labelProgress.Zoom(-1, 0.5f, 1, 1.0f, EaseMotionEffect.Elastic, 0, WrapMode.Once);
        yield return new WaitForSeconds(0.2f);
        if (tipStarGem != null)
        {
            tipStarGem.SetActiveRecursively(true);
            if (!bShowTips)
            {
                Destroy(tipStarGem.gameObject);
            }
        }
        labelStar = tipStarGem.GetComponent<AnimBody>();
        labelStar.Zoom(-1, 0.5f, 1, 1.0f, EaseMotionEffect.Elastic, 0, WrapMode.Once);
        yield return new WaitForSeconds(0.2f);
        if (tipArrow != null)
        {
            iTween.MoveTo(tipArrow,iTween.Hash("y",tipArrow.transform.position.y+14,"time",1.0f));
        }
        if (tipJump != null)
        {
            iTween.MoveTo(tipJump, iTween.Hash("y", tipArrow.transform.position.y + 14, "time", 1.0f));
        }
    }

    /// <summary>
    /// Re-anchors the three info tips each frame while tips show: x is the icon's x plus 3 (the
    /// bar's own x for the progress tip), y is 5 below the clock, and the progress tip sits 0.5
    /// higher.
    /// </summary>
    void LayoutTip()
    {
        Vector3 pos = tipTimeLife.transform.position;
        pos.x = clockIcon.transform.position.x + 3;
        pos.y = clockIcon.transform.position.y - 5;
        tipTimeLife.transform.position = pos;
        pos = tipProgress.transform.position;
        pos.x = progressBar.transform.position.x;
        pos.y = tipTimeLife.transform.position.y + 0.5f;
        tipProgress.transform.position = pos;
        pos = tipStarGem.transform.position;
        pos.x = starIcon.transform.position.x+3;
        pos.y = tipTimeLife.transform.position.y;
        tipStarGem.transform.position = pos;
    }
       
	/// <summary>
	/// Places HUD parts from the camera's orthographic half-height and the screen aspect. For a
	/// 1280 by 720 screen and size 10, ratio is 1.78 and screenwidth is 17.78, so the pause button
	/// sits at (15.78, 8.5).
	/// </summary>
	void Layout() {

		// pauseBtn		
		screenheight = camera.orthographicSize;
		ratio = (float)Screen.width / Screen.height;
		screenwidth = ratio * screenheight;
		
		float x = screenwidth - 2f;
		float y = screenheight - 1.5f;
		float z = pauseBtn.transform.localPosition.z;
		pauseBtn.transform.localPosition = new Vector3(x, y, z);
		
		// plane
		x = -screenwidth + 3f - 10;
		y = screenheight - 2.5f;
		z = leftupPart.transform.localPosition.z;		
		leftupPart.transform.localPosition = new Vector3(x, y, z);
		
		x = screenwidth - 2f + 10;
		y = screenheight - 2.5f;
		z = rightupPart.transform.localPosition.z;		
		rightupPart.transform.localPosition = new Vector3(x, y, z);
        // The pause layer starts at y 20.5 (startY) and slides down to 3.5 (endY) when paused.
        x = -3.5f;
		y = 20.5f;
        startY = y;
		endY = 3.5f;
		z = pauselayer.transform.localPosition.z;
		pauselayer.transform.localPosition = new Vector3(x, y, z);

        // Only x is changed: the arrow control sits 0.65 screen half-widths left of the camera and
        // the jump button 0.7 to the right.
        Vector3 pos = arrowPart.transform.position;
        pos.x = camera.transform.position.x - screenwidth * 0.65f;
        arrowPart.transform.position = pos;

        pos = jumpBtn.transform.position;
        pos.x = camera.transform.position.x + screenwidth * 0.7f;
        jumpBtn.transform.position = pos;
        GameData gameData = GameData.GetInstance();
        // Cards are spaced 3.5 apart, so slots 0, 1 and 2 sit at x -2.25, 1.25 and 4.75. A card
        // value above 0 picks a texture as in UpdateEquipCardBtn; otherwise the Content child's
        // renderer is hidden.
        for (int i = 0; i < equipBtns.Length; i++)
        {
            equipBtns[i].transform.localPosition = new Vector3((i - 1) * 3.5f + 1.25f, equipBtns[i].transform.localPosition.y, equipBtns[i].transform.localPosition.z);
            if (gameData.GetEquippedCard(i) > 0)
            {
                Debug.Log("gameData.GetEquippedCard (i) = " + gameData.GetEquippedCard(i));
                equipBtns[i].transform.Find("Content").renderer.material.mainTexture = equipBtnTexs[gameData.GetEquippedCard(i) - EquipmentInfo.TYPE_EXTRA_FULLBLOOD];
            }
            else
            {
                equipBtns[i].transform.Find("Content").renderer.enabled = false;
            }
        }
	}

    /// <summary>
    /// Refreshes one card button. As in Layout, the texture index is the card value minus 201, so
    /// card 201 uses texture 0, and a value of 0 or less hides the content.
    /// </summary>
    public void UpdateEquipCardBtn(int idx)
    {
        GameData gameData = GameData.GetInstance();
        if (gameData.GetEquippedCard(idx) > 0)
        {
            equipBtns[idx].transform.Find("Content").renderer.material.mainTexture = equipBtnTexs[gameData.GetEquippedCard(idx) - EquipmentInfo.TYPE_EXTRA_FULLBLOOD];
        }
        else
        {
            equipBtns[idx].transform.Find("Content").renderer.enabled = false;
        }       
    }

	// Update is called once per frame
	void Update () {
        if (bShowTips)
        {
            LayoutTip();
        }
            // Escape acts only when back-key handling is on, the camera transition mask is
            // finished and the rolling panel is hidden. While tips show, it only dismisses them.
            // Otherwise it toggles pause and resume, with a 2-second guard in real time so that it
            // still works at timeScale 0.
            if (bBackKeyFunc && CameraTranstion.IsMaskOver()
                && Input.GetKeyDown(KeyCode.Escape) && !RollingMonoNew.bShow)
            {
                if (bShowTips)
                {
                    DismissTip();
                    return;
                }
                float elapsed = Time.realtimeSinceStartup - pressedTime;
                if (elapsed < 2)
                {
                    return;
                }
                if (!bPausePressed)
                {
                    onPauseBtnClick();
                    bPausePressed = true;
                    pressedTime = Time.realtimeSinceStartup;
                }
                else
                {
                    onResumeBtnClick();
                    bPausePressed = false;
                    pressedTime = Time.realtimeSinceStartup;
                }
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 point = Utils.MapPoint(Input.mousePosition);
                // Only the first six entries (btns.Length minus 3) are tested by mouse; the card
                // buttons are handled by touch in CheckExtraCardUsed. A null entry, such as
                // btns[5] when no know button was made, leaves a default zero-sized Rect in its
                // place.
                Rect[] rects = new Rect[btns.Length - 3];
                for (int i = 0; i < rects.Length; i++)
                {
                    if (btns[i] != null)
                    {
                        rects[i] = btns[i].GetHitRect();
                        // Every hit test in this class shifts the stored rect by 5000 in x before
                        // comparing it with a point from Utils.MapPoint, so any new test must
                        // apply the same shift.
                        rects[i].x += 5000;
                    }
                }
                pressedItem = Utils.HitTest(point, rects);
                // The press only plays the button's Click effect; the action waits for the
                // release. This guard blocks the effect while tips or the rolling panel show, but
                // a matching release still reaches ExecuteMenu, which is how the know button works
                // during tips.
                if (pressedItem >= 0 && !RollingMonoNew.bShow && !bShowTips )
                {
                    btns[pressedItem].Click();
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // A tap counts only when the release lands on the button that was pressed, so
                // sliding off cancels it; pressedItem is reset on every release.
                if (pressedItem >= 0)
                {
                    Vector2 point = Utils.MapPoint(Input.mousePosition);
                    Rect[] rects = new Rect[btns.Length - 3];
                    for (int i = 0; i < rects.Length; i++)
                    {
                        if (btns[i] != null)
                        {
                            rects[i] = btns[i].GetHitRect();
                            rects[i].x += 5000;
                        }
                    }
                    int hit = Utils.HitTest(point, rects);
                    if (hit == pressedItem)
                    {
                        ExecuteMenu(pressedItem);
                    }
                }
                pressedItem = -1;
            }

            // Cards can be used only while the player is alive and the game is not paused.
            if (!player.isDead && !bPausePressed)
            {
                CheckExtraCardUsed();
            }
            // Any release while tips show removes them; this runs after the release branch above,
            // so a release on the know button is handled first.
            if (bShowTips)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    DismissTip();
                }
            }
        
    }

    /// <summary>
    /// Tests each touch that ended this frame against the three card rects, btns[6] to btns[8],
    /// with the same 5000 x shift. The first match runs its action and its Click effect and the
    /// scan stops, so at most one card fires per frame.
    /// </summary>
    public void CheckExtraCardUsed()
    {

        Touch[] touches = Input.touches;
        foreach (Touch touch in touches)
        {
            for (int i = btns.Length - 3; i < btns.Length; i++)
            {
                Rect r = btns[i].GetHitRect();
                r.x += 5000;
                if (touch.phase == TouchPhase.Ended &&
                        r.Contains(Utils.MapPoint(touch.position)))
                {
                    ExecuteMenu(i);
                    btns[i].Click();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Reads the stored id of btns[idx] and runs that action. The button sound plays for every id,
    /// even when a guard then blocks the action.
    /// </summary>
    private void ExecuteMenu(int idx)
    {
        int id = btns[idx].GetId();
        SoundManager.PlaySound("button");
        if (id == KMenuPause)
        {
            // Pause is ignored when the game is already paused, while the rolling panel shows, or
            // while tips show.
            if (!bPausePressed && !RollingMonoNew.bShow && !bShowTips)
            {
                onPauseBtnClick();
            }
        }
        else if (id == KMenuHome)
        {
            // The scene load is requested first; the cleanup of empty equipped-card entries and
            // the save still run before this method returns.
            onHomeBtnClick();
            GameData.GetInstance().DelEmptyInEquippedCardArray();
            GameData.GetInstance().Save(null);
        }
        else if (id == KMenuLevel)
        {
            onLevelBtnClick();
            GameData.GetInstance().DelEmptyInEquippedCardArray();
            GameData.GetInstance().Save(null);
        }
        else if (id == KMenuReplay)
        {
            // Replay neither clears the card array nor saves.
            onRePlayBtnClick();
        }
        else if (id == KMenuResume)
        {
            onResumeBtnClick();
        }
        else if (id == KMenuKnow)
        {
            DismissTip();
            // Stores the know flag and saves, after the tips are removed.
            GameData.GetInstance().iTipKnowPressed = 1;
            GameData.GetInstance().Save(null);
        }
        else if (id == KEquipCard1 && !bShowTips)
        {
            // Card buttons act only outside tips. ExecuteEquipCard receives the slot and that
            // slot's card value, and when it returns true, the button is disabled.
            if(player.ExecuteEquipCard(0, GameData.GetInstance().GetEquippedCard(0)))
            {
                equipBtns[0].GetComponent<AnimBody>().SetEnabled(false);
            }
        }
        else if (id == KEquipCard2 && !bShowTips)
        {
            if (player.ExecuteEquipCard(1, GameData.GetInstance().GetEquippedCard(1)))
            {
                equipBtns[1].GetComponent<AnimBody>().SetEnabled(false);
            }
        }
        else if (id == KEquipCard3 && !bShowTips)
        {
            if (player.ExecuteEquipCard(2, GameData.GetInstance().GetEquippedCard(2)))
            {
                equipBtns[2].GetComponent<AnimBody>().SetEnabled(false);
            }
        }
    }

    /// <summary>
    /// Destroys each tip object whose named path exists under /GUI, in either language, through the
    /// field that Start set when it spawned that name, and then clears bShowTips.
    /// </summary>
    void DismissTip()
    {

        
            if (GameObject.Find("/GUI/TipArrow") != null)
            {
                Destroy(tipArrow);
            }
            if (GameObject.Find("/GUI/TipIKnow") != null)
            {
                Destroy(tipKnow);
            }
            if (GameObject.Find("/GUI/TipJump") != null)
            {
                Destroy(tipJump);
            }
            if (GameObject.Find("/GUI/TipLifeTime") != null)
            {
                Destroy(tipTimeLife);
            }
            if (GameObject.Find("/GUI/TipProgress") != null)
            {
                Destroy(tipProgress);
            }
            if (GameObject.Find("/GUI/TipStarGem") != null)
            {
                Destroy(tipStarGem);
            }
            if (GameObject.Find("/GUI/TipMask") != null)
            {
                Destroy(mask);
            }
            if (GameObject.Find("/GUI/TipArrowEn") != null)
            {
                Destroy(tipArrow);
            }
            if (GameObject.Find("/GUI/TipIKnowEn") != null)
            {
                Destroy(tipKnow);
            }
            if (GameObject.Find("/GUI/TipJumpEn") != null)
            {
                Destroy(tipJump);
            }
            if (GameObject.Find("/GUI/TipLifeTimeEn") != null)
            {
                Destroy(tipTimeLife);
            }
            if (GameObject.Find("/GUI/TipProgressEn") != null)
            {
                Destroy(tipProgress);
            }
            if (GameObject.Find("/GUI/TipStarGemEn") != null)
            {
                Destroy(tipStarGem);
            }
            
        bShowTips = false;
    }

    /// <summary>
    /// Pauses the game when the application is paused, but only if no rolling prefab exists, the
    /// level is not over (or no player is set), tips are not showing, the camera mask is finished
    /// and time is not already stopped.
    /// </summary>
    void OnApplicationPause()
    {
        Debug.Log("OnApplicationFocus");
        if (GameObject.Find("RollingPrefab") == null)
        {
            if (player == null || !player.CurLevelIsOver())
            {
                if (!bShowTips)
                {
                    if (CameraTranstion.IsMaskOver())
                    {
                        if (Time.timeScale == 0)
                        {
                            return;
                        }

                        onPauseBtnClick();
                    }
                }
            }

        }
    }

	/// <summary>
	/// Returning early when time is already stopped keeps repeated calls from stacking the relative
	/// slide-in moves.
	/// </summary>
	void onPauseBtnClick() {	
		Debug.Log("onPauseBtnClick");
        if (Time.timeScale == 0)
        {
            return;
        }
		// The groups are activated before the tweens start, so they are visible while sliding in.
		leftupPart.SetActiveRecursively(true);
		rightupPart.SetActiveRecursively(true);
		pauselayer.SetActiveRecursively(true);
		Time.timeScale = 0;
		
		camaraEffect.PauseEffect(0.75f);
		effect.PauseShow();
		
		MovePlane();
		MoveLeftPlane();
		MoveRightPlane();

        bPausePressed = true;
	}

	/// <summary>
	/// Plays the exit effects, slides the panels back and hides the groups 1.1 seconds later so
	/// that they stay visible while leaving; Time.timeScale is not set in this method.
	/// </summary>
	void onResumeBtnClick() {
		camaraEffect.RePauseEffect();
        StartCoroutine(setPauseGroupDeactive());
		
		effect.PauseLayerExit();
		
		ExitPlane();
		ExitRightPlane();
		ExitLeftPlane();

        bPausePressed = false;
	}

    IEnumerator setPauseGroupDeactive()
    {
        yield return new WaitForSeconds(1.1f);
        leftupPart.SetActiveRecursively(false);
        rightupPart.SetActiveRecursively(false);
        pauselayer.SetActiveRecursively(false);
    }
	
	/// <summary>
	/// Each scene change sets timeScale back to 1 and goes through the Loading scene, storing the
	/// target in LoadingScript.levelName; Home targets the scene named cj.
	/// </summary>
	void onHomeBtnClick() {

        Time.timeScale = 1;
        LoadingScript.levelName = "cj";
		Application.LoadLevel("Loading");
	}
	
	void onRePlayBtnClick() {

		Time.timeScale = 1;
        // Replay targets the scene that is currently loaded.
        LoadingScript.levelName = Application.loadedLevelName;
		Application.LoadLevel("Loading");
	}
	
	void onLevelBtnClick() {

		Time.timeScale = 1;
        LoadingScript.levelName = "LevelScene";
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// Loads a fixed scene directly, without the Loading scene or LoadingScript.levelName.
	/// </summary>
	void onNextBtnClick() {

		Time.timeScale = 1;
		Application.LoadLevel("GreenHill_001");
	}
	
	/// <summary>
	/// Slides the pause layer down to endY and moves the rects of btns[1] to btns[4] down by 17,
	/// the layer's travel from 20.5 to 3.5. The rects are built from the buttons' current
	/// positions, which are still at the start, so they already sit where the buttons will end
	/// while the tween runs.
	/// </summary>
	void MovePlane() {
		MiniItween.MoveTo(pauselayer, new Vector3(pauselayer.transform.localPosition.x, endY, pauselayer.transform.localPosition.z),0.4f,0.5f);
        Vector3 pos = btns[1].transform.position;
        pos.y -= 17;
        btns[1].SetHitRect(Utils.CreateRect(pos, 3.1f, 3.1f));

        pos = btns[2].transform.position;
        pos.y -= 17;
        btns[2].SetHitRect(Utils.CreateRect(pos, 3.1f, 3.1f));

        pos = btns[3].transform.position;
        pos.y -= 17;
        btns[3].SetHitRect(Utils.CreateRect(pos, 3.1f, 3.1f));

        pos = btns[4].transform.position;
        pos.y -= 17;
        btns[4].SetHitRect(Utils.CreateRect(pos, 3.1f, 3.1f));
	}
	
	/// <summary>
	/// The move is relative to the current local position, so pause and resume must alternate to
	/// keep the side panels at their two positions.
	/// </summary>
	void MoveLeftPlane() {
		MiniItween.MoveTo(leftupPart, new Vector3(leftupPart.transform.localPosition.x + 10, 
                                                leftupPart.transform.localPosition.y, 
                                                leftupPart.transform.localPosition.z),0.2f,0.5f);
	}
	
	void MoveRightPlane() {
		MiniItween.MoveTo(rightupPart,new Vector3(rightupPart.transform.localPosition.x - 10, 
                                                rightupPart.transform.localPosition.y, 
                                                rightupPart.transform.localPosition.z),0.2f,0.5f);				
	}
	
	/// <summary>
	/// Reverses MovePlane: the layer slides back to startY, and 17 is added to the buttons'
	/// current, shown positions, which puts the rects back at the hidden spot.
	/// </summary>
	void ExitPlane() {        
        MiniItween.MoveTo(pauselayer, new Vector3(pauselayer.transform.localPosition.x, startY, pauselayer.transform.localPosition.z), 0.4f, 0.2f);
        Vector3 pos = btns[1].transform.position;
        pos.y += 17;
        btns[1].SetHitRect(Utils.CreateRect(pos, 3.1f, 3.1f));

        pos = btns[2].transform.position;
        pos.y += 17;
        btns[2].SetHitRect(Utils.CreateRect(pos, 3.1f, 3.1f));

        pos = btns[3].transform.position;
        pos.y += 17;
        btns[3].SetHitRect(Utils.CreateRect(pos, 3.1f, 3.1f));

        pos = btns[4].transform.position;
        pos.y += 17;
        btns[4].SetHitRect(Utils.CreateRect(pos, 3.1f, 3.1f));
	}
	
	/// <summary>
	/// Subtracts the 10 that MoveLeftPlane added, with a shorter final timing value than the
	/// slide-in.
	/// </summary>
	void ExitLeftPlane() {
		MiniItween.MoveTo(leftupPart, new Vector3(leftupPart.transform.localPosition.x - 10,
                                                  leftupPart.transform.localPosition.y,
                                                  leftupPart.transform.localPosition.z),0.2f,0.2f);
	}
	
	/// <summary>
	/// Adds back the 10 that MoveRightPlane subtracted.
	/// </summary>
	void ExitRightPlane() {
		MiniItween.MoveTo(rightupPart,new Vector3(rightupPart.transform.localPosition.x + 10,
                                                 rightupPart.transform.localPosition.y,
                                                 rightupPart.transform.localPosition.z),0.2f,0.2f);
	}
}
