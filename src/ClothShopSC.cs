using UnityEngine;

/// <summary>
/// The costume shop. ECs_Style numbers the costumes as GameData.GetEquippedCloth does.
/// </summary>
public class ClothShopSC : MonoBehaviour
{
	public enum ECs_Style
	{
		Style_Initial = 0,
		Style_Scottish = 1,
		Style_Technical = 2
	}
}
