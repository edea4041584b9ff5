/*
 * Builds the opening menu's player preview. On Awake it loads the ComboSquirrel prefab from
 * Resources, parents a copy under this object, places and shrinks it, then dresses it according to
 * GameData's equipped cloth. ChoosePlayerSuit first hides every direct child of the copy. It then
 * reactivates only the children whose names match the chosen outfit and gives each its texture.
 * Awake also creates one BackgroundService object if the scene has none, and Start then calls the
 * sound manager.
 */
using UnityEngine;

public class OpeningMenu : MonoBehaviour {

	public GameObject backgroundService;
	/// <summary>
	/// The preview copy made in Awake; ChoosePlayerSuit reads its children, so it is null until
	/// Awake has run.
	/// </summary>
	private GameObject PlayerGameObject;

	void Awake()
	{
		// Resources.Load paths are relative to a Resources folder and omit the file extension; the
		// cast yields the prefab asset, which the next line copies.
		GameObject playerPrefab = (GameObject)Resources.Load("Player/Samll/ComboSquirrel");
		PlayerGameObject = (GameObject)Instantiate(playerPrefab);
		// Parenting happens before the position is set, but position is world-space in either
		// order, so the preview lands at these world coordinates regardless of where this object
		// sits.
		PlayerGameObject.transform.parent = transform;
		
		PlayerGameObject.transform.position = new Vector3(-0.1170973f,-0.2002009f,-1.291996f);
		
		// localScale is relative to this object's scale, so with a parent scale of 1 the preview
		// ends up at 30 percent of the prefab size.
		PlayerGameObject.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
		
		ChoosePlayerSuit();
		
		// GameObject.Find matches by name among active objects, so an existing object named
		// BackgroundService prevents a second copy.
		if(GameObject.Find("BackgroundService") == null && backgroundService != null)
		{
			// The right side reads the field (the prefab) through this., while the left declares a
			// local clone used only to set its name so the Find above matches it later.
			GameObject backgroundService = (GameObject)Instantiate(this.backgroundService);
			backgroundService.name = "BackgroundService";
		}
	}

	void ChoosePlayerSuit()
	{
		// Handles -1 and 0, 1, 2; any other value leaves every part hidden after the loop below.
		int equippedCloth = GameData.GetInstance().GetEquippedCloth();
		
		GameObject part = null;
		
		// Hiding all direct children first means each branch only turns on its own parts; children
		// not named in the chosen branch stay hidden.
		for(int i = 0; i < PlayerGameObject.transform.childCount; i++)
		{
			part = PlayerGameObject.transform.GetChild(i).gameObject;
			part.SetActiveRecursively(false);
		}
		
		// -1 shows the plain body, head, hair and tail with base textures; the hair uses the same
		// texture as the head.
		if(equippedCloth == -1)
		{
			for(int i = 0; i < PlayerGameObject.transform.childCount; i++)
			{
				part = PlayerGameObject.transform.GetChild(i).gameObject;
				// Names are compared exactly, so a child whose name differs in any character stays
				// hidden.
				if(part.name.Equals("squrrel_body_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_body");
					// Reading renderer.material gives this object its own material instance, so
					// the texture change does not alter the shared material asset.
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_head_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_hair_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_tail_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);	
				}
				else if(part.name.Equals("squrrel_joint"))
				{	
					// The joint keeps its texture and is only reactivated, together with its own
					// children.
					part.SetActiveRecursively(true);	
				}
			}
		}
		else if(equippedCloth == 0)
		{
			// Outfit 0 swaps the plain body for the clown body and adds the hat and candy parts;
			// no hair part is shown.
			for(int i = 0; i < PlayerGameObject.transform.childCount; i++)
			{
				part = PlayerGameObject.transform.GetChild(i).gameObject;
				if(part.name.Equals("squrrel_body_clown_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_body_clown");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_head_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/head/flying squirre head0");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_hat_clown_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_hat_clown");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_tail_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);	
				}
				else if(part.name.Equals("squrrel_candy_clown_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_candy_clown");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);	
				}
				else if(part.name.Equals("squrrel_joint"))
				{	
					part.SetActiveRecursively(true);	
				}
			}
		}
		else if(equippedCloth == 1)
		{
			// Outfit 1 keeps the plain body part with a different texture, changes the head
			// texture, and shows the india hat part instead of hair.
			for(int i = 0; i < PlayerGameObject.transform.childCount; i++)
			{
				part = PlayerGameObject.transform.GetChild(i).gameObject;
				if(part.name.Equals("squrrel_body_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_body_india");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_head_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_1_head_india");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_india_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_hat_india");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_tail_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/flying squirre_tail");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);	
				}
				else if(part.name.Equals("squrrel_joint"))
				{	
					part.SetActiveRecursively(true);	
				}
			}
		}
		else if(equippedCloth == 2)
		{
			// Outfit 2 uses separate robot body, head, light and tail parts, so the plain tail
			// stays hidden.
			for(int i = 0; i < PlayerGameObject.transform.childCount; i++)
			{
				part = PlayerGameObject.transform.GetChild(i).gameObject;
				if(part.name.Equals("squrrel_body_robot_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/squrrel_body_robot");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_head_robot_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/squrrel_head_robot");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_light_robot_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/squrrel_light_robot");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);
				}
				else if(part.name.Equals("squrrel_tail_robot_mo"))
				{
					Texture texture = (Texture)Resources.Load("Player/Samll/squrrel_tail_robot");
					part.renderer.material.mainTexture = texture;
					part.SetActiveRecursively(true);	
				}
				else if(part.name.Equals("squrrel_joint"))
				{	
					part.SetActiveRecursively(true);	
				}
			}
		}	
	}
	
	void Start () {
		// Start runs after every Awake in the scene, so this call happens once the preview and
		// BackgroundService exist.
		SoundManager.PlayStartSceneMusic();
	}
	
	/// <summary>
	/// Empty, so the menu does no per-frame work.
	/// </summary>
	void Update () {
	
	}
}
