/*
 * Runs the title menu. It collects the scene's buttons into a fixed array, localizes textures and
 * credit labels, places everything relative to the orthographic camera, and turns taps into
 * actions. Taps are matched against per-button hit rectangles that are rebuilt whenever a button
 * moves, so Layout, OnAdShow, OnAdHide and the sound sub-menu coroutine all refresh them after
 * moving buttons. An action fires only when press and release land on the same button. While the
 * About panel is open, bShowAbout blocks every action except its Back button, and Escape closes
 * the panel instead of quitting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class StartMenu : MonoBehaviour
{
    /// <summary>
    /// Modes for Layout; Awake picks CONTINUE_OFF, which also hides the Continue button, when the
    /// play count is below 1.
    /// </summary>
    private const int CONTINUE_ON = 0;
    private const int CONTINUE_OFF = 1;

    /// <summary>
    /// Ids stored in each AnimBody and read back in ExecuteMenu. They run 1 to 9 while the array
    /// slots run 0 to 8, so slot 0 holds KMenuContinue and slot 8 holds KMenuAboutBack; the hit
    /// test returns a slot, never an id.
    /// </summary>
    private const int KMenuContinue = 1;
    private const int KMenuPlay = 2;
    private const int KMenuShop = 3;
    private const int KMenuRank = 4;
    private const int KMenuMusicbg = 5;
    private const int KMenuMusic = 6;
    private const int KMenuSfx = 7;
    private const int KMenuInfo = 8;
    private const int KMenuAboutBack = 9;

    /// <summary>
    /// Positions that OnAdShow and OnAdHide apply to the Rank, Sound and Info buttons; the two
    /// values differ by 2.7 units.
    /// </summary>
    private const float leftButtonsAdShownPosY = -4.8f;
    private const float leftButtonsAdHidePosY = -7.5f;

    
    public GameObject title;
    public GameObject continueBtn;
    public GameObject playBtn;
    public GameObject storeBtn;
    public GameObject rankBtn;
    public GameObject musicBgBtn;
    public GameObject musicBtn;
    public GameObject sfxBtn;
    public GameObject infoBtn;
    public GameObject AboutLayer;
    public GameObject aboutBackBtn;

    public GameObject companyName;
    public GameObject producerLabel;
    public GameObject artistLabel;
    public GameObject animatorLabel;
    public GameObject levelLabel;
    public GameObject programmerLabel;
    public GameObject testerLabel;

    public GameObject producerName;
    public GameObject artistName;
    public GameObject animatorName;
    public GameObject levelDName;
    public GameObject programmerName;
    public GameObject testerName;

    /// <summary>
    /// Indexed in pairs by language, Chinese first: 0/1 title, 2/3 Continue, 4/5 Play, 6/7 Store;
    /// then 8/9 music on/off and 10/11 sfx on/off.
    /// </summary>
    public Texture[] tex;
    public Camera camera;

    /// <summary>
    /// Slot order is fixed by Awake; the optional Store, Info and About Back buttons leave null
    /// slots when they are absent from the scene.
    /// </summary>
    private AnimBody[] btns;
    /// <summary>
    /// Slot under the pointer at press time, or -1 when no press is pending.
    /// </summary>
    private int pressedItem = -1;
    private int lang;
    private bool gameCenterLoggedIn;
    private bool isMusicSubMenuActive;
    /// <summary>
    /// Back button position recorded in Layout before the About panel is turned by 90 degrees; it
    /// is used for the button's hit rect once the panel turns upright.
    /// </summary>
    private Vector3 backbtnPos;

    /// <summary>
    /// Set true as soon as the panel starts opening and false as soon as it starts closing.
    /// </summary>
    private bool bShowAbout;

    /// <summary>
    /// Six entries each, in the order producer, artist, animator, level, programmer, tester.
    /// </summary>
    public String[] creditEn;
    public String[] creditCn;

    public StartMenu()
    {
    }

    void Awake()
    {
        // Continue, Play, Rank, Sound, Music and Sfx are looked up without a null check, so those
        // objects must exist under /Menu Camera.
        btns = new AnimBody[9];
        btns[0] = GameObject.Find("/Menu Camera/Button Continue").GetComponent<AnimBody>();
        btns[0].SetId(KMenuContinue);
        btns[1] = GameObject.Find("/Menu Camera/Button Play").GetComponent<AnimBody>();
        btns[1].SetInitialScale(btns[1].transform.localScale);
        btns[1].SetId(KMenuPlay);
        if (GameObject.Find("/Menu Camera/Button Store")!=null)
        {
            btns[2] = GameObject.Find("/Menu Camera/Button Store").GetComponent<AnimBody>();
            btns[2].SetInitialScale(btns[2].transform.localScale);
            btns[2].SetId(KMenuShop);
        }
        btns[3] = GameObject.Find("/Menu Camera/Button Rank").GetComponent<AnimBody>();
        btns[3].SetId(KMenuRank);
        btns[4] = GameObject.Find("/Menu Camera/Button Sound").GetComponent<AnimBody>();
        btns[4].SetId(KMenuMusicbg);
        btns[5] = GameObject.Find("/Menu Camera/Button Music").GetComponent<AnimBody>();
        btns[5].SetId(KMenuMusic);
        btns[6] = GameObject.Find("/Menu Camera/Button Sfx").GetComponent<AnimBody>();
        btns[6].SetId(KMenuSfx);
        if (GameObject.Find("/Menu Camera/Button Info") != null)
        {
            btns[7] = GameObject.Find("/Menu Camera/Button Info").GetComponent<AnimBody>();
            btns[7].SetId(KMenuInfo);
        }
        if (GameObject.Find("/Menu Camera/About/Button Back") != null)
        {
            btns[8] = GameObject.Find("/Menu Camera/About/Button Back").GetComponent<AnimBody>();
            btns[8].SetId(KMenuAboutBack);
        }

        if (GameData.GetInstance().GetLang() == GameData.LANG_CHN)
        {
            producerLabel.GetComponent<TextMesh>().text = creditCn[0];
            artistLabel.GetComponent<TextMesh>().text = creditCn[1];
            animatorLabel.GetComponent<TextMesh>().text = creditCn[2];
            levelLabel.GetComponent<TextMesh>().text = creditCn[3];
            programmerLabel.GetComponent<TextMesh>().text = creditCn[4];
            testerLabel.GetComponent<TextMesh>().text = creditCn[5];
        }
        else
        {
            producerLabel.GetComponent<TextMesh>().text = creditEn[0];
            artistLabel.GetComponent<TextMesh>().text = creditEn[1];
            animatorLabel.GetComponent<TextMesh>().text = creditEn[2];
            levelLabel.GetComponent<TextMesh>().text = creditEn[3];
            programmerLabel.GetComponent<TextMesh>().text = creditEn[4];
            testerLabel.GetComponent<TextMesh>().text = creditEn[5];

        }

        
        // Layout runs before the About panel is hidden and before ChangeTexture rescales the
        // buttons; hit rect sizes are fixed numbers, so later scale changes do not alter them.
        int playCount = GameData.GetInstance().GetPlayCount();
        Debug.Log("layout Menu awake playcount = "+playCount);
        if (playCount < 1)
        {
            Layout(CONTINUE_OFF);
        }
        else
        {
            Layout(CONTINUE_ON);
        }

        bShowAbout = false;
        AboutLayer.SetActiveRecursively(false); // shut until Info opens it, so Escape quits

        // Icons show the saved settings before the sub-buttons are hidden below.
        if (GameData.GetInstance().IsBgSoundEnable())
        {
            musicBtn.renderer.material.mainTexture = tex[8]; //button music yes
        }
        else
        {
            musicBtn.renderer.material.mainTexture = tex[9]; //button music no
        }

        if (GameData.GetInstance().IsSfxSoundEnable())
        {
            sfxBtn.renderer.material.mainTexture = tex[10]; //button sfx yes
        }
        else
        {
            sfxBtn.renderer.material.mainTexture = tex[11]; //button sfx no
        }
        ChangeTexture();

        // Music and Sfx start hidden and collapsed; the Sound button toggles them through
        // ShowHideMusicSubButtons.
        musicBtn.active = false;
        sfxBtn.active = false;
        isMusicSubMenuActive = false;

        

        // On iOS the Rank button starts dimmed unless the player is already logged in; a login
        // started here may finish later, and Update picks that up.
        if (Application.platform == RuntimePlatform.IPhonePlayer)//for ios
        {
            Debug.Log("game center iphone player..........");
            rankBtn.active = true;
            gameCenterLoggedIn = false;
            if (!GameCenterManager.IsLoggedIn())
            {
                //auto login
                if (GameCenterManager.IsAvailable() && Utils.IsNetworkAvailable())
                {
                    GameCenterManager.Login();
                }
            }
            else
            {
                gameCenterLoggedIn = true;
            }
            UpdateGameCenterButton();
        }
        else//for android
        {
    		Debug.Log("game center android player..........");
            rankBtn.active = false;//don't show game center button
        }

        //unified for android and ios
        AdManager.SetReceiver(gameObject);
    }

    /// <summary>
    /// Picks language-specific textures together with hard-coded scales, because each texture needs
    /// its own proportions. SetInitialScale is then given the new localScale so each AnimBody holds
    /// the scale now in use.
    /// </summary>
    void ChangeTexture()
    {
        if (GameData.GetInstance().GetLang() == GameData.LANG_CHN)
        {
            title.renderer.material.mainTexture = tex[0];//chinese
            continueBtn.renderer.material.mainTexture = tex[2];//chinese
            playBtn.renderer.material.mainTexture = tex[4];//chinese
            storeBtn.renderer.material.mainTexture = tex[6];//chinese

            Vector3 scale = new Vector3(1.247363f, 2.436255f, 1.071952f);
            title.transform.localScale = scale;
            scale = new Vector3(0.60444f, 0.15732f, 0.15732f);
            continueBtn.transform.localScale = scale;
            scale = new Vector3(0.60444f, 0.15732f, 0.15732f);
            playBtn.transform.localScale = scale;
            scale = new Vector3(0.31046f, 0.157f, 0.157f);
            storeBtn.transform.localScale = scale;

        }
        else
        {
            title.renderer.material.mainTexture = tex[1];//english
            continueBtn.renderer.material.mainTexture = tex[3];//english
            playBtn.renderer.material.mainTexture = tex[5];//english
            storeBtn.renderer.material.mainTexture = tex[7];//english

            Vector3 scale = new Vector3(1.443853f, 1f, 0.8883082f);
            title.transform.localScale = scale;
            scale = new Vector3(0.7118726f, 1f, 0.1271201f);
            continueBtn.transform.localScale = scale;
            scale = new Vector3(0.4136721f, 0.60444f, 0.1274687f);
            playBtn.transform.localScale = scale;
            scale = new Vector3(0.4754849f, 0.31046f, 0.1365495f);
            storeBtn.transform.localScale = scale;
        }

        btns[0].SetInitialScale(continueBtn.transform.localScale);
        btns[1].SetInitialScale(playBtn.transform.localScale);
        btns[2].SetInitialScale(storeBtn.transform.localScale);

    }

    /// <summary>
    /// sizeY is the camera's orthographic size, which is the half-height of the view, and sizeX is
    /// the matching half-width. With size 10 on a 960x640 screen, sizeX is 15; a camera at x 0 puts
    /// Continue, Play and Store at x 10.5, Rank at -12, Sound at -9, Info at -6, and the title 4
    /// units above the camera. Only x is set for the buttons; their y comes from the scene.
    /// </summary>
    void Layout(int mode)
    {
        float cx = camera.transform.position.x;
        float cy = camera.transform.position.y;
        float ratio = (float) Screen.width / (float) Screen.height;
        float sizeY = camera.orthographicSize;
        float sizeX = sizeY * ratio;

        Vector3 pos = title.transform.position;
        pos.x = cx;
        pos.y = cy + sizeY * 0.4f;
        title.transform.position = pos;

        // Both modes put the right-hand buttons in one column; CONTINUE_OFF differs only in hiding
        // Continue.
        if (mode == CONTINUE_ON)
        {
            pos = continueBtn.transform.position;
            pos.x = cx + 0.7f * sizeX;
            continueBtn.transform.position = pos;

            pos = playBtn.transform.position;
            pos.x = continueBtn.transform.position.x;
            playBtn.transform.position = pos;

            pos = storeBtn.transform.position;
            pos.x = playBtn.transform.position.x;
            storeBtn.transform.position = pos;
        }
        else if (mode == CONTINUE_OFF)
        {
            pos = continueBtn.transform.position;
            pos.x = cx + sizeX * 0.7f;
            continueBtn.transform.position = pos;
            continueBtn.active = false;

            pos = playBtn.transform.position;
            pos.x = cx + sizeX * 0.7f;
            playBtn.transform.position = pos;

            pos = storeBtn.transform.position;
            pos.x = playBtn.transform.position.x;
            storeBtn.transform.position = pos;
        }

        pos = rankBtn.transform.position;
        pos.x = cx - 0.8f * sizeX;
        rankBtn.transform.position = pos;

        pos = musicBgBtn.transform.position;
        pos.x = rankBtn.transform.position.x + 3f;
        musicBgBtn.transform.position = pos;

        pos = musicBtn.transform.position;
        pos.x = musicBgBtn.transform.position.x;
        musicBtn.transform.position = pos;

        pos = sfxBtn.transform.position;
        pos.x = musicBgBtn.transform.position.x;
        sfxBtn.transform.position = pos;

        pos = infoBtn.transform.position;
        pos.x = musicBgBtn.transform.position.x + 3f;
        infoBtn.transform.position = pos;

        // The panel's local x is set to minus the half-width, and its Back button is placed 0.8 of
        // the half-width right of the camera.
        pos = AboutLayer.transform.localPosition;
        pos.x = sizeX * -1f;
        AboutLayer.transform.localPosition = pos;
        Vector3 aboutBtnPos = aboutBackBtn.transform.position;
        aboutBtnPos.x = cx + 0.8f * sizeX;
        aboutBackBtn.transform.position = aboutBtnPos;
        backbtnPos = aboutBtnPos;


        // Credits stack downward: the company name sits 8 above the camera, the producer label 4
        // below that, and each following label 2 lower; each name shares its label's y. With the
        // camera at y 0 this gives company 8, producer 4, artist 2, animator 0, level -2,
        // programmer -4, tester -6.
        pos = companyName.transform.position;
        pos.x = cx;
        pos.y = cy + 8f;
        companyName.transform.position = pos;

        // Chinese labels start at 0.65 of the half-width left of centre instead of 0.75; Chinese
        // names start left of centre, English names just right of it.
        pos = producerLabel.transform.position;
        if (GameData.GetInstance().GetLang() == GameData.LANG_CHN)
            pos.x = cx - sizeX * 0.65f;
        else
            pos.x = cx - sizeX * 0.75f;
        pos.y = companyName.transform.position.y - 4f;
        producerLabel.transform.position = pos;

        pos = artistLabel.transform.position;
        pos.x = producerLabel.transform.position.x;
        pos.y = producerLabel.transform.position.y - 2f;
        artistLabel.transform.position = pos;

        pos = animatorLabel.transform.position;
        pos.x = producerLabel.transform.position.x;
        pos.y = artistLabel.transform.position.y - 2f;
        animatorLabel.transform.position = pos;

        pos = levelLabel.transform.position;
        pos.x = producerLabel.transform.position.x;
        pos.y = animatorLabel.transform.position.y -2f;
        levelLabel.transform.position = pos;

        pos = programmerLabel.transform.position;
        pos.x = producerLabel.transform.position.x;
        pos.y = levelLabel.transform.position.y -2f;
        programmerLabel.transform.position = pos;

        pos = testerLabel.transform.position;
        pos.x = producerLabel.transform.position.x;
        pos.y = programmerLabel.transform.position.y - 2f;
        testerLabel.transform.position = pos;

        pos = producerName.transform.position;
        if ( GameData.GetInstance().GetLang()== GameData.LANG_CHN)
            pos.x = cx - 0.20f * sizeX;
        else
            pos.x = cx + sizeX * 0.02f;
        pos.y = producerLabel.transform.position.y;
        producerName.transform.position = pos;

        pos = artistName.transform.position;
        pos.x = producerName.transform.position.x;
        pos.y = artistLabel.transform.position.y;
        artistName.transform.position = pos;

        pos = animatorName.transform.position;
        pos.x = producerName.transform.position.x;
        pos.y = animatorLabel.transform.position.y;
        animatorName.transform.position = pos;

        pos = levelDName.transform.position;
        pos.x = producerName.transform.position.x;
        pos.y = levelLabel.transform.position.y;
        levelDName.transform.position = pos;

        pos = programmerName.transform.position;
        pos.x = producerName.transform.position.x;
        pos.y = programmerLabel.transform.position.y;
        programmerName.transform.position = pos;

        pos = testerName.transform.position;
        pos.x = producerName.transform.position.x;
        pos.y = testerLabel.transform.position.y;
        testerName.transform.position = pos;

        // Turned 90 degrees about z while closed; opening in ExecuteMenu turns it back to 0.
        Vector3 layerAngle = AboutLayer.transform.eulerAngles;
        layerAngle.z = 90;
        AboutLayer.transform.eulerAngles = layerAngle;

        // Hit rects come from the positions set above: the wide text buttons get 6.2 by 1.5, Store
        // gets 3.2 by 1.5, and the icons get a 3.1 square.
        if (btns[0] != null)
        {
            btns[0].SetHitRect(Utils.CreateRect(btns[0].transform.position, 6.2f, 1.5f));
        }

        if (btns[1] != null)
        {
            btns[1].SetHitRect(Utils.CreateRect(btns[1].transform.position, 6.2f, 1.5f));
        }

        if (btns[2] != null)
        {
            btns[2].SetHitRect(Utils.CreateRect(btns[2].transform.position, 3.2f, 1.5f));
        }

        if (btns[3] != null)
        {
            btns[3].SetHitRect(Utils.CreateRect(btns[3].transform.position, 3.1f, 3.1f));
        }

        if (btns[4] != null)
        {
            btns[4].SetHitRect(Utils.CreateRect(btns[4].transform.position, 3.1f, 3.1f));
        }

        if (btns[5] != null)
        {
            btns[5].SetHitRect(Utils.CreateRect(btns[5].transform.position, 3.1f, 3.1f));
        }

        if (btns[6] != null)
        {
            btns[6].SetHitRect(Utils.CreateRect(btns[6].transform.position, 3.1f, 3.1f));
        }

        if (btns[7] != null)
        {
            btns[7].SetHitRect(Utils.CreateRect(btns[7].transform.position, 3.1f, 3.1f));
        }

        if (btns[8] != null)
        {
            btns[8].SetHitRect(Utils.CreateRect(btns[8].transform.position, 3.1f, 3.1f));
        }
    }

    void Update()
    {
        // Escape closes the About panel while it is active and quits the application otherwise.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (AboutLayer.active)
            {
                StartCoroutine(AboutLayerCloseAnim());
                bShowAbout = false;
            }
            else
                Application.Quit();
        }

        // Slots with no button keep a default zero-sized Rect, so the rect array stays
        // index-aligned with btns.
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mouse = Utils.MapPoint(Input.mousePosition);

            Rect[] rects = new Rect[btns.Length];
            for (int i = 0; i < rects.Length; i++)
            {
                if (btns[i] != null)
                {
                    rects[i] = btns[i].GetHitRect();
                }
            }

            pressedItem = Utils.HitTest(mouse, rects);
            if (pressedItem >= 0)
            {
                // Click runs on press; the action itself waits for release.
                btns[pressedItem].Click();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (pressedItem >= 0)
            {
                Vector2 mouse = Utils.MapPoint(Input.mousePosition);
                Rect[] rects = new Rect[btns.Length];
                for (int i = 0; i < rects.Length; i++)
                {
                    if (btns[i] != null)
                    {
                        rects[i] = btns[i].GetHitRect();
                    }
                }

                // Releasing over another button or over empty space cancels the action;
                // pressedItem is cleared either way.
                int curItem = Utils.HitTest(mouse, rects);
                if (curItem == pressedItem)
                {
                    ExecuteMenu(pressedItem);
                }
            }
            pressedItem = -1;
        }

        // Catches a Game Center login that finished after Awake, once, and undims the Rank button.
        if (rankBtn.active)//just for ios
        {
            if (!gameCenterLoggedIn && GameCenterManager.IsLoggedIn())
            {
                gameCenterLoggedIn = true;
                UpdateGameCenterButton();
            }
        }
    }

    void OnDestroy()
    {
        AdManager.SetReceiver(null);
    }
     
    /// <summary>
    /// Ad callbacks reach this object because Awake makes it the AdManager receiver, and OnDestroy
    /// clears that. Each callback moves Rank, Sound and Info to the matching constant and rebuilds
    /// their hit rects so taps keep matching the drawn buttons; Music and Sfx are not moved.
    /// </summary>
    public void OnAdShow()
    {
        if (btns[3] != null)
        {
            Utils.SetLocalTransformPosition(btns[3].transform, 1, leftButtonsAdShownPosY);
            btns[3].SetHitRect(Utils.CreateRect(btns[3].transform.position, 3.1f, 3.1f));
        }
        if (btns[4] != null)
        {
            Utils.SetLocalTransformPosition(btns[4].transform, 1, leftButtonsAdShownPosY);
            btns[4].SetHitRect(Utils.CreateRect(btns[4].transform.position, 3.1f, 3.1f));
        }
        
        if (btns[7] != null)
        {
            Utils.SetLocalTransformPosition(btns[7].transform, 1, leftButtonsAdShownPosY);
            btns[7].SetHitRect(Utils.CreateRect(btns[7].transform.position, 3.1f, 3.1f));
        }
    }
    
    public void OnAdHide()
    {
        if (btns[3] != null)
        {
            Utils.SetLocalTransformPosition(btns[3].transform, 1, leftButtonsAdHidePosY);
            btns[3].SetHitRect(Utils.CreateRect(btns[3].transform.position, 3.1f, 3.1f));
        }
        if (btns[4] != null)
        {
            Utils.SetLocalTransformPosition(btns[4].transform, 1, leftButtonsAdHidePosY);
            btns[4].SetHitRect(Utils.CreateRect(btns[4].transform.position, 3.1f, 3.1f));
        }
        if (btns[7] != null)
        {
            Utils.SetLocalTransformPosition(btns[7].transform, 1, leftButtonsAdHidePosY);
            btns[7].SetHitRect(Utils.CreateRect(btns[7].transform.position, 3.1f, 3.1f));
        }
    }
    
    /// <summary>
    /// Maps a slot to its id and runs it. Every action except About Back is ignored while
    /// bShowAbout is true, so taps on buttons behind the open panel do nothing, though the button
    /// sound still plays.
    /// </summary>
    void ExecuteMenu(int idx)
    {
        SoundManager.PlaySound("button");
        
        int id = btns[idx].GetId();
        if (id == KMenuContinue && !bShowAbout)	//continue
        {
            // LoadingScript.levelName carries the target scene into the Loading scene, so it is
            // set before the load.
            LoadingScript.levelName = GameData.GetInstance().GetCurLevelInfo().GetLevelName();
            Application.LoadLevel("Loading");
        }
        else if (id == KMenuPlay && !bShowAbout)//play
        { 
            LoadingScript.levelName = "LevelScene";
            Application.LoadLevel("Loading");
        }
        else if (id == KMenuShop && !bShowAbout)//shop
        {
            LoadingScript.levelName = "Shop";
            Application.LoadLevel("Loading");
        }
        else if (id == KMenuRank && !bShowAbout)//rank
        {
            // Without a login the tap only plays the sound.
            if(gameCenterLoggedIn)
            {
                Debug.Log("Show Leader Board");
                GameCenterManager.ShowLeaderBoard();
            }
        }
        else if (id == KMenuMusicbg && !bShowAbout)
        {
            // Toggled before the coroutine starts; the coroutine reads it again after its
            // animation to see whether a newer tap reversed it.
            isMusicSubMenuActive = !isMusicSubMenuActive;
            StartCoroutine(ShowHideMusicSubButtons(isMusicSubMenuActive));
        }
        else if (id == KMenuMusic && !bShowAbout)
        {
            // SetBgMusic flips and saves the setting; the icon is then chosen from the saved
            // value.
            SetBgMusic();

            if (GameData.GetInstance().IsBgSoundEnable())
            {
                musicBtn.renderer.material.mainTexture = tex[8];
            }
            else
            {
                musicBtn.renderer.material.mainTexture = tex[9];
            }
        }
        else if (id == KMenuSfx && !bShowAbout)
        {
            Debug.Log("KMenuSfx called.....");
            SetFxMusic();

            if (GameData.GetInstance().IsSfxSoundEnable())
            {
                sfxBtn.renderer.material.mainTexture = tex[10];
            }
            else
            {
                sfxBtn.renderer.material.mainTexture = tex[11];
            }
        }
        else if (id == KMenuInfo && !bShowAbout)
        {
            // SetActiveRecursively turns on every child, including the Back button, before the
            // one-second rotation to 0.
            if (!AboutLayer.active)
            {
                AboutLayer.SetActiveRecursively(true);
            }

            iTween.RotateTo(AboutLayer, iTween.Hash("z", 0, "time", 1, "easetype", iTween.EaseType.easeOutBounce));

            // backbtnPos is where Back lands once the panel is upright; the rect Layout gave it
            // was taken while the panel was still turned.
            btns[8].SetHitRect(Utils.CreateRect(backbtnPos, 3.1f, 3.1f));

            bShowAbout = true;

        }
        else if (id == KMenuAboutBack)
        {
            StartCoroutine(AboutLayerCloseAnim());
            bShowAbout = false;
        }
    }

    /// <summary>
    /// Full white when logged in and 40 percent alpha otherwise; does nothing while Rank is hidden,
    /// as on Android.
    /// </summary>
    void UpdateGameCenterButton()
    {
        if (rankBtn.active)//just for ios
        {
            rankBtn.renderer.material.SetColor("_Color",
                gameCenterLoggedIn ? Color.white : new Color(1f, 1f, 1f, 0.4f));
        }
    }

    /// <summary>
    /// Reads the current state, sends the opposite to SoundManager, stores it as 1 for on and 0 for
    /// off, and saves at once.
    /// </summary>
    void SetBgMusic()
    {
        bool isBgSoundOn= GameData.GetInstance().IsBgSoundEnable();

		SoundManager.SetBackSound(!isBgSoundOn);

        GameData.GetInstance().SetBgSound(!isBgSoundOn ? 1 : 0);
        GameData.GetInstance().Save(null);
        
    }

    /// <summary>
    /// The same flip as SetBgMusic, but routed through the static SoundManager.sfSound, which is
    /// then passed to SetSfSound.
    /// </summary>
    void SetFxMusic()
    {
        bool isFxOn = GameData.GetInstance().IsSfxSoundEnable();
		SoundManager.sfSound = !isFxOn;
        SoundManager.SetSfSound(SoundManager.sfSound);

        GameData.GetInstance().SetSfxSound(!isFxOn ? 1 : 0);
        GameData.GetInstance().Save(null);
    }

    /// <summary>
    /// Turns the panel back to 90 degrees and deactivates it only after the one-second tween ends,
    /// so the close plays out; until then AboutLayer.active stays true.
    /// </summary>
    IEnumerator AboutLayerCloseAnim()
    {
        float duration = 1f;
        iTween.RotateTo(AboutLayer, iTween.Hash("z", 90, "time", duration, "easetype", iTween.EaseType.easeOutBounce));
        yield return new WaitForSeconds(duration);
        AboutLayer.SetActiveRecursively(false);
    }

    /// <summary>
    /// Both sub-buttons are disabled during the 0.5-second move. When shown, Sfx ends 6 and Music 3
    /// above the Sound button; when hidden, both slide back onto it. A tap during the move starts a
    /// second coroutine, so after the wait each branch finishes only if isMusicSubMenuActive still
    /// matches its own request, and otherwise leaves the end state to the newer coroutine.
    /// </summary>
    IEnumerator ShowHideMusicSubButtons(bool show)
    {
        btns[5].SetEnabled(false);
        btns[6].SetEnabled(false);
        if (show)
        {
            btns[5].gameObject.active = true;
            btns[6].gameObject.active = true;
            iTween.MoveTo(sfxBtn, iTween.Hash("y", musicBgBtn.transform.position.y + 6f, "time", 0.5, "delay", 0));
            iTween.MoveTo(musicBtn, iTween.Hash("y", musicBgBtn.transform.position.y +3f, "time", 0.5, "delay", 0));
            yield return new WaitForSeconds(0.5f);
            if (isMusicSubMenuActive)
            {
                btns[5].SetEnabled(true);
                btns[6].SetEnabled(true);
                // Rects are rebuilt only here, at the resting positions.
                btns[5].SetHitRect(Utils.CreateRect(btns[5].transform.position, 3.1f, 3.1f));
                btns[6].SetHitRect(Utils.CreateRect(btns[6].transform.position, 3.1f, 3.1f));
            }
        }
        else
        {
            iTween.MoveTo(sfxBtn, iTween.Hash("y", musicBgBtn.transform.position.y, "time", 0.5, "delay", 0));
            iTween.MoveTo(musicBtn, iTween.Hash("y", musicBgBtn.transform.position.y, "time", 0.5, "delay", 0));
            yield return new WaitForSeconds(0.5f);
            if (!isMusicSubMenuActive)
            {
                btns[5].gameObject.active = false;
                btns[6].gameObject.active = false;
            }
        }
    }
      
	
}
