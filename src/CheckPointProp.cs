/*
 * A checkpoint that spawns a reward drop two units before itself when initialised. On pickup it
 * bumps the checkpoint counters, raises the player's speed level and checks for a gift. Recycle
 * returns the drop to the drop manager.
 */
using UnityEngine;

public class CheckPointProp : PropBase {
	
	private Transform dropTran;
	
	public override void InitData (int id)
	{
        base.InitData(id);
		// The drop differs when the player already holds four normal treasures.
		bool isFourFull = SingletonBase<PlayerData>.Instance.GetNormalTreasureCount () == 4;
		dropTran = SingletonBase<DropItemManager>.Instance.DropReward (transform.position - new Vector3 (0, 0, 2),isFourFull);
	}

	public override void GetItem ()
	{
		if (SingletonBase<GameData>.Instance.IsAircraft == false)
		{
			CharacterShowManager.Instance.GetProp();
		}
		//途经检查点是任务变量
		SingletonBase<GameData>.Instance.TaskGoThroughCheckPoint ++;
		
		//途经检查点提升速度
		PlayerMoveData.Instance.AddSpeedLevel ();
		PlayerController.Instance.playerMoveController.AddSpeedLevel ();
		//途经一定数目的检查点,触发随机同伴礼包
		SingletonBase<AutoGiftCheck>.Instance.CheckPointGift();

        SingletonBase<GameData>.Instance.checkPointCount++;
	}

	public override void Recycle ()
	{
		base.Recycle();
		if (dropTran != null) 
		{
			SingletonBase<DropItemManager>.Instance.Recycle (dropTran);
			dropTran = null;
		}
	}
}
