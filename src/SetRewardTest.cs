/*
 * Replaces both balances with fixed amounts through ItemsManager rather than adding to them. It
 * does nothing if no manager was found at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRewardTest : MonoBehaviour
{
	[Space (10)]
	ItemsManager IM;

    public int Coins = 1000;
    public int Gems = 20;
	
	void Start () 
	{
		IM = ItemsManager.IManager;
	}
	
	public void SetReward ()
	{
		if (IM)
		{
			IM.SetCoins(Coins);
			IM.SetGems(Gems);
		}
	}
}
