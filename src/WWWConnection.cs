/*
 * Sends an HTTP request with Unity's WWW inside a coroutine and reports the outcome to a
 * WWWListener according to the request type. With content it posts the UTF-8 bytes, after logging
 * each line; without content it sends a GET. On error the listener gets "Fail" with the original
 * content, and on success it gets "Success" with the response text. Only the payment and
 * payment-check types reach the listener, so REQUEST_LOG and other values produce no callback.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

using UnityEngine;
using System.IO;
using System.Text;
using System.Net.Sockets;

public class WWWConnection
{
	public static int REQUEST_LOG = 1;
	public static int REQUEST_PAYMENT = 2;
	public static int REQUEST_PAYMENT_CHECK = 3;

	public static IEnumerator DoPostConnection(string url, string content, WWWListener listener, int wwwType)
	{
		byte[] contentBytes = new byte[1];
		WWW www = null;

		if (content != null)
		{
			contentBytes = Encoding.UTF8.GetBytes(content);

			MemoryStream readStream = new MemoryStream(contentBytes);
			StreamReader sr = new StreamReader(readStream, Encoding.ASCII);
			string line;
			while ((line = sr.ReadLine()) != null)
			{
				Debug.Log(line);
			}

			www = new WWW(url, contentBytes);
		}
		else
		{
			// The initial one-byte contentBytes is unused on this path, because WWW(url) sends no
			// body.
			www = new WWW(url);
		}

		yield return www;

		if (www.error != null)
		{
			Debug.Log(www.error);
			SendWWWResult(listener, "Fail", content, wwwType);
		}
		else
		{
			Debug.Log("result = " + www.text);
			SendWWWResult(listener, "Success", www.text, wwwType);
		}
	}


	public static void SendWWWResult(WWWListener listener, string result, string content, int wwwType)
	{
		if (wwwType == REQUEST_PAYMENT)
		{
			listener.OnPaymentSended(result, content);
		}
		else if (wwwType == REQUEST_PAYMENT_CHECK)
		{
            listener.OnPaymentCheck(result, content);
        }
	}
}
