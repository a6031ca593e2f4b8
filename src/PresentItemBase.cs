// プレゼントアイテムの基礎となる情報
public class PresentItemBase
{
	/// <summary>
	/// Numbers start at 0, strings at null and isCharacterPresent at false until a caller sets
	/// them.
	/// </summary>
	public int present_id		= 0;
	public int present_kind		= 0;
	public string item_id;
	public string item_name;
	public int item_count		= 0;
	public string user_name;
	public string receive_limit;
	public string create_datetime= null;

	public bool isCharacterPresent = false;
}
