using System.Collections;
using UnityEngine;

/// <summary>
/// Slides four panel images in one after another, each 0.5s apart in delay, to x positions measured
/// once in Start.
/// </summary>
public class PauseUILeftEffect : MonoBehaviour
{
	public GameObject Image1;
	public GameObject Image2;
	public GameObject Image3;
	public GameObject Image4;

	bool bComplete;

	float posx1;
	float posx2;
	float posx3;
	float posx4;

	// Use this for initialization
	void Start ()
	{
		bComplete = false;

		// Shift 10 local units right, read the local x there, then put the image back; that x
		// becomes the slide target, so the image rests where it sits now until a move starts.
		Vector3 pos1 = Image1.transform.localPosition;
		pos1.x += 10;
		Image1.transform.localPosition = pos1;
		posx1 = Image1.transform.localPosition.x;
		pos1.x -= 10;
		Image1.transform.localPosition = pos1;

		Vector3 pos2 = Image2.transform.localPosition;
		pos2.x += 10;
		Image2.transform.localPosition = pos2;
		posx2 = Image2.transform.localPosition.x;
		pos2.x -= 10;
		Image2.transform.localPosition = pos2;

		Vector3 pos3 = Image3.transform.localPosition;
		pos3.x += 10;
		Image3.transform.localPosition = pos3;
		posx3 = Image3.transform.localPosition.x;
		pos3.x -= 10;
		Image3.transform.localPosition = pos3;

		Vector3 pos4 = Image4.transform.localPosition;
		pos4.x += 10;
		Image4.transform.localPosition = pos4;
		posx4 = Image4.transform.localPosition.x;
		pos4.x -= 10;
		Image4.transform.localPosition = pos4;
	}

	public void MoveLeftPart()
	{
		// Local targets, as MiniItween moves the local position; delays step by 0.2s so the images
		// arrive staggered.
		MiniItween.MoveTo(Image1, new Vector3(posx1, Image1.transform.localPosition.y, Image1.transform.localPosition.z), 0.5f, 1);
		MiniItween.MoveTo(Image2, new Vector3(posx2, Image2.transform.localPosition.y, Image2.transform.localPosition.z), 0.5f, 1.2f);
		MiniItween.MoveTo(Image3, new Vector3(posx3, Image3.transform.localPosition.y, Image3.transform.localPosition.z), 0.5f, 1.4f);
		MiniItween.MoveTo(Image4, new Vector3(posx4, Image4.transform.localPosition.y, Image4.transform.localPosition.z), 0.5f, 1.6f);
	}
	
	/// <summary>
	/// Sets bComplete before the first yield, then issues the same moves as MoveLeftPart one frame
	/// later.
	/// </summary>
	IEnumerator Move ()
	{
		bComplete = true;
		
		yield return new WaitForSeconds(0.0f);
		
		MiniItween.MoveTo(Image1, new Vector3(posx1, Image1.transform.localPosition.y, Image1.transform.localPosition.z), 0.5f, 1);
		MiniItween.MoveTo(Image2, new Vector3(posx2, Image2.transform.localPosition.y, Image2.transform.localPosition.z), 0.5f, 1.2f);
		MiniItween.MoveTo(Image3, new Vector3(posx3, Image3.transform.localPosition.y, Image3.transform.localPosition.z), 0.5f, 1.4f);
		MiniItween.MoveTo(Image4, new Vector3(posx4, Image4.transform.localPosition.y, Image4.transform.localPosition.z), 0.5f, 1.6f);
	}
}
