/// <summary>
/// Two serializable data holders for purchases: Receipt keeps the store, transaction id and
/// payload, and PayloadAndroid keeps json and signature. The parameterless constructors set every
/// field to an empty string rather than null.
/// </summary>
[System.Serializable]
public class Receipt
{
	public string store;
	public string transactionID;
	public string payload; // For Google Play this contains a json and a signature

	public Receipt()
	{
		this.store	= this.transactionID = this.payload = string.Empty;
	}

	public Receipt(string store, string transactionID, string payload)
	{
		this.store			= store;
		this.transactionID	= transactionID;
		this.payload		= payload;
	}
}

[System.Serializable]
public class PayloadAndroid
{
	public string json;
	public string signature;

	public PayloadAndroid()
	{
		json = signature = string.Empty;
	}

	public PayloadAndroid(string json, string signature)
	{
		this.json		= json;
		this.signature	= signature;
	}
}
