/*
 * Pauses and resumes a level. Pausing sets Time.timeScale to 0, starts the camera and layer pause
 * effects, and slides three panels in: the pause panel down 17 units and the side parts 10 units
 * inward. Resuming plays the reverse moves and deactivates the panels from a coroutine. Escape
 * switches between the two, ignoring presses within 2 s of the last switch or of Start. That gap
 * is measured in real time because game time is frozen. The navigation methods set timeScale back
 * to 1 before loading another scene.
 */
using UnityEngine;
using System.Collections;

public class PauseMenu : MonoBehaviour
{
	private float posy1 = 0;
	
	public PauseEffect effect;
	public CameraPauseEffect camaraEffect;
	
	public GameObject pause;
	public GameObject leftPart;
	public GameObject rightPart;
	
	private bool bPausePressed = false;

	private float pressedTime = 0;

	private float lastPressedTime;
	
	private int status = -1;
	
	void Start ()
	{
		camaraEffect = GameObject.FindWithTag("MainCamera").GetComponent<CameraPauseEffect>();
		
		leftPart.SetActiveRecursively(false);
		rightPart.SetActiveRecursively(false);
		pause.SetActiveRecursively(false);
		
		this.pressedTime = Time.realtimeSinceStartup;
	}
	
	IEnumerator Move()
	{
		yield return new WaitForSeconds(0);
		iTween.MoveTo(pause,iTween.Hash("y",posy1,"time",1.0f,"delay",1.0f));
	}
	
	void MovePlane()
	{
		Debug.Log("move plane called");
		MiniItween.MoveTo(pause,new Vector3(pause.transform.localPosition.x,pause.transform.localPosition.y-17,pause.transform.localPosition.z),0.4f,1.5f);
	}
	
	void MoveLeftPlane()
	{
		MiniItween.MoveTo(leftPart,new Vector3(leftPart.transform.localPosition.x+10,leftPart.transform.localPosition.y,leftPart.transform.localPosition.z),0.2f,1.5f);
	}
	
	void MoveRightPlane()
	{
		MiniItween.MoveTo(rightPart,new Vector3(rightPart.transform.localPosition.x-10,rightPart.transform.localPosition.y,rightPart.transform.localPosition.z),0.2f,1.5f);
	}
	
	void ExitPlane()
	{
		MiniItween.MoveTo(pause,new Vector3(pause.transform.localPosition.x,pause.transform.localPosition.y+17,pause.transform.localPosition.z),0.4f,0.2f);
	}
	
	void ExitLeftPlane()
	{
		MiniItween.MoveTo(leftPart,new Vector3(leftPart.transform.localPosition.x-10,leftPart.transform.localPosition.y,leftPart.transform.localPosition.z),0.2f,0.2f);
	}
	
	void ExitRightPlane()
	{
		MiniItween.MoveTo(rightPart,new Vector3(rightPart.transform.localPosition.x+10,rightPart.transform.localPosition.y,rightPart.transform.localPosition.z),0.2f,0.2f);
	}
	
	void Update()
	{
	 	if (Input.GetKeyDown(KeyCode.Escape))
		{
			// realtimeSinceStartup keeps counting while timeScale is 0. For example, a press 1.5 s
			// after the previous switch is dropped.
			float elapsed = Time.realtimeSinceStartup - pressedTime;
			if (elapsed<2)
			{
				return;
			}
			if(!bPausePressed)
			{
				onPauseBtnClick();
				bPausePressed =true;
				pressedTime = Time.realtimeSinceStartup;
			}
			else
			{
				onResumeBtnClick();
				bPausePressed = false;
				pressedTime = Time.realtimeSinceStartup;
			}
		}
	}
	
	void onPauseBtnClick ()
	{
		// Returns early when time is already stopped, so the panels are not activated and moved a
		// second time.
		if (Time.timeScale == 0)
		{
			return;
		}
		//设置时间结点
		leftPart.SetActiveRecursively(true);
		rightPart.SetActiveRecursively(true);
		pause.SetActiveRecursively(true);
		Time.timeScale = 0.0f;
	
		camaraEffect.PauseEffect(1.5f);
		effect.PauseShow();
		MovePlane();
		MoveLeftPlane();
		MoveRightPlane();
	}
	
	void onResumeBtnClick ()
	{
		camaraEffect.RePauseEffect();
		StartCoroutine(setPauseGroupDeactive());
		effect.PauseLayerExit();
		ExitPlane();
		ExitRightPlane();
		ExitLeftPlane();
	}
	
	IEnumerator setPauseGroupDeactive()
	{
		yield return new WaitForSeconds(1.1f);
		leftPart.SetActiveRecursively(false);
		rightPart.SetActiveRecursively(false);
		pause.SetActiveRecursively(false);
	}
	
	void onHomeBtnClick ()
	{
		// Time.timeScale persists across scene loads, so game time must be running again before
		// the next scene starts.
		Time.timeScale = 1;
		LoadingScript.levelName="cj";
		Application.LoadLevel("Loading");
	}
	
	void onRePlayBtnClick ()
	{
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	void onLevelBtnClick()
	{
		Time.timeScale = 1;
		LoadingScript.levelName="LevelScene";
		Application.LoadLevel("Loading");
	}
	
	void onNextBtnClick()
	{
		Time.timeScale = 1.0f;
		Application.LoadLevel("GreenHill_001");
	}
}
