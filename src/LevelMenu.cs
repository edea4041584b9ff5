/*
 * Drives the level-select screen. Awake finds the "Level NN" indicator objects, applies
 * unlock-all, colours each icon by its saved status and lays out the camera buttons. StartEx then
 * scrolls the camera to the current level and auto-selects it. Update turns mouse input into
 * either a horizontal camera drag, with a fling on release, or a press/click on whatever the ray
 * hits. Clicking a selectable level records its name in levelName and shows one reused info
 * bubble; the Start button later reads that name to load the level through the "Loading" scene.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelMenu : MonoBehaviour
{
    /// <summary>
    /// Indexed by icon state: 0 for status 0, 1 for status 2, 2 for status 1 without every diamond,
    /// 3 for status 1 with every diamond.
    /// </summary>
    public Material[] mtlLevelStatus;
    public GameObject levelBubblePrefab;
    public Texture2D[] texLevelBubbleBg;

    /// <summary>
    /// One indicator object per saved level info, in level order; element i is the scene object
    /// named "Level " plus i + 1 padded to two digits.
    /// </summary>
    private GameObject[] levels;
    private GameObject levelBubble;
    
    /// <summary>
    /// Half-range of camera X, set once in Awake as 33.855 - 10 * width / height; a 16:9 screen
    /// gives about 16.08 and a 4:3 screen about 20.52, so narrower screens may scroll further.
    /// </summary>
    private float cameraBoundary; 
    /// <summary>
    /// Press point in Utils.MapPoint space, used both for the drag threshold and as the drag
    /// origin.
    /// </summary>
    private Vector2 pressedPos;
    private Vector2 scrollStartPos;
    private Vector2 scrollCurPos;
    /// <summary>
    /// Becomes true once the press moves at least 0.5 in X; from then on the release flings the
    /// camera instead of clicking.
    /// </summary>
    private bool scrollStart;
    /// <summary>
    /// Object hit when the press began; a release counts as a click only if it hits this same
    /// transform.
    /// </summary>
    private Transform lastPressedItem;
    /// <summary>
    /// Name of the selected level object, such as "Level 07"; null until a level is chosen, and
    /// read by the Start button.
    /// </summary>
    private string levelName;
    
    private CameraEffect camera;       
    private TouchGestureDetector gesture;

    // anim
    public Texture[] startBtnTex;

    // bubble style
    private struct LevelBubbleStyle {
        /// <summary>
        /// World offset of the bubble from its level indicator; levelPos and scorePos are the local
        /// positions of the two text meshes.
        /// </summary>
        public Vector3 baseOffset;
        public Vector3 levelPos;
        public Vector3 scorePos;
        public LevelBubbleStyle(Vector3 baseOffset, Vector3 levelPos, Vector3 scorePos) {
            this.baseOffset = baseOffset;
            this.levelPos = levelPos;
            this.scorePos = scorePos;
        }
    }

    /// <summary>
    /// Four layouts, chosen per level through levelBubbleStyleProfile; the same index also picks
    /// the texLevelBubbleBg texture.
    /// </summary>
    private LevelBubbleStyle[] levelBubbleStyle = new LevelBubbleStyle[] {
        new LevelBubbleStyle(new Vector3(3.2f, 2.8f, -3f), new Vector3(-0.25f, 1.2f, -0.1f), new Vector3(-0.25f, -0.4f, -0.1f)),
        new LevelBubbleStyle(new Vector3(2.6f, -3.1f, -3f), new Vector3(-0.35f, 0.26f, -0.1f), new Vector3(-0.35f, -1.16f, -0.1f)),
        new LevelBubbleStyle(new Vector3(-1.9f, -2.8f, -3f), new Vector3(-0.15f, 0.26f, -0.1f), new Vector3(-0.15f, -1.16f, -0.1f)),
        new LevelBubbleStyle(new Vector3(-1.9f, 2.75f, -3f), new Vector3(-0.15f, 1.1f, -0.1f), new Vector3(-0.15f, -0.3f, -0.1f))
    }; 

    /// <summary>
    /// One style index (0 to 3) per level index, so it needs an entry for every level that can be
    /// selected.
    /// </summary>
    private int[] levelBubbleStyleProfile = new int[] { 1, 0, 0, 3, 3, 3, 3, 3, 3, 1, 2, 2, 0, 3, 1, 1, 1, 2, 0, 0, 0, 3, 3, 0, 1, 1, 0, 1, 3, 3 };
    
    /// <summary>
    /// Runs before Start, so camera, levels and cameraBoundary are ready when StartEx reads them.
    /// </summary>
    void Awake() {
        camera = GameObject.Find("/Main Camera").GetComponent<CameraEffect>();
        GameLevelInfo[] levelInfos = GameData.GetInstance().GetAllGameLevelInfos();
        
        // 关卡
        levels = new GameObject[levelInfos.Length];
        for (int i = 0; i < levels.Length; i++) {
            // Builds the padded name: i = 6 gives "Level 07", i = 9 gives "Level 10".
            levels[i] = GameObject.Find("/Level Indicator/Level " + (i < 9 ? "0" : string.Empty) + (i + 1));
        }

        // 根据当前纵横比,调整相机的可移动范围        
        cameraBoundary = (33.855f - 10f * Screen.width / Screen.height);
        
        // 获得手势侦测器
        gesture = GetComponent<TouchGestureDetector>();
        
        // 解锁所有关卡
        if (GameData.GetInstance().IsLevelAllUnclocked()) {
            // Only status 0 entries change to 2; the result is saved so it persists past this
            // scene.
            for (int i = 0; i < levelInfos.Length; i++) {
                if (levelInfos[i].GetStatus() == 0) {
                    levelInfos[i].SetStatus(2);
                }
            }
            GameData.GetInstance().Save(null);
        }
        
        // 绘制关卡
        for (int i = 0; i < levels.Length; i++) {
            GameLevelInfo levelInfo = levelInfos[i];
            int status = levelInfo.GetStatus();
            // Status 0 levels get no glow and mtlLevelStatus[0]; TouchItem and ClickItem also
            // refuse to select them.
            if (status == 0) {
                levels[i].transform.Find("Glow").gameObject.active = false;
                levels[i].transform.Find("Icon").renderer.material = mtlLevelStatus[0];
            } else if (status == 2) {
                levels[i].transform.Find("Glow").gameObject.active = false;
                levels[i].transform.Find("Icon").renderer.material = mtlLevelStatus[1];
            } else if (status == 1) {
                // A level counts as fully done when its best diamond count equals the level's
                // total diamond count.
                if (levelInfo.GetBestDiamondNum() == GameData.GetInstance().GetLevelDiamondCount(i)) {
                    AnimBody glow = levels[i].transform.Find("Glow").GetComponent<AnimBody>();
                    glow.gameObject.active = true;
                    // Drawing the rotate, fade and zoom periods at random for each level keeps
                    // several glows from pulsing in step.
                    float rot = UnityEngine.Random.Range(5f, 6f);
                    float fade = UnityEngine.Random.Range(4f, 5f);
                    float zoom = UnityEngine.Random.Range(3f, 4f);
                    glow.Rotate(1, 0, 360, rot, EaseMotionEffect.Linear, 0, WrapMode.Loop);
                    glow.Fade(0.4f, 0.8f, fade, EaseMotionEffect.BackAndForth, 0, WrapMode.Loop);
                    glow.Zoom(-1, 0.8f, 1, zoom, EaseMotionEffect.BackAndForth, 0, WrapMode.Loop);
                    levels[i].transform.Find("Icon").renderer.material = mtlLevelStatus[3];
                } else {
                    levels[i].transform.Find("Glow").gameObject.active = false;
                    levels[i].transform.Find("Icon").renderer.material = mtlLevelStatus[2];
                }
            }
        }

        // 游戏按钮提示语言
        if (GameData.GetInstance().GetLang() == 1) {
            camera.transform.Find("Button Start").gameObject.renderer.material.mainTexture = startBtnTex[1];
        } else {
            camera.transform.Find("Button Start").gameObject.renderer.material.mainTexture = startBtnTex[0];
        }

        // Runs last in Awake because it relies on camera having been found.
        AdjustScreenLayout();
    }    
    
    // Use this for initialization
    void Start() {       
        // The coroutine waits for later frames, which Awake cannot do.
        StartCoroutine(StartEx());
    }
        
    // Update is called once per frame
    void Update() {
        
        // 后退键
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Back key leaves through the loading scene, just as the Return button does.
            LoadingScript.levelName = "cj";
            Application.LoadLevel("Loading");
        }
        
        // On press, any running camera motion is stopped so the drag starts from where the camera
        // really is.
        if (Input.GetMouseButtonDown(0)) {     
            
            Vector2 ipos = Input.mousePosition;
            camera.StopMotion();
         
            // Each press starts out as a potential click; movement in Update can turn it into a
            // scroll.
            scrollStart = false;
            pressedPos = Utils.MapPoint(ipos);
            scrollStartPos = camera.transform.position;   
            
            // 射线       
            Ray ray = Camera.main.ScreenPointToRay(ipos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                lastPressedItem = hit.transform;
                // Gives instant press feedback such as a button bounce or an icon zoom; the real
                // action waits for release.
                TouchItem(lastPressedItem);
            }
      
            if (gesture != null) {
                gesture.ResetGesture(pressedPos);
            }
            
        } else if (Input.GetMouseButton(0)) {
            
            Vector2 ipos = Input.mousePosition;
            Vector2 curPos = Utils.MapPoint(ipos);   
            
            if (!scrollStart) {
                // Only X movement counts, so vertical jitter never turns a tap into a scroll.
                if (Mathf.Abs(curPos.x - pressedPos.x) >= 0.5f) {
                    scrollStart = true;                
                }
            }
            
            if (scrollStart) {
                
                // 滑动背景                
                RestoreItem(lastPressedItem);          
                // Camera X moves against the finger: camera at 0, pressed at 5, now at 3 gives 0 -
                // 3 + 5 = 2, and the result is clamped to the boundary.
                scrollCurPos = ClampScrollPos(scrollStartPos - curPos + pressedPos);                                 
                Vector3 camPos = camera.transform.localPosition;
                // Only X is dragged; Y and Z keep the camera's current values.
                camera.SetPos(new Vector3(scrollCurPos.x, camPos.y, camPos.z));
                
                if (gesture != null) {
                    gesture.RecordTouchPath(curPos);
                }
            }
            
        } else if (Input.GetMouseButtonUp(0)) {              
                         
            // 手势过滤(惯性滚动)
            if (scrollStart) {                                                
                int dir = 0;
                if (gesture != null) {
                    Vector2 intense = gesture.GetFlyGestureIntense();
                    // A fling needs an X intensity above 20; a leftward (negative) fling sends the
                    // camera right, toward higher X.
                    if (Mathf.Abs(intense.x) > 20) {
                        dir = intense.x < 0 ? 1 : -1; 
                    }
                }                
                // With no fling, the camera eases back to the clamped current spot; with a fling,
                // it moves 20 units, still clamped.
                Vector2 endScrollPos = GetFlyScrollPos(scrollCurPos, dir);
                Vector3 origPos = camera.transform.localPosition;
                camera.GetMotion().Move(origPos, new Vector3(endScrollPos.x, origPos.y, origPos.z), 1.5f, 
                    EaseMotionEffect.Iterative, new Vector3(1, 0, 0), WrapMode.ClampForever);
                            
            // 单击某个按钮
            } else if (lastPressedItem != null) {
                Vector2 ipos = Input.mousePosition;                                                                     
                Ray ray = Camera.main.ScreenPointToRay(ipos);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit)) {
                    // A release over a different object cancels the click.
                    if (hit.transform == lastPressedItem) {
                        ClickItem(lastPressedItem);
                    }
                }
            }
            // Cleared on every release so a later scroll or click cannot act on a stale item.
            lastPressedItem = null;
        }
    }
    
    private void AdjustScreenLayout() {
        // Both buttons are placed from half of Utils.CameraFovWidth(), so they follow the screen's
        // aspect ratio.
        Utils.SetLocalTransformPosition(camera.transform.Find("Button Return"), 0, Utils.CameraFovWidth() * 0.5f - 1.93f);
        Utils.SetLocalTransformPosition(camera.transform.Find("Button Start"), 0, Utils.CameraFovWidth() * 0.5f - 2.93f);        
    }
        
    private IEnumerator StartEx() {
        
        // This short delay lets other scene objects finish setting up before the camera motion
        // starts.
        yield return new WaitForSeconds(0.1f);

        Vector3 spos = camera.transform.position;
        // A current index out of range falls back to the first or last level. The camera target is
        // then clamped to the same boundary that dragging uses.
        GameObject cur = levels[Mathf.Clamp(GameData.GetInstance().GetCurLevelIdx(), 0, levels.Length - 1)];
        float tposX;
        // The target is clamped toward the nearer side only, which matches ClampScrollPos for a
        // single X value.
        if (cur.transform.position.x < 0) {
            tposX = Mathf.Max(-cameraBoundary, cur.transform.position.x);
        } else {
            tposX = Mathf.Min(cameraBoundary, cur.transform.position.x);
        }
        camera.GetMotion().Move(spos, new Vector3(tposX, spos.y, spos.z), 2f, 
               EaseMotionEffect.Iterative, new Vector3(0.2f, 0, 0), WrapMode.ClampForever);   

        // 让关卡高亮...
        yield return new WaitForSeconds(1.5f);
        // The index is read again after the 1.5 s camera move and then touched and clicked like a
        // user tap, which selects the level and shows its bubble.
        int last = Mathf.Clamp(GameData.GetInstance().GetCurLevelIdx(), 0, levels.Length - 1);
        TouchItem(levels[last].transform);
        yield return new WaitForSeconds(0.5f);
        ClickItem(levels[last].transform);
    }

    // 将滚动位置裁剪到合适位置
    private Vector2 ClampScrollPos(Vector2 pos) {
        // Only X is limited to plus or minus cameraBoundary; Y passes through unchanged.
        if (pos.x < -cameraBoundary) {
            return new Vector2(-cameraBoundary, pos.y);
        } else if (pos.x > cameraBoundary) {
            return new Vector2(cameraBoundary, pos.y);
        }
        return pos;
    }
    
    private Vector2 GetFlyScrollPos(Vector2 pos, int dir) {
        // Fixed fling distance; dir is 1, -1 or 0 as set in Update.
        float delta = 20;        
        if (dir > 0) {
            return ClampScrollPos(pos + new Vector2(delta, 0));
        } else if (dir < 0) {
            return ClampScrollPos(pos + new Vector2(-delta, 0)); 
        } else {
            return ClampScrollPos(pos);
        }
    }        
    
    private void TouchItem(Transform t) {
        if (t.name.StartsWith("Button ")) {
            t.GetComponent<AnimBody>().Click(1.3f);
        } else if (t.name.StartsWith("Level ")) {            
            // Skipping the six characters of "Level " leaves the number: "Level 07" gives 7 - 1 =
            // 6.
            int level = int.Parse(t.name.Substring(6)) - 1;
            GameLevelInfo levelInfo = GameData.GetInstance().GetGameLevelInfo(level);            
            // Locked (status 0) levels give no press zoom.
            if (levelInfo.GetStatus() != 0) {
                t.Find("Icon").GetComponent<AnimBody>().Zoom(-1, 1f, 1.4f, 0.5f, 
                    EaseMotionEffect.Elastic, 0, WrapMode.ClampForever);
            }
        }
    }
    
    private void ClickItem(Transform t) {
        SoundManager.PlaySound("button");       
        if (t.name.Equals("Button Return")) {
            LoadingScript.levelName = "cj";
            Application.LoadLevel("Loading");
        } else if (t.name.Equals("Button Start")) {
            // Start does nothing until a level has been selected.
            if (levelName != null && levelName.Length > 0) {
                // Turns the stored object name back into a zero-based index, the same way as for
                // the clicked item.
                int levelIndex = int.Parse(levelName.Substring(6)) - 1;              
                GameData.GetInstance().SetCurLevelIndex(levelIndex);
                GameLevelInfo levelInfo = GameData.GetInstance().GetCurLevelInfo();
                GameData.GetInstance().Save(null);
                
                string sceneName = levelInfo.GetLevelName();                
                LoadingScript.levelName = sceneName; 
                Application.LoadLevel("Loading");
            }
        } else if (t.name.StartsWith("Level ")) {
            int level = int.Parse(t.name.Substring(6)) - 1;
            GameLevelInfo levelInfo = GameData.GetInstance().GetGameLevelInfo(level);            
            if (levelInfo.GetStatus() != 0) {                            
                // Picking a different level resets the previous icon's zoom; clicking the same one
                // again leaves it alone.
                if (levelName != null && levelName.Length > 0 && levelName.Equals(t.name) == false) {
                    RestoreItem(GameObject.Find("/Level Indicator/" + levelName).transform);
                }
                levelName = t.name; 
                // The bubble is created once and then only moved and refilled for each later
                // selection.
                if (levelBubble == null) {
                    levelBubble = Instantiate(levelBubblePrefab) as GameObject;
                    levelBubble.transform.Find("Level").renderer.material.SetColor("_Color", Color.black);
                    levelBubble.transform.Find("Score").renderer.material.SetColor("_Color", Color.black);
                }
                ShowLevelBubbleAtPos(level);
                // The looping zoom on Start shows that a level is selected and ready.
                camera.transform.Find("Button Start").GetComponent<AnimBody>().Zoom(-1, 1f, 1.2f, 1f, EaseMotionEffect.BackAndForth, 0, WrapMode.Loop);                
            } else {
                // A locked level gets an elastic move from an X offset of 0.5 back to zero instead
                // of a selection.
                AnimBody icon = t.Find("Icon").GetComponent<AnimBody>();
                icon.Move(new Vector3(0.5f, 0, 0), Vector3.zero, 0.5f, EaseMotionEffect.Elastic, Vector3.zero, WrapMode.ClampForever);
            }
        }
    }
                
    private void RestoreItem(Transform t) {
        // Non-level transforms and null are ignored, so scrolling after pressing a button leaves
        // the button's animation alone.
        if (t != null && t.name.StartsWith("Level ")) {
            AnimBody icon = t.Find("Icon").GetComponent<AnimBody>();
            icon.ClearAnimation();
            icon.SetScale(1.0f);
        }
    }
    
    private void ShowLevelBubbleAtPos(int level) {
        
        Transform tlevel = levelBubble.transform.Find("Level");
        Transform tscore = levelBubble.transform.Find("Score");
        
        GameLevelInfo levelInfo = GameData.GetInstance().GetGameLevelInfo(level);
        // Language 1 uses its own prefix; the number is padded as in Awake, so level 8 shows 09.
        tlevel.GetComponent<TextMesh>().text = ((GameData.GetInstance().GetLang() == 1) ? "关卡" : "Lv ") + (level < 9 ? "0" : string.Empty) +  (level + 1);
        tscore.GetComponent<TextMesh>().text = levelInfo.GetBestScore().ToString();
        
        // Both the background texture and the text layout come from this single index.
        int profile = levelBubbleStyleProfile[level];
        
        levelBubble.transform.Find("Bg").renderer.material.mainTexture = texLevelBubbleBg[profile];        
        
        tlevel.localPosition = levelBubbleStyle[profile].levelPos;
        tscore.localPosition = levelBubbleStyle[profile].scorePos;
        // Uses the indicator's world position, so the bubble stays beside its level whatever the
        // camera scroll.
        Vector3 pos = levels[level].transform.position + levelBubbleStyle[profile].baseOffset;
                
        AnimBody body = levelBubble.GetComponent<AnimBody>();
        
        body.SetPos(pos);
        // Replays the pop-in each time, including when the same level is clicked again.
        body.Zoom(-1, 0.5f, 1f, 0.5f, EaseMotionEffect.Elastic, 0, WrapMode.ClampForever);
    }
}
