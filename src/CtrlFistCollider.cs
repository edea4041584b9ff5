/*
 * Enables or disables every collider listed in cols with one call.
 */
using UnityEngine;
public class CtrlFistCollider : MonoBehaviour
{
    public Collider[] cols;
    public void SetFistCollider(bool enable)
    {
        foreach (Collider fistCollider in cols)
            fistCollider.enabled = enable;
    }
}
