/// <summary>
/// Receives the results WWWConnection.SendWWWResult hands on: result is "Success" or "Fail".
/// </summary>
public interface WWWListener {
	void OnPaymentSended(string result, string content);
	void OnPaymentCheck(string result, string content);
}
