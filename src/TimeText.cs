/*
 * Shows time since Start as "MM:SS:CC", where CC is hundredths of a second. Update formats the
 * elapsed seconds to two decimals, splits the text at the dot, then builds two-digit minute and
 * second strings from the whole part.
 */
using UnityEngine;
using System.Globalization;


public class TimeText : MonoBehaviour {

    private float startTime ;
    private float delta;
   private float t ; 
    private string msString ;
    private string secString ;
    private string minString ;
    private int secT;
    private int minT;
	public GameObject Min1;
	public GameObject Min2;
	public GameObject Sec1;
	public GameObject Sec2;
	public GameObject MSec1;
	public GameObject MSec2;
	public Texture[] numText;
	public TextMesh timeText;
		// Use this for initialization
		void Start () {
			startTime = Time.time; 
		numText = new Texture[10];
		for (int i = 0; i < numText.Length; i++) {
			numText[i] =  (Texture)Resources.Load ("gameui/" + i.ToString());
		}
		}
		
		// Update is called once per frame
		void Update () {
		t = Time.time;

		delta = t - startTime;

		// Invariant culture guarantees the '.' that IndexOf needs. For example, 75.437 gives
		// "75.44", with ms "44" and whole "75".
		string elapsedText = delta.ToString("F2", CultureInfo.InvariantCulture);
	

		int dotIndex = elapsedText.IndexOf ('.');
		msString = elapsedText.Substring(dotIndex + 1); 
		string secText = elapsedText.Substring(0,dotIndex);
	

		int totalSec = int.Parse(secText);

		secT = totalSec;
		// 75 s gives secT 15 and minT 1, shown as "01:15:44". minT is a field that only changes at
		// 60 s or more, so below that it keeps its default 0.
		if(totalSec >= 60)
		{
			secT = totalSec % 60;
			minT = totalSec / 60;
			secString = secT.ToString();
			if(secT < 10)
			{
				secString = "0" + secT.ToString();
			}
		}
		else if(totalSec < 10)
		{
			secString = "0" + secText;
		}
		else{
			secString = secT.ToString();
		}

		// From 60 minutes on the display wraps, so 61 minutes shows as "01".
		if(minT >= 60)
		{
			minT = minT % 60;
			minString = minT.ToString();
			if(minT < 10)
			{
				minString = "0" + minString;
			}
		}
		else if(minT < 10)
		{
			minString = "0" + minT.ToString();
		}
		else{
			minString = minT.ToString();
		}

		int minTens = int.Parse(minString.Substring(0,1));
		int minUnits = int.Parse(minString.Substring(1));
		int secTens = int.Parse(secString.Substring(0,1));
		int secUnits = int.Parse (secString.Substring(1));
		int msTens = int.Parse (msString.Substring(0,1));
		int msUnits = int.Parse(msString.Substring(1));

		timeText.text = minTens + "" + minUnits + ":" + secTens + "" + secUnits + ":" + msTens + "" + msUnits;

		}
}
