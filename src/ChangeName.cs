/*
 * While the object is selected in the editor and gizmos are drawn, each direct child is renamed to
 * gameObjectname and its world z is set to zAxis.
 */
using UnityEngine;

public class ChangeName : MonoBehaviour {
	public string gameObjectname;

	public float zAxis;

	public GameObject[] childGroup;

	// Use this for initialization
	void Start () {
	}

	void OnDrawGizmosSelected() {
		// The array is rebuilt on every call, so it always reflects the current children.
		childGroup = new GameObject[transform.childCount];
		for (int i = 0; i < childGroup.Length; i ++) {
			childGroup[i] = transform.GetChild(i).gameObject;
		}

		foreach (GameObject child in childGroup) {
			Vector3 pos = child.transform.position;
			pos.z = zAxis;
			child.transform.position = pos;
			child.name = gameObjectname;
		}
	}
}
