/*
 * Short-lived streak with a random roll. It moves along its negative right axis, and its speed
 * grows by one each physics step while its tint alpha fades. After 0.3 s it destroys its own
 * material copy and then itself.
 */
using UnityEngine;

public class FastRunParticle : MonoBehaviour
{
	private Color tintColor;
	private float speed = 1.0f;

	void Start (){
		Invoke ("DestroySelf",0.3f);

		transform.localRotation = Quaternion.Euler(new Vector3(Random.Range(0,360),0,0));
		tintColor = GetComponent<MeshRenderer>().material.GetColor("_TintColor");
	}
	void FixedUpdate () {
		transform.Translate(-transform.right * speed * Time.deltaTime,Space.World);
		tintColor.a -= Time.deltaTime * 2.5f;
		GetComponent<MeshRenderer>().material.SetColor("_TintColor",tintColor);
		speed++;
	}
	

	void DestroySelf(){
		Destroy (GetComponent<MeshRenderer>().material);
		Destroy (gameObject);

	}
	
}
