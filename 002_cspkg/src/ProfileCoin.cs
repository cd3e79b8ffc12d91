/*
 * Binds a PlayerInfoItem to the Coin info type on Awake and forwards coin amounts to it, starting
 * its gradual change after each SetValue.
 */
using UnityEngine;

/// <summary>
/// 金币资源显示
/// </summary>
public class ProfileCoin : MonoBehaviour
{
	/// <summary>
	/// 对应信息条目
	/// </summary>
	public PlayerInfoItem infoItem;

	public static EPlayerInfoType InfoType = EPlayerInfoType.Coin;
	void Awake()
	{
		infoItem.SetType(InfoType);
	}

	public void UpdateResource(int value, bool changeImmediately)
	{
		infoItem.SetValue(value, 0, changeImmediately);
		infoItem.StartgraduallyChange();
	}
}
