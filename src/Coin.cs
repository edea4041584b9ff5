/*
 * Handles a collectible. When the player enters its trigger, or something on layer 9 collides with
 * it, it spawns one of the first two particle prefabs, awards points by tag, plays the player's
 * cheer expression and destroys itself. A Pinenut adds 10 to starCount when its x scale is below
 * 1, otherwise 30, and shows the matching score prefab loaded in Start; Gold adds one to gemCount.
 * Separate coroutines toggle the children by distance and pull the coin toward a target.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour
{
	public GameObject[] particle;//粒子预设
	public ProScoreText scoreScript;//分数脚本
	/// <summary>
	/// Start overwrites both slots from Resources, so values set in the Inspector are replaced.
	/// </summary>
	public  GameObject[] scorePre = new GameObject[2];//分数预设
	private Transform playerTransform;
	private bool isFollow;
	private Player player;
	void Start ()
	{
		playerTransform = GameObject.FindWithTag ("Player").transform;
		player = GameObject.FindWithTag ("Player").GetComponent<Player> ();
		scorePre [0] = (GameObject)Resources.Load("ScorePre_10");
		scorePre [1] = (GameObject)Resources.Load("ScorePre_30");
	}

	void OnTriggerEnter (Collider col)
	{
		// Integer Random.Range excludes its upper bound, so the effect is element 0 or 1, and
		// particle needs at least two entries.
		if (col.CompareTag ("Player"))//有物体进入碰撞体
		{
			//生成粒子
			Instantiate (particle [UnityEngine.Random.Range (0, 2)], transform.position, Quaternion.identity);
			//松果
			if (transform.tag.Equals ("Pinenut")) {
				SoundManager.playTools ();
				// Scale picks the reward: x scale 0.8 gives 10 and ScorePre_10, while 1.0 gives 30
				// and ScorePre_30.
				if(transform.localScale.x<1){
					GameState.starCount+=10;//生成分数为10
					Instantiate (scorePre [0], transform.position, Quaternion.identity);//实例化分数预设
				}else{
					GameState.starCount+=30;//生成分数为30
					Instantiate (scorePre [1], transform.position, Quaternion.identity);//实例化分数预设
				}
				//金币
			} else if (transform.tag.Equals ("Gold")) {
				SoundManager.playGold ();
				GameState.gemCount ++;//生成金币加1
			}
			// The cheer and the destroy run for any tag, including objects that are neither
			// Pinenut nor Gold.
			player.showGainGoldExpression ();//播放喝彩表情
			Destroy (gameObject);
		}
	}

	void OnCollisionEnter (Collision col)
	{
		// This duplicates the trigger path for collisions from layer 9, so any change to the
		// rewards must be made in both places.
		if (col.gameObject.layer == 9) {
			//生成粒子
			Instantiate (particle [UnityEngine.Random.Range (0, 2)], transform.position, Quaternion.identity);
			//松果
			if (transform.tag.Equals ("Pinenut")) {
				SoundManager.playTools ();
				if(transform.localScale.x<1){
					GameState.starCount+=10;//生成分数为10
					Instantiate (scorePre [0], transform.position, Quaternion.identity);//实例化分数预设
				}else{
					GameState.starCount+=30;//生成分数为30
					Instantiate (scorePre [1], transform.position, Quaternion.identity);//实例化分数预设
				}
				//金币
			} else if (transform.tag.Equals ("Gold")) {
				SoundManager.playGold ();
				GameState.gemCount ++;//生成金币加1
			}
			player.showGainGoldExpression ();//播放喝彩表情
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Once a second, children are activated within 100 units of the player and deactivated beyond
	/// that. Each run starts a fresh coroutine instead of looping.
	/// </summary>
	IEnumerator myFixedUpdate ()
	{
		yield return new WaitForSeconds (1);
		if (Vector3.Distance (transform.position, playerTransform.position) < 100) {
			for (int i=0; i<transform.childCount; i++) { 
				transform.GetChild (i).gameObject.SetActiveRecursively (true);
			}
		} else {
			for (int i=0; i<transform.childCount; i++) { 
				transform.GetChild (i).gameObject.SetActiveRecursively (false);
			}
		}
		StartCoroutine (myFixedUpdate ());
	}

	public void MoveToPlayer2 (Transform target)
	{
		// The isFollow guard lets repeated calls start only one pull toward the target.
		if (!isFollow) {
			isFollow = true;
			StartCoroutine (MoveToPlayer (target));
		}
	}

	IEnumerator MoveToPlayer (Transform target)
	{
		float startTime = Time.time;
		while (startTime + 1.5f> Time.time) {
			// Slerp starts from the coin's current position each frame, so the approach speeds up
			// over the 1.5 s; the last step inside the loop uses a fraction just under 1.
			transform.position = Vector3.Slerp (transform.position, target.position, (Time.time - startTime) / 1.5f);
			yield return 0;
		}
	}
}
