using UnityEngine;
using System.Collections;

public class MagnetMove : MonoBehaviour {

	public ParticleEmitter[] magnetArray;
	[HideInInspector]
	Transform thisTransform;
	Vector3 sphereScale;
	public bool isEmit = false;
	public ParticleEmitter startParticle;
	public ParticleEmitter endParticle;
	public ParticleEmitter centreParticle;
	// Use this for initialization
	void Start () {
		thisTransform = transform;
		sphereScale = thisTransform.localScale;
	}
	public void setEmit(bool isEmits)
	{
		// The flag is set at once, while the coroutine's spawns happen over time.
		StartCoroutine(setEmitXT(isEmits));
		isEmit = isEmits;
	}
	IEnumerator setEmitXT(bool isEmits)
	{
		if(isEmits)
		{
			ParticleEmitter temp = (ParticleEmitter)Instantiate(startParticle,startParticle.transform.position,Quaternion.identity);
			temp.transform.parent = transform;
			// The centre effect waits for the start effect's longest particle life.
			yield return new WaitForSeconds(startParticle.maxEnergy);
			temp = (ParticleEmitter)Instantiate(centreParticle,centreParticle.transform.position,Quaternion.identity);
			temp.transform.parent = transform;
		}
		else 
		{
			// Needs at least two entries in magnetArray.
			ParticleEmitter temp = (ParticleEmitter)Instantiate(endParticle,magnetArray[0].transform.position,Quaternion.identity);
			temp.transform.parent = magnetArray[0].transform;
			temp = (ParticleEmitter)Instantiate(endParticle,magnetArray[1].transform.position,Quaternion.identity);
			temp.transform.parent = magnetArray[1].transform;
		}
	}
}
