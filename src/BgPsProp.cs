/*
 * Picking this up shows or hides the background camera's particle effect, per isShowPS.
 */
using UnityEngine;

public class BgPsProp : PropBase 
{
	public bool isShowPS = true;
	public override void GetItem ()
	{
		if (isShowPS) 
		{
			BgCamera.Instance.ShowBgPS ();
		} 
		else 
		{
			BgCamera.Instance.HideBgPS ();	
		}
	}
}
