/*
 * Picks one of two materials for this mesh from a number inside the loaded scene name.
 */
using UnityEngine;

public class ChangeColor : MonoBehaviour
{
    public Material[] mat;//创建材质数组
	void Start () 
    {
        // Characters 8 and 9 of the name must be digits or int.Parse throws; for example, 15 picks
        // mat[1] and 16 picks mat[0].
        if (int.Parse(Application.loadedLevelName.Substring(8, 2)) < 16)  //获取场景名的后两位并转化为整数来判断场景1-1到场景1-15（数组0对应材质，数组1时间线）
        {
            GetComponent<MeshRenderer>().material = mat[1];
        }
        else                                                        //场景1-16到EndScene场景（数组0第一个材质，数组1第二个材质）
        {
            GetComponent<MeshRenderer>().material = mat[0];
        }

	}
}
