/*
 * Fades pausePlane to 80% opaque black on PauseShow and back to transparent on PauseLayerExit,
 * each over one second through MiniItween.ColorTo; in LevelScene the plane's z is first set to a
 * fixed value.
 */
using UnityEngine;
using System.Collections;

public class PauseEffect : MonoBehaviour {
	public GameObject pausePlane;
	
	// Use this for initialization
	void Start () {
	}
	
	public void PauseShow(){
		StartCoroutine(EndEffects(1f));
	}
	
	IEnumerator EndEffects(float time){
		yield return new WaitForSeconds(0f);
		
		Debug.Log("change color to dark");
		
		if(Application.loadedLevelName.Equals("LevelScene")){
			Vector3 pos = pausePlane.transform.position;
			pos.z = 0.68363f;
			pausePlane.transform.position = pos;
		}
		
		MiniItween.ColorTo(pausePlane,new V4(0.0f,0.0f,0.0f,0.8f),1f);
	}
	
	public void PauseLayerExit(){
		MiniItween.ColorTo(pausePlane,new V4(0.0f,0.0f,0.0f,0.0f),1f);
	}
	
}
