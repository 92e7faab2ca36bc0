// Stand-in for the in-app billing plugin's product data.
public class IAPComboProduct
{
	public IAPComboProduct(string productId, string price)
	{
		ProductId = productId;
		Price = price;
	}

	public string ProductId { get; private set; }
	public string Price { get; private set; }
}
