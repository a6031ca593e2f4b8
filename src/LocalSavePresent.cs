using System.Collections.Generic;

/// <summary>
/// プレゼントをサーバから取得した時点の情報を保持するローカルセーブ
/// </summary>
public class LocalSavePresent
{
	/// <summary>
	/// 受け取り済みのログインボーナス
	/// </summary>
	public LoginBonusClassAPIData loginBonusData = null;


	/// <summary>
	/// プレゼントボックス
	/// </summary>
	public List<PresentItemBase> localPresentList = new List<PresentItemBase>();

	/// <summary>
	/// 月ログインボーナスリスト
	/// </summary>
	public List<LoginBonusClassAPIData> loginBonusList = new List<LoginBonusClassAPIData>();
}
