using UnityEngine;
using System.Collections;

/*
功能  ： 序列帧动画控制
备注  ： 可以基于Update来写
备注2 ： 通过控制偏移量实现
*/
public class UVAnimation_my : MonoBehaviour
{

    /// <summary>
    /// Column and row counts of the sprite sheet; both must be nonzero or the scale and step become
    /// infinite.
    /// </summary>
    public int XTile = 1;
    public int YTile = 1;

    private Vector2 offset = Vector2.zero;
    public float cylies = 0;

    private float xoffset;
    private float yoffset;

    Material selfMaterial = null;
    private float tempTime = 0;

    void Start()
    {
        // Accessing .material makes a per-renderer instance, so other objects sharing the material
        // keep their offset.
        selfMaterial = GetComponent<MeshRenderer>().material;
        //x,y 为分割 U和V
        selfMaterial.mainTextureScale = new Vector2(1.0f / XTile, 1.0f / YTile);
        xoffset = 1f / XTile;
        yoffset = 1f / YTile;
    }
    /*
    功能  ： 通过帧数来控制偏移量
    备注  ： 使用了协程方式
    */
    IEnumerator UVAnimation_XT(float time)
    {
        //传进来的Times控制速度，速度越小，切换图片速度越快
        for (int i = 0; i < XTile; i++)
        {
            for (int j = 0; j < YTile; j++)
            {
                // j steps the x offset and i the y offset, so the loops are only right when XTile
                // equals YTile.
                offset = new Vector2(j * xoffset, i * yoffset);

                //控制偏移量offset
                selfMaterial.mainTextureOffset = offset;

                // Restarting the coroutine below replays the sheet indefinitely.
                yield return new WaitForSeconds(time);
            }
        }

        //通过参数使循环
        StartCoroutine(UVAnimation_XT(time));
    }

    void FixedUpdate()
    {
        // Advances one frame per fixed step; for example XTile = 4 gives x offsets 0, 0.25, 0.5,
        // 0.75.
        offset.x += xoffset;
        // Repeated additions of 1/XTile need not sum exactly to 1, so the row ends once x is
        // within half a step of 1.
        if (offset.x > 1 - xoffset / 2)
        {
            offset.y += yoffset;
            offset.y = (offset.y > 1 - yoffset / 2) ? 0 : offset.y;
            offset.x = 0;
        }
        selfMaterial.mainTextureOffset = offset;
    }

}
