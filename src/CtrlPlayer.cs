/*
 * Picks the visible character model at start from GameState.playerIndex. Index 0 deactivates the
 * big model tree; 1 and 2 deactivate the small one and hide the girl or boy skinned meshes
 * respectively; any other index changes nothing.
 */
using UnityEngine;

public class CtrlPlayer : MonoBehaviour {
    public GameObject small;
    public GameObject big;
    public SkinnedMeshRenderer[] boy;
    public SkinnedMeshRenderer[] girl;
	// Use this for initialization
	void Start () {
        switch (GameState.playerIndex) { 
            case 0:
                big.SetActiveRecursively(false);
                break;
            case 1:
                small.SetActiveRecursively(false);
                foreach (SkinnedMeshRenderer sm in this.girl) {
                    sm.enabled = false;
                }
                break;
            case 2:
                small.SetActiveRecursively(false);
                foreach (SkinnedMeshRenderer sm in this.boy) {
                    sm.enabled = false;
                }
                break;
        }
	}

}
