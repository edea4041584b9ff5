/*
 * Each frame shows the player's life as "X n" and the star count as four digits, so 42 shows as
 * "0042". Start loads ten digit textures from Resources and finds the player by its tag.
 */
using UnityEngine;


public class ProScoreText : MonoBehaviour {
	
	public int iCount = 0;
	public GameObject Num1;
	public GameObject Num2;
	public GameObject Num3;
	public GameObject Num4;
	public Texture[] numText;
	public TextMesh numTextmesh;
	public TextMesh lifeTextmesh;
	private Player player;
	// Use this for initialization
	void Start () {
		numText = new Texture[10];
		for (int i = 0; i < numText.Length; i++) {
			numText[i] =  (Texture)Resources.Load ("gameui/" + i.ToString());
		}
		player = GameObject.FindWithTag("Player").GetComponent<Player>();
	}
	
	// Update is called once per frame
	void Update () {
		lifeTextmesh.text = "X " + player.life;
		iCount = GameState.starCount;
		
		string str = iCount.ToString();
		
		int strLen = str.Length;
		
		// This is negative for counts above four digits, so no padding is added and the full
		// number shows.
		int padCount = 4 - strLen;
		
		// 数字前补0操作
		for (int i = 0; i < padCount; i++)
		{
			str = "0" + str;
		}
		
		string digit1 = str.Substring(0, 1);
		string digit2 = str.Substring(1, 1);
		string digit3 = str.Substring(2, 1);
		string digit4 = str.Substring(3, 1);
		
		// 拼凑最终的字符串
		numTextmesh.text= str;
		
		if (strLen > 4)
		{
			return;
			
		}
		
	}
}
