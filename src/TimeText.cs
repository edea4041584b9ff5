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
			// The clock counts from this component's start, not from level load.
			startTime = Time.time; 
		numText = new Texture[10];
		for (int i = 0; i < numText.Length; i++) {
			numText[i] =  (Texture)Resources.Load ("gameui/" + i.ToString());
		}
		}
		
		// Update is called once per frame
		void Update () {
		t = Time.time - 0;

		delta = t - startTime;

		// Invariant culture keeps the dot as separator. 75.5 gives "75.50", which yields 01:15:50.
		string str = delta.ToString("F2", CultureInfo.InvariantCulture);
	

		int index = str.IndexOf ('.');
		msString = str.Substring(index + 1); 
		string secIndex = str.Substring(0,index);
	

		// Whole seconds; minutes are taken from them and wrap at 60, so after an hour the clock
		// restarts from zero.
		int m = int.Parse(secIndex);

		secT = m;
		if(m >= 60)
		{
			secT = m % 60;
			minT = m / 60;
			secString = secT.ToString();
			if(secT < 10)
			{
				secString = "0" + secT.ToString();
			}
		}
		else if(m < 10)
		{
			// The string keeps the raw seconds text; 7 becomes "07".
			secString = "0" + secIndex;
		}
		else{
			secString = secT.ToString();
		}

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

		// Each digit is split out and parsed so the text is rebuilt as two digits per field.
		int j = int.Parse(minString.Substring(0,1));
		int k = int.Parse(minString.Substring(1));
		int l = int.Parse(secString.Substring(0,1));
		int a = int.Parse (secString.Substring(1));
		int s = int.Parse (msString.Substring(0,1));
		int d = int.Parse(msString.Substring(1));

		timeText.text = j + "" + k + ":" + l + "" + a + ":" + s + "" + d;

		}
}
