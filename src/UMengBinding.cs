/*
 * Forwards an event id and parameter string to a native function on iPhone builds; elsewhere the
 * call does nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class UMengBinding
{
	[DllImport("__Internal", EntryPoint = "_UMengOnEvent")]
    static extern void _UMengOnEvent(string eventId, string eventParam);
    
  public static void UMengOnEvent(string eventId, string eventParam)
  {
    if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_UMengOnEvent(eventId, eventParam);
		}
  }
}
