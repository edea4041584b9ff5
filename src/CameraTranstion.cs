using UnityEngine;

/// <summary>
/// The mask over a scene as it opens: its renderer fades from opaque to clear over time seconds.
/// IsMaskOver is false from the moment a mask wakes until it has faded out.
/// </summary>
public class CameraTranstion : MonoBehaviour
{
	public float time = 1f;
	
	private static bool maskOver = false;
	private float elapse;
	
	void Awake()
	{
		maskOver = false;
	}
	
	void Update()
	{
		elapse += Time.deltaTime;
		Color c = renderer.material.color;
		c.a = 1f - Mathf.Clamp01(elapse / time);
		renderer.material.color = c;
		if (elapse >= time)
		{
			renderer.enabled = false;
			maskOver = true;
			enabled = false;
		}
	}
	
	public static bool IsMaskOver()
	{
		return maskOver;
	}
}
