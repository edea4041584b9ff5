using UnityEngine;

public class WaterFall : MonoBehaviour
{
    public Material[] waterFalls;
    public float[] speeds;

	void FixedUpdate () 
    {
        // Two materials need two speeds, three need four; each speed is the seconds it takes to scroll
        // one full texture.
        if (waterFalls.Length > 1)
        {
            waterFalls[0].mainTextureOffset = new Vector2(0, Time.time/speeds[0]);
            waterFalls[1].mainTextureOffset = new Vector2(0, Time.time/speeds[1]);
            if (waterFalls.Length > 2)
                waterFalls[2].mainTextureOffset = new Vector2(Time.time/speeds[2], Time.time/speeds[3]);
        }
        else
        {
            waterFalls[0].mainTextureOffset = new Vector2(0, Time.time/speeds[0]);
        }   
    }
}
