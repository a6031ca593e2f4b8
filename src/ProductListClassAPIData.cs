/*
 * Serializable product entry: a 64-bit id, a name, a float amount and a gold amount to add.
 */
using System;

[Serializable]
public class ProductListClassAPIData
{
	public long product_id;
	public string product_name;
	public float amount;
	public int add_gold;
}
