using UnityEngine;

public class SetPositionEditor : MonoBehaviour {

		public Transform target; //this changeValue script handles the child of the target transform, can not handle component of target which on itself has,
	//this script is not suggest to use widely,thats pretty bad
	public float changeValue;
	public enum changeAxis{
		X,Y,Z ,
	}
	public changeAxis changeAxis_my= changeAxis.X;

	void Start()
	{
	
	}
	void OnDrawGizmosSelected()
	{
		if(!enabled)
			return;
		// Throws if target is unassigned. Only direct children move; grandchildren follow their
		// parents.
		for (int i = 0; i < target.childCount;i++)
		{
			Vector3 vec = target.GetChild(i).transform.position;
			switch(changeAxis_my)
			{
			case changeAxis.X:
				vec.x = changeValue;
				target.GetChild(i).transform.position = vec;
				break;
			case changeAxis.Y:
				vec.y = changeValue;
				target.GetChild(i).transform.position = vec;
				break;
			case changeAxis.Z:
				vec.z = changeValue;
				target.GetChild(i).transform.position = vec;
				break;
			default:break;
			}
		}

	}




}
