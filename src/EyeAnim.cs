/*
 * Drives blinking for the player's character head by swapping textures on eye materials. Start
 * picks a set: 3 in the "cj" scene, which covers all three, otherwise GameState.playerIndex. It
 * loads three frame textures per set from Resources and shows frame 0. Update launches Eye_Anim
 * every three to four seconds. Eye_Anim steps each set through frames 1, 2, 1 and back to 0, and
 * for set 2 also switches three renderers in step so only one is visible.
 */
using UnityEngine;
using System.Collections;

public class EyeAnim : MonoBehaviour {
	/// <summary>
	/// Three renderers matched to the three frames of set 2; only the one for the frame on show is
	/// enabled.
	/// </summary>
	public SkinnedMeshRenderer[] girlEye;

	/// <summary>
	/// Frame textures per set (eyes for 0, eyes1 for 1, eyes2 for 2), each replaced in Start by a
	/// three-element array loaded from Resources.
	/// </summary>
	public Texture[] eyes;
	public Texture[] eyes1;
	public Texture[] eyes2; 
	/// <summary>
	/// Materials whose mainTexture is swapped, indexed by set; set 3 touches all of elements 0, 1
	/// and 2.
	/// </summary>
	public Material[] eye;

	private float lastBlinkTime = 0f;

	/// <summary>
	/// Selected set, 0 to 3; any other value loads nothing and never blinks.
	/// </summary>
	private int index;
	void Start () {
		if(Application.loadedLevelName=="cj")
		{
			index=3;
		}
		else
		{
			index=GameState.playerIndex;
		}
		
		Debug.Log(name);
		switch(index)
		{
			case 0:
				eyes=new Texture[3];
				// Appending 0, 1 and 2 to the path yields the three frame textures.
				for(int i=0;i<3;i++)
				{
					eyes[i]=(Texture)Resources.Load("Player/Samll/head/flying squirre head"+i);
				}
				eye[0].mainTexture=eyes[0];
			break;
			
			case 1:
				eyes1=new Texture[3];
				for(int i=0;i<3;i++)
				{
					eyes1[i]=(Texture)Resources.Load("Player/Big/newSquirrel/head0/flying squirre head"+i);
				}
				eye[1].mainTexture=eyes1[0];
			break;
			
			case 2:
				eyes2=new Texture[3];
				for(int i=0;i<3;i++)
				{
					eyes2[i]=(Texture)Resources.Load("Player/Big/newSquirrel/head1/flying squirre head"+i);
					// Every renderer is hidden first so only girlEye[0] stays visible, matching
					// frame 0.
					girlEye[i].enabled=false;
				}
				girlEye[0].enabled=true;
				eye[2].mainTexture=eyes2[0];
			break;
			
			case 3:
				eyes=new Texture[3];
				for(int i=0;i<3;i++)
				{
					eyes[i]=(Texture)Resources.Load("Player/Samll/head/flying squirre head"+i);
				}
				eye[0].mainTexture=eyes[0];
				eyes1=new Texture[3];
				for(int i=0;i<3;i++)
				{
					eyes1[i]=(Texture)Resources.Load("Player/Big/newSquirrel/head0/flying squirre head"+i);
				}
				eye[1].mainTexture=eyes1[0];
				
				
				eyes2=new Texture[3];
				for(int i=0;i<3;i++)
				{
					eyes2[i]=(Texture)Resources.Load("Player/Big/newSquirrel/head1/flying squirre head"+i);
					girlEye[i].enabled=false;
				}
				girlEye[0].enabled=true;
				eye[2].mainTexture=eyes2[0];
			break;
		}
		
	}
	
	void Update () {
		// Random.Range with int arguments returns 3 or 4, drawn anew each frame, so a blink begins
		// soon after 3 seconds and by 4 at the latest. The longest blink, set 3, takes about 0.45
		// seconds, so blinks never overlap.
		if(lastBlinkTime + Random.Range(3,5) <Time.time)
		{
			StartCoroutine(Eye_Anim());
			lastBlinkTime = Time.time;
		}
	}
	IEnumerator Eye_Anim()
	{
		switch(index)
		{
		case 0:
			// Each frame is held for 0.05 seconds, so one set's blink lasts about 0.15 seconds.
			eye[0].mainTexture = eyes[1];
			yield return new WaitForSeconds(0.05f);
			eye[0].mainTexture = eyes[2];
			
			yield return new WaitForSeconds(0.05f);
			eye[0].mainTexture = eyes[1];
			
			yield return new WaitForSeconds(0.05f);
			eye[0].mainTexture = eyes[0];				
			break;
			
		case 1:	
			eye[1].mainTexture = eyes1[1];
			yield return new WaitForSeconds(0.05f);
			eye[1].mainTexture = eyes1[2];
			
			yield return new WaitForSeconds(0.05f);
			eye[1].mainTexture = eyes1[1];
			
			yield return new WaitForSeconds(0.05f);
			eye[1].mainTexture = eyes1[0];
			break;
			
		case 2:
			eye[2].mainTexture = eyes2[1];
			
			// girlEye[n] is enabled exactly while frame n of eyes2 is shown.
			girlEye[1].enabled=true;
			girlEye[0].enabled=false;
			girlEye[2].enabled=false;
			
			yield return new WaitForSeconds(0.05f);
			eye[2].mainTexture = eyes2[2];
			
			girlEye[2].enabled=true;
			girlEye[1].enabled=false;
			girlEye[0].enabled=false;
			
			yield return new WaitForSeconds(0.05f);
			eye[2].mainTexture = eyes2[1];
			
			girlEye[1].enabled=true;
			girlEye[0].enabled=false;
			girlEye[2].enabled=false;
			
			yield return new WaitForSeconds(0.05f);
			eye[2].mainTexture = eyes2[0];
			
			girlEye[0].enabled=true;
			girlEye[1].enabled=false;
			girlEye[2].enabled=false;
			break;
		
		case 3:
			eye[0].mainTexture = eyes[1];
			yield return new WaitForSeconds(0.05f);
			eye[0].mainTexture = eyes[2];
			
			yield return new WaitForSeconds(0.05f);
			eye[0].mainTexture = eyes[1];
			
			yield return new WaitForSeconds(0.05f);
			eye[0].mainTexture = eyes[0];		
			// Set 3 blinks the three sets one after another, not together.
			eye[1].mainTexture = eyes1[1];
			yield return new WaitForSeconds(0.05f);
			eye[1].mainTexture = eyes1[2];
			
			yield return new WaitForSeconds(0.05f);
			eye[1].mainTexture = eyes1[1];
			
			yield return new WaitForSeconds(0.05f);
			eye[1].mainTexture = eyes1[0];
			
			eye[2].mainTexture = eyes2[1];
			
			girlEye[1].enabled=true;
			girlEye[0].enabled=false;
			girlEye[2].enabled=false;
			
			yield return new WaitForSeconds(0.05f);
			eye[2].mainTexture = eyes2[2];
			
			girlEye[2].enabled=true;
			girlEye[1].enabled=false;
			girlEye[0].enabled=false;
			
			yield return new WaitForSeconds(0.05f);
			eye[2].mainTexture = eyes2[1];
			
			girlEye[1].enabled=true;
			girlEye[0].enabled=false;
			girlEye[2].enabled=false;
			
			yield return new WaitForSeconds(0.05f);
			eye[2].mainTexture = eyes2[0];
			
			girlEye[0].enabled=true;
			girlEye[1].enabled=false;
			girlEye[2].enabled=false;
			
			break;
		}
		
		
	}
}
