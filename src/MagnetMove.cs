/*
 * Plays the magnet's on and off effects. setEmit records the new state at once and starts a
 * coroutine. Turning on spawns the start effect under this object, then the centre effect. Turning
 * off spawns one end effect under each of the first two magnetArray entries.
 */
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
	public void setEmit(bool emit)
	{
		StartCoroutine(setEmitXT(emit));
		isEmit = emit;
	}
	IEnumerator setEmitXT(bool emit)
	{
		if(emit)
		{
			ParticleEmitter effect = (ParticleEmitter)Instantiate(startParticle,startParticle.transform.position,Quaternion.identity);
			effect.transform.parent = transform;
			// Waiting maxEnergy, the start effect's longest particle lifetime, lets that burst
			// finish before the centre effect appears.
			yield return new WaitForSeconds(startParticle.maxEnergy);
			effect = (ParticleEmitter)Instantiate(centreParticle,centreParticle.transform.position,Quaternion.identity);
			effect.transform.parent = transform;
		}
		else 
		{
			ParticleEmitter effect = (ParticleEmitter)Instantiate(endParticle,magnetArray[0].transform.position,Quaternion.identity);
			effect.transform.parent = magnetArray[0].transform;
			effect = (ParticleEmitter)Instantiate(endParticle,magnetArray[1].transform.position,Quaternion.identity);
			effect.transform.parent = magnetArray[1].transform;
		}
	}
}
