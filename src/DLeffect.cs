/*
 * Update compares the last step time with Time.time and, when more than 0.1 s has passed, advances
 * the index and moves the texture offset to one quarter of a 2x2 sheet.
 */
using UnityEngine;

/// <summary>
/// Steps a texture flipbook every 0.1 s.
/// </summary>
public class DLeffect : MonoBehaviour
{
	public int index;
	private float time;
	private Material dlMaterial;
	void Start ()
	{
		// Reading material gives this renderer its own material copy, so changing the offset moves
		// only this object's texture.
		dlMaterial = GetComponent<MeshRenderer> ().material;
	}

	void Update ()
	{
		if (time + 0.1f < Time.time) {
			time = Time.time;
			// The index cycles 1, 2, 3, 0.
			index = index > 2 ? 0 : index + 1;

			Vector2 offset = Vector2.zero;
			offset.x = (index % 2) * 0.5f;
			// Resulting offsets: 0→(0,0), 1→(0.5,0), 2→(0,0.5), 3→(0.5,0.5).
			offset.y = index > 1 ? 0.5f : 0;
			offset.x = Mathf.Clamp (offset.x, 0, 0.5f);
			offset.y = Mathf.Clamp (offset.y, 0, 0.5f);
			dlMaterial.mainTextureOffset = offset;
		}
	}
}
