/*
 * Sets textures on three materials by level index, using tex 0 to 2 below index 15 and tex 3 to 5
 * from 15 on.
 */
using UnityEngine;

public class IslandChangeTex : MonoBehaviour
{
    public Material[] mat;
    public Texture[] tex;

	void Start () 
    {
        //得到当前关卡序号
        int curLevelIdx = GameData.GetInstance().GetCurLevelIdx();
        //判断
        if (curLevelIdx < 15)       //场景1-15之前
        {
            // The change is made on the material objects themselves, so every renderer using them
            // shows it.
            mat[0].mainTexture = tex[0];
            mat[1].mainTexture = tex[1];
            mat[2].mainTexture = tex[2];
        }
        else                //场景1-16到EndScene场景
        {
            mat[0].mainTexture = tex[3];
            mat[1].mainTexture = tex[4];
            mat[2].mainTexture = tex[5];
        }
	}
}
