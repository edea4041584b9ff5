/*
 * Sets up a score screen. Awake spawns a squirrel model from Resources, dresses it in the equipped
 * outfit, and gives each named child label a Chinese or English texture. Start places two header
 * groups just outside the camera's upper corners and slides them in with iTween after a one second
 * delay. In Chinese it also applies per-label scales. Update goes back to the level scene through
 * the Loading scene when Escape is pressed. labelName, engTex, chTex and scaleVector3 are parallel
 * arrays indexed by label.
 */
using UnityEngine;

public class ScoreUIEffect : MonoBehaviour {
    /// <summary>
    /// Child paths for transform.Find. Each entry must name an existing child, or the renderer
    /// access in Awake throws.
    /// </summary>
    public string[] labelName;
    /// <summary>
    /// Must hold at least as many entries as labelName, and so must chTex.
    /// </summary>
    public Texture2D[] engTex;
    public Texture2D[] chTex;
    /// <summary>
    /// Used only for Chinese. Its length drives the loop in Start, so labelName must be at least as
    /// long.
    /// </summary>
    public Vector3[] scaleVector3;
    public GameObject leftupPart;
    public GameObject rightupPart;
    public Camera camera;

    float screenheight;
    float ratio;
    float screenwidth;

    GameObject PlayerGameObject;
    void Awake() {
        // The prefab comes from a Resources folder. A wrong path makes Resources.Load return null,
        // and Instantiate then throws.
        PlayerGameObject = (GameObject)Instantiate(Resources.Load("Player/Samll/ComboSquirrel"));
        // Fixed world position and uniform scale; the model is not parented to this object.
        PlayerGameObject.transform.position = new Vector3(-0.1392438f,-0.2184948f,-1.523753f);
        PlayerGameObject.transform.localScale = new Vector3(0.2395095f,0.2395095f,0.2395095f);

        // isChinese is true when GetLang() returns 1, and that case picks chTex, as the arrays'
        // names say.
        bool isChinese = GameData.GetInstance().GetLang() == GameData.LANG_CHN;


        // Must run after Instantiate, since it walks PlayerGameObject's children.
        ChoosePlayerSuit();
        for(int i = 0; i < labelName.Length; i++) {
            Transform child = transform.Find(labelName[i]);
            // Takes the same index from both arrays, so entry i of each must be the texture for
            // labelName[i].
            child.renderer.material.mainTexture = isChinese ? chTex[i] : engTex[i];
        }
    }

    /// <summary>
    /// Hides every child of the model, then shows only the parts of the equipped outfit, each with
    /// a texture loaded from Resources. An index that matches none of the four outfit types leaves
    /// the model fully hidden.
    /// </summary>
    void ChoosePlayerSuit()
    {
        int index = GameData.GetInstance().GetEquippedCloth();
        GameObject child = null;
        for (int i = 0; i < PlayerGameObject.transform.childCount; ++i)
        {
            child = PlayerGameObject.transform.GetChild(i).gameObject;
            // SetActiveRecursively also deactivates each child's own children, so the later calls
            // must reactivate whole subtrees.
            child.SetActiveRecursively(false);
        }
        // Each outfit branch scans all children by name. squrrel_joint is shown in every outfit
        // without a texture change.
        if (index == EquipmentInfo.TYPE_CLOTH_NORAML)
        {
            for (int i = 0; i < PlayerGameObject.transform.childCount; ++i)
            {
                child = PlayerGameObject.transform.GetChild(i).gameObject;
                if (child.name.Equals("squrrel_body_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_body");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_head_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_hair_mo"))
                {
                    // The head and hair meshes share the same head0 texture in this outfit.
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_tail_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_joint"))
                {
                    child.SetActiveRecursively(true);
                }
            }
        }
        else if (index == EquipmentInfo.TYPE_CLOTH_CLOWN)
        {
            for (int i = 0; i < PlayerGameObject.transform.childCount; ++i)
            {
                child = PlayerGameObject.transform.GetChild(i).gameObject;
                // The clown outfit uses its own body mesh and adds hat and candy meshes. Head and
                // tail keep the shared textures.
                if (child.name.Equals("squrrel_body_clown_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_body_clown");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_head_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_hat_clown_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_hat_clown");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_tail_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_candy_clown_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_candy_clown");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_joint"))
                {
                    child.SetActiveRecursively(true);
                }
            }
        }
        else if (index == EquipmentInfo.TYPE_CLOTH_COWBOY)
        {
            for (int i = 0; i < PlayerGameObject.transform.childCount; ++i)
            {
                child = PlayerGameObject.transform.GetChild(i).gameObject;
                // This branch keeps the normal body and head meshes but loads the "india"
                // textures, and it shows the squrrel_india_mo mesh.
                if (child.name.Equals("squrrel_body_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_body_india");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_head_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_1_head_india");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_india_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_hat_india");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_tail_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_joint"))
                {
                    child.SetActiveRecursively(true);
                }
            }
        }
        else if (index == EquipmentInfo.TYPE_CLOTH_IRONMAN)
        {
            for (int i = 0; i < PlayerGameObject.transform.childCount; ++i)
            {
                child = PlayerGameObject.transform.GetChild(i).gameObject;
                // Every part of this outfit, tail included, uses a robot-specific mesh and
                // texture.
                if (child.name.Equals("squrrel_body_robot_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/squrrel_body_robot");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_head_robot_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/squrrel_head_robot");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_light_robot_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/squrrel_light_robot");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_tail_robot_mo"))
                {
                    child.renderer.material.mainTexture = (Texture)Resources.Load("Player/Samll/squrrel_tail_robot");
                    child.SetActiveRecursively(true);
                }
                else if (child.name.Equals("squrrel_joint"))
                {
                    child.SetActiveRecursively(true);
                }
            }
        }
    }
    /// <summary>
    /// Positions come from the camera's visible half extents. With orthographicSize 5 on a 16:9
    /// screen, halfWidth ≈ 8.89. For a camera at x 0, the left group goes to x ≈ −13.56 and the
    /// right group to x ≈ 17.11, both at y 4.
    /// </summary>
    void Layout() {
        var halfHeight = camera.orthographicSize;
        var aspect = (float)Screen.width / (float)Screen.height;
        var halfWidth = aspect * halfHeight;

        // The extra 10 units place the group beyond its left-side spot before it slides in.
        var newX = camera.transform.position.x - halfWidth * 0.4f - 10;
        var newY = halfHeight * 0.8f;
        var pos = leftupPart.transform.position;

        leftupPart.transform.position = new Vector3(newX, newY, pos.z);

        // The right group likewise starts 10 units further right than where it ends up.
        newX = camera.transform.position.x + halfWidth * 0.8f + 10;
        newY = halfHeight * 0.8f;
        pos = rightupPart.transform.position;

        rightupPart.transform.position = new Vector3(newX, newY, pos.z);

    }
    // Use this for initialization
    void Start () {
        Layout();
        // Both slides wait one second and last one second. The right group moves back by the same
        // 10 units it was offset in Layout.
        iTween.MoveTo(leftupPart, iTween.Hash("x", leftupPart.transform.position.x + screenwidth + 20, "time", 1f, "delay", 1f));
        iTween.MoveTo(rightupPart, iTween.Hash("x", rightupPart.transform.position.x - 10, "time", 1f, "delay", 1f));
        // Chinese labels get their own scales, while English labels keep the prefab scale.
        if(GameData.GetInstance().GetLang() == GameData.LANG_CHN) {
            for(int i = 0; i < scaleVector3.Length; i++) {
                Transform child = transform.Find(labelName[i]);
                child.localScale = scaleVector3[i];
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Unity also reports the Android back key as Escape.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            // The target scene name is stored before the Loading scene opens.
            LoadingScript.levelName = "LevelScene";
            Application.LoadLevel("Loading");
        }
	}
}
