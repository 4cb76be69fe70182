/*
 * Pairs a product id with an int-returning callback; both are read-only after construction.
 */
using System;
public class IAPRequest
{
	public readonly string productId;
	public readonly Func<int> callback;

	public IAPRequest(string id, Func<int> callback)
	{
		this.productId = id;
		this.callback = callback;
	}
}
