/*
 * A trigger that maps its input type to a guide step and shows that step in the guide UI on
 * pickup.
 */
using UnityEngine;

public class GuideProp : PropBase 
{
    public PlayerInputType inputType = PlayerInputType.Left;
	public override void GetItem ()
	{
		// Defaults to the left step for any input type without a case.
		GuideStep guideStep = GuideStep.GameLeftOperation;
		//启动引导
		switch (inputType)
		{
		case PlayerInputType.Null:
			//引导弹出
			guideStep = GuideStep.GameStartOperation;
			break;
		case PlayerInputType.Left:
			//按下引导向左
			guideStep = GuideStep.GameLeftOperation;
			break;
		case PlayerInputType.Right:
			//引导向右
			guideStep = GuideStep.GameRightOperation;
			break;
		case PlayerInputType.Up:
			//引导向上
			guideStep = GuideStep.GameUpOperation;
			break;
		case PlayerInputType.Down:
			//引导向下
			guideStep = GuideStep.GameDownOperation;
			break;
		}

		// Every step except the opening one sets the time scale to zero and sets the pause flag.
		if (guideStep != GuideStep.GameStartOperation) 
		{
			//引导暂停游戏
			SingletonBase<GameTime>.Instance.TimeScale = 0.0f;
			SingletonBase<GameData>.Instance.IsPause = true;
		}


		SingletonMonoBehaviour<UIGuide>.Instance.Show(guideStep);
	}
}
