// Stand-in for EZ GUI's UIStateToggleBtn (not the vendor's code): a toggle button that keeps the
// number of the state it shows (art is blank here, so only the number is kept).
using UnityEngine;

public class UIStateToggleBtn : MonoBehaviour
{
	int state;

	public int StateNum
	{
		get { return state; }
	}

	public void SetToggleState(int s)
	{
		state = s;
	}
}
