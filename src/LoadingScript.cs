/*
 * Runs a loading scene. Start reads the language setting, places the two labels relative to the
 * screen size and picks a random tip. It then waits 0.1 seconds so that frame can render, and
 * loads the scene named in the static levelName, which must be set before Start runs.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {

	public TextMesh temp;
	public TextMesh tip;

	public static string levelName;

	public string[] tipEquipDespCn;
	
	public string[] tipActionDespCn;
	
	public string[] tipCourageDespCn;
	
	public string[] tipTrickDespCn;

	public string[] tipEquipDespEn;
	
	public string[] tipActionDespEn;
	
	public string[] tipCourageDespEn;
	
	public string[] tipTrickDespEn;
	
	int lang;
	
	// Use this for initialization
	IEnumerator  Start () {
		lang = GameData.GetInstance().GetLang();
		Layout();
		UpdateTipText();
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel(levelName);
	}

	void Layout()
	{
		float halfHeight = 10f;
		// halfHeight is used as half the visible height. At 16:9 the label sits at x≈15.78, y=-8.5.
		float aspect = (float)Screen.width / (float)Screen.height;
		float halfWidth = halfHeight * aspect;
		Vector3 p = temp.gameObject.transform.position;
		p.x = halfWidth - 2.0f;
		p.y = -halfHeight  + 1.5f;
		temp.gameObject.transform.position = p;
		p = tip.gameObject.transform.position;
		p.x = 0.0f;
		// Centers the tip horizontally, 60% of the way down: y=-6 for a halfHeight of 10.
		p.y = -halfHeight * 0.6f;
		tip.gameObject.transform.position = p;
	}

	void UpdateTipText()
	{
		float r = Random.value;
		// Tips exist only for language 1; any other value hides the tip label.
		if(lang!=1)
		{
			tip.renderer.enabled=false;
			return;
		}
		// The thresholds give equip 15%, action 35%, courage 15% and trick 35% of draws;
		// Random.Range excludes its upper bound, so the index fits any non-empty array.
		if(r <= 0.15f)
		{
			tip.text = tipEquipDespCn[Random.Range(0,tipEquipDespCn.Length)];
			
			tip.renderer.material.SetColor("_Color",new Color(1f,1f,0.47f,1f));
		}
		else if(r > 0.15f && r <= 0.5f)
		{
			tip.text = tipActionDespCn[Random.Range(0,tipActionDespCn.Length)];
			tip.renderer.material.SetColor("_Color",new Color(0.47f,1f,0.47f,1f));
		}
		else if(r > 0.5f && r <= 0.65f)
		{
			tip.text = tipCourageDespCn[Random.Range(0,tipCourageDespCn.Length)];
			tip.renderer.material.SetColor("_Color",new Color(0.47f,1f,1f,1f));
		}
		else
		{
			tip.text = tipTrickDespCn[Random.Range(0,tipTrickDespCn.Length)];
			tip.renderer.material.SetColor("_Color",new Color(1f,0.47f,1f,1f));
		}
	}

	// Update is called once per frame
	void Update () {
		temp.text = (lang==1?"加载中":"Loading")+"...";
	}
}
