using UnityEngine;
public class CtrlFistCollider : MonoBehaviour
{
    /// <summary>
    /// All of the colliders are switched together, on or off.
    /// </summary>
    public Collider[] cols;
    public void SetFistCollider(bool b)
    {
        foreach (Collider i in cols)
            i.enabled = b;
    }
}
