/*
 * A container item that updates every child in itemList each frame, then moves itself backward
 * along its z at moveSpeed.
 */
using UnityEngine;
using System.Collections.Generic;


public class GroupBase : ItemBase 
{
	public int groupId;

	public float moveSpeed;

	private int itemCount;

	public List<ItemBase> itemList = new List<ItemBase>();

	private float coinEulerAngles = 0;

	public override void InitData (int id)
	{
		base.InitData (id);
		itemList.Clear ();
	}

	public override void OnUpdate (float deltaTime)
	{
		itemCount = itemList.Count;
		for (int i = 0; i < itemList.Count; i++) 
		{
			itemList[i].OnUpdate(deltaTime);	
		}
		if (moveSpeed == 0)
		{
			return;
		}
		transform.Translate (Vector3.back * moveSpeed * deltaTime);
	}

	/// <summary>
	/// Returns the current angle and then advances it by coinDeltaAngle, so with a step of 30
	/// successive calls give 0, 30, 60.
	/// </summary>
	public float GetCoinEulerAngles ()
	{
		float angle = coinEulerAngles % 360;
		coinEulerAngles += SectionSettingData.Instance.coinDeltaAngle;
		return angle;
	}
}
