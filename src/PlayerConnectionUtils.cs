/*
 * Builds a one-field JSON object string that carries the given trade id.
 */
using UnityEngine;


public class PlayerConnectionUtils
{
	public static string GetCheckSMSPaymentString(string phone, string tradeid)
	{
		return "{\"trade_id\":\"" + tradeid + "\"}";
	}
}
