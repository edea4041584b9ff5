using UnityEngine;

public class RotationTrail : MonoBehaviour {

	public float speed;

	float time=0;
	// Use this for initialization
	void Start () {
		// Destroyed after 0.1 to 0.2 s, so the 0.5 s limit below is never reached.
		Invoke ("DestroySelf",Random.Range(.1f,.2f));
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		if(time < 0.5f)
		{
			transform.Translate(Vector3.up * speed * Time.deltaTime,Space.Self);
			// Shrinks scale by deltaTime each frame while it moves along its local up.
			transform.localScale *=1- Time.deltaTime;
		}
	}

	void DestroySelf(){
		Destroy (gameObject);
	
	}
}
