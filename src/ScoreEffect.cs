/*
 * Plays a number animation by swapping this object's material texture through numText entries 0 up
 * to finalNum-1, the first after startTime seconds and each later one 0.15s after the previous.
 * FixedUpdate starts the coroutine once.
 */
using System.Collections;
using UnityEngine;

public class ScoreEffect : MonoBehaviour
{
	int score;
	int scoreDigit;
	public Texture[] numText;
	int[] numArray;
	bool bComplete;

	public int finalNum;
	public float startTime;
	
	// Use this for initialization
	void Start ()
	{
		bComplete = false;
		setNum(finalNum);
	}
	
	void FixedUpdate ()
	{
		if(bComplete)
		{
			return;
		}
		
		StartCoroutine(scrollDigit(score));
	}
	
	IEnumerator scrollDigit(int count)
	{
		// Set before the first wait, so the following FixedUpdate calls return early and no second
		// coroutine starts.
		bComplete = true;
		
		int texIndex = 0;
		// finalNum 3 shows numText[0], then [1], then [2] and stops there; finalNum 0 or less
		// leaves the texture unchanged.
		while(texIndex < count)
		{
			if(texIndex == 0)
			{
				yield return new WaitForSeconds(startTime);
			}
			else
			{
				yield return new WaitForSeconds(0.15f);
			}
			
			renderer.material.mainTexture = numText[texIndex];
			texIndex++;
		}
	}
	
	void setNum(int num)
	{
		score = num;
		
		int digitCount = num.ToString().Length;
		
		numArray = new int[digitCount];
		for(int i =0; i<digitCount; i++)
		{
			numArray[i] = (int)Mathf.Pow(10, digitCount-i);
		}
	}
}
