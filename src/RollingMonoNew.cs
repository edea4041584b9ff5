/*
 * Runs an eight-slot prize wheel for the Player. Awake shuffles eight prize codes and builds one
 * prefab per slot under giftGroup, spaced 45 degrees apart; which prefab a code gets depends on
 * the rolling item being equipped and on the language. Update waits 1.1s, spins the wheel at a
 * constant speed, decelerates it to a stop, picks the slot whose 45-degree window covers -45
 * degrees from straight up, then shows a copy of that prize. ExecuteAction, two seconds later,
 * applies the prize to the Player and destroys the wheel; bShow is true while the wheel runs.
 */
using System;
using System.Collections;
using UnityEngine;

public class RollingMonoNew : MonoBehaviour
{
	public GameObject toppin;
	
	public GameObject rollingplane;
	
	public GameObject giftGroup;

	public GameObject mask;
	
	public GameObject halfBloodPrefab;
	
	public GameObject fullBloddPrefab;

	public GameObject wudiPrefab;

	public GameObject unLuckyPrefab;
	
	public GameObject enHalfBloodPrefab;
	public GameObject enFullBloodPrefab;
	public GameObject enWudiPrefab;
	public GameObject enUnLuckPrefab;

	public Camera camera;
	
	public GameObject[] giftArray;
	
	Player player;
	
	/// <summary>
	/// Degrees per second; Start replaces it with 600..999, InitializeParamters with 400..699.
	/// </summary>
	int angularSpeed = 600;
	
	/// <summary>
	/// Degrees turned since the last 45-degree step while in the Begin phase.
	/// </summary>
	float angularSum = 0;
	
    private WheelGameSteps wheelStep;
	
	/// <summary>
	/// order[i] is the prize code of slot i; Awake, the GameOver branch and ExecuteAction each map
	/// codes to prizes, so the three tables must stay in agreement.
	/// </summary>
	private int[] order;
	
	private float[] angles;
	
	int selectIndex;
	
	bool bStarted;
	
	//是否装备了双倍
	bool bEquipped;

	/// <summary>
	/// Static so other scripts can see whether a wheel is running; set each spinning frame and
	/// cleared at the end of ExecuteAction.
	/// </summary>
	public static bool bShow = false;
	
	GameObject prizeCopy;
	
	/// <summary>
	/// Time the current run started; Update measures both the opening wait and the Begin phase from
	/// it.
	/// </summary>
	float time;

	float startTime = 0;

    /// <summary>
    /// Re-arms the wheel for another run: new speed, back to Begin, all running iTweens stopped,
    /// mask faded to 0.6 alpha and the wheel slid to its y after 2.5s; resetting bOver and time
    /// makes Update wait 1.1s and play the GameOver branch again.
    /// </summary>
    public void InitializeParamters()
    {
        System.Random random = new System.Random();
        angularSpeed = random.Next(400,700);
        wheelStep = WheelGameSteps.Begin;
        iTween.Stop();
        iTween.ColorTo(mask,iTween.Hash("a", 0.6f, "time", 0.5f));

        iTween.MoveTo(gameObject, iTween.Hash("y", -1.778101f, "time", 1f, "delay", 2.5f));

        bOver = false;
        time = Time.time;
    }

	// Use this for initialization
	void Awake ()
	{
		bEquipped = GameData.GetInstance().IsRollingEquipped();
        int lang = GameData.GetInstance().GetLang();
		order = RandomPerm(8);
		giftArray = new GameObject[8];
		angles = new float[8];
		for(int i=0; i<order.Length; i++)
		{
			// Without the equipped item the codes map to three half-blood, three unlucky, one
			// full-blood and one wudi slot; with it, two half-blood, one unlucky, three full-blood
			// and two wudi.
			if(!bEquipped)
			{
				if(order[i] == 0)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? halfBloodPrefab : enHalfBloodPrefab) as GameObject;
				}
				else if(order[i] == 1)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? unLuckyPrefab : enUnLuckPrefab) as GameObject;
				}
				else if(order[i] == 2)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? unLuckyPrefab : enUnLuckPrefab) as GameObject;
				}
				else if(order[i] == 3)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? halfBloodPrefab : enHalfBloodPrefab) as GameObject;
				}
				else if(order[i] == 4)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? fullBloddPrefab : enFullBloodPrefab) as GameObject;
				}
				else if(order[i] == 5)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? unLuckyPrefab : enUnLuckPrefab) as GameObject;
				}
				else if(order[i] == 6)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? halfBloodPrefab : enHalfBloodPrefab) as GameObject;
				}
				else if(order[i] == 7)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? wudiPrefab : enWudiPrefab) as GameObject;
				}
			}
			else
			{
				if(order[i] == 0)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? halfBloodPrefab : enHalfBloodPrefab) as GameObject;
				}
				else if(order[i] == 1)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? unLuckyPrefab : enUnLuckPrefab) as GameObject;
				}
				else if(order[i] == 2)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? halfBloodPrefab : enHalfBloodPrefab) as GameObject;
				}
				else if(order[i] == 3)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? fullBloddPrefab : enFullBloodPrefab) as GameObject;
				}
				else if(order[i] == 4)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? wudiPrefab : enWudiPrefab) as GameObject;
				}
				else if(order[i] == 5)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? fullBloddPrefab : enFullBloodPrefab) as GameObject;
				}
				else if(order[i] == 6)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? fullBloddPrefab : enFullBloodPrefab) as GameObject;
				}
				else if(order[i] == 7)
				{
					giftArray[i] = Instantiate(lang == GameData.LANG_CHN ? wudiPrefab : enWudiPrefab) as GameObject;
				}
			}
		}
		
		for(int i=0; i<giftArray.Length; i++)
		{

			// Keeps the prefab's own local position when it becomes a child of giftGroup, then
			// turns it 45*i degrees about the group's centre so the eight slots cover the full
			// 360.
			Vector3 pos = giftArray[i].transform.localPosition;
			giftArray[i].transform.parent = giftGroup.transform;
			giftArray[i].transform.localPosition = pos;
            giftArray[i].transform.RotateAround(giftGroup.transform.position, Vector3.forward, 45 * i);
			angles[i] = 45*i;
		}
	}

	void Start()
	{
		angularSpeed = UnityEngine.Random.Range(600, 1000);
		angularSum = 0;
		wheelStep = WheelGameSteps.Begin;
		player = GameObject.FindWithTag("Player").GetComponent<Player>();
		
		iTween.Stop();
		iTween.ColorTo(mask,iTween.Hash("a", 0.3f, "time", 0.5f));
		iTween.MoveTo(gameObject, iTween.Hash("y", -1.778101f, "time", 1f, "delay", 0f));
		time = Time.time;
	}

	
	/// <summary>
	/// Sorting random keys carries the indices with them into a random order, e.g. keys 0.7, 0.2,
	/// 0.5 give indices 1, 2, 0.
	/// </summary>
	int[] RandomPerm(int size)
	{
		float[] keys = new float[size];
		int[] indices = new int[size];
		int i;
		for( i = 0; i<size; i++)
		{
			indices[i] = i;
			keys[i] = UnityEngine.Random.value;
		}
		Array.Sort(keys, indices);
		return indices;
	}
	
	/// <summary>
	/// Editor aid: red line from the wheel centre to the pointer, blue lines to each slot.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(giftGroup.transform.position, toppin.transform.position);
		for(int i=0; i<giftArray.Length; i++)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(giftGroup.transform.position, giftArray[i].transform.position);
		}
	}

    /// <summary>
    /// Makes the GameOver branch spawn the prize and start ExecuteAction once per run.
    /// </summary>
    private bool bOver = false;

	// Update is called once per frame
	void Update ()
	{
		// Nothing turns for the first 1.1s after Start or InitializeParamters.
		if (Time.time - time < 1.1f) {
			return;
		}
		
        switch(wheelStep)
        {
			case WheelGameSteps.Begin:
			bShow = true;
			float frameDegrees = angularSpeed*Time.deltaTime;
			angularSum += frameDegrees;
			// Trims the frame's turn so the running total lands on exactly 45, then restarts the
			// count; e.g. total 40 plus a 10-degree frame gives 50, so only 5 degrees are turned
			// and the other 5 are dropped.
			if(angularSum >= 45)
			{
				frameDegrees -= angularSum-45;
				rollingplane.transform.RotateAround(giftGroup.transform.position, Vector3.forward, frameDegrees);
				giftGroup.transform.RotateAround(giftGroup.transform.position, Vector3.forward, frameDegrees);
				for(int i=0; i<giftArray.Length; i++)
				{
					angles[i] += frameDegrees;
				}
				angularSum = 0;
			}
			else
			{
				rollingplane.transform.RotateAround(giftGroup.transform.position, Vector3.forward, frameDegrees);
				giftGroup.transform.RotateAround(giftGroup.transform.position, Vector3.forward, frameDegrees);
				for(int i=0; i<giftArray.Length; i++)
				{
					angles[i] += frameDegrees;
				}
			}
			// The constant-speed phase lasts 0.8s after the opening wait, so deceleration begins
			// about 1.9s into the run.
			if(Time.time - time - 1.1f > 0.8f)
			{
				wheelStep = WheelGameSteps.SlowDown;
			}
			break;
			
			case WheelGameSteps.SlowDown:
			// Speed drops by 12 per frame, not per second, so stopping from 600 takes 50 frames
			// whatever the frame rate.
			angularSpeed -= 12;
			float deg = angularSpeed * Time.deltaTime;
			angularSum += deg;
			if(angularSpeed > 0)
			{
				rollingplane.transform.RotateAround(giftGroup.transform.position, Vector3.forward, deg);
				giftGroup.transform.RotateAround(giftGroup.transform.position, Vector3.forward, deg);
				for(int i=0; i<giftArray.Length; i++)
				{
					angles[i] += deg;
				}
			}
			else
			{
				// Angle from straight up is 0..180 and made negative on the left half; a slot is
				// chosen when -45 lies strictly inside its window from angle-22.5 to angle+22.5,
				// e.g. angle -50 gives -72.5..-27.5 and wins. If no slot matches, selectIndex
				// keeps its previous value, 0 on the first run.
				for(int i=0; i<giftArray.Length; i++)
				{
					Vector3 offset = giftArray[i].transform.position - giftGroup.transform.position;
					Vector2 offset2D = new Vector2(offset.x, offset.y);
					float angle = Vector2.Angle(Vector2.up, offset2D);
					if((offset.x<0 && offset.y>0) || (offset.x<0 && offset.y<0))
					{
						angle = - angle;
					}
					float left = angle - 22.5f;						
					float right = angle + 22.5f;	
					if(left < -45 && right > -45)
					{
						selectIndex = i;
						break;
					}
				}
				wheelStep = WheelGameSteps.GameOver;
			}
			break;
			
			case WheelGameSteps.GameOver:
			if(!bOver) {

                // Spawns a fresh prefab of the selected slot's prize, using the same
                // code-to-prefab table as Awake.
                int lang = GameData.GetInstance().GetLang();

                if (!bEquipped)
                {
                    if (order[selectIndex] == 0)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? halfBloodPrefab : enHalfBloodPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 1)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? unLuckyPrefab : enUnLuckPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 2)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? unLuckyPrefab : enUnLuckPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 3)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? halfBloodPrefab : enHalfBloodPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 4)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? fullBloddPrefab : enFullBloodPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 5)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? unLuckyPrefab : enUnLuckPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 6)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? halfBloodPrefab : enHalfBloodPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 7)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? wudiPrefab : enWudiPrefab) as GameObject;
                    }
                }
                else
                {
                    if (order[selectIndex] == 0)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? halfBloodPrefab : enHalfBloodPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 1)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? unLuckyPrefab : enUnLuckPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 2)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? halfBloodPrefab : enHalfBloodPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 3)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? fullBloddPrefab : enFullBloodPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 4)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? wudiPrefab : enWudiPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 5)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? fullBloddPrefab : enFullBloodPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 6)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? fullBloddPrefab : enFullBloodPrefab) as GameObject;
                    }
                    else if (order[selectIndex] == 7)
                    {
                        prizeCopy = Instantiate(lang == GameData.LANG_CHN ? wudiPrefab : enWudiPrefab) as GameObject;
                    }
                }
				// The copy starts exactly over the chosen slot, with its rotation, so it appears
				// to lift off the wheel.
				Vector3 pos = prizeCopy.transform.position;
				pos.x = giftArray[selectIndex].transform.position.x;
				pos.y = giftArray[selectIndex].transform.position.y;
				pos.z = giftArray[selectIndex].transform.position.z;
				prizeCopy.transform.position = pos;
				prizeCopy.transform.rotation = giftArray[selectIndex].transform.rotation;
				
				// Timeline: wheel fades out over 0.5s, copy scales from 0.2s to 0.7s, flies to the
				// wheel's position from 0.7s to 1.7s and fades from 1s to 2s, mask clears from
				// 1.5s; ExecuteAction waits 2s so all of these finish first.
				iTween.ColorTo(gameObject, iTween.Hash("a", 0, "time", 0.5f, "delay", 0f));
				iTween.ScaleTo(prizeCopy, iTween.Hash("x", 0.5611712f, "y", 0.5611712f, "z", 0.5611712f, "time", 0.5f, "delay", 0.2f));
				iTween.MoveTo(prizeCopy, iTween.Hash("x", gameObject.transform.position.x, "y", gameObject.transform.position.y, "time", 1, "delay", 0.7f));
				iTween.ColorTo(prizeCopy, iTween.Hash("a", 0, "time", 1f, "delay", 1f));				
				iTween.ColorTo(mask, iTween.Hash("a", 0, "time", 0.2f, "delay", 1.5f));
				
				StartCoroutine(ExecuteAction());
				bOver = true;
			}
			break;
			
   			default:
   			break;
        }
	}
	
	IEnumerator ExecuteAction ()
	{
		yield return new WaitForSeconds(2.0f);
		gameObject.SetActiveRecursively(false);
		
		if(bEquipped)
		{
			// Equipped mapping: codes 0 and 2 revive with 3 life, 3, 5 and 6 with 6 life, 4 and 7
			// with wudi, and code 1 resets the player.
			if(order[selectIndex] == 0 || order[selectIndex] == 2)
			{
				player.Resurrection();
				player.life = 3;
			}
			else if(order[selectIndex] == 3 || order[selectIndex] == 5 || order[selectIndex] == 6)
			{
				player.Resurrection();
				player.life = 6;
			}
			else if(order[selectIndex] == 4|| order[selectIndex] == 7)
			{
				player.Resurrection();
				// Wudi prize: revives the player, sets wuding, records wuditime as now and starts
				// the wudi particles.
				player.wuding = true;
				player.wuditime = Time.time;
				player.particleManager.EmitWudi(true);
			}
			else 
			{
				player.ResetPlayer();
			}
		}
		else
		{
			// Unequipped mapping: codes 0, 3 and 6 revive with 3 life, 4 with 6 life, 7 with wudi,
			// and 1, 2 and 5 reset the player.
			if(order[selectIndex] == 0 || order[selectIndex] == 3 || order[selectIndex] == 6)
			{
				player.Resurrection();
				player.life = 3;
			}
			else if(order[selectIndex] == 4)
			{
				player.Resurrection();
				player.life = 6;
			}
			else if(order[selectIndex] == 7)
			{
				player.Resurrection();
				player.wuding = true;
				player.wuditime = Time.time;
				player.particleManager.EmitWudi(true);
			}
			else
			{
				player.ResetPlayer();
			}
		}
		
		// Removes the wheel and the shown prize copy once the prize has been applied.
		if (bOver) {
			Destroy (gameObject);
			Destroy (prizeCopy);
		}

        bShow = false;

    }
}
