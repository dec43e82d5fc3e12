/*
 * Picking this up sets the player camera to SingleRun, or to Run when isSingleRun is off.
 */
using UnityEngine;

public class CameraProp : PropBase
{
	public bool isSingleRun = true;
	
	public override void GetItem ()
	{
		if (isSingleRun) 
		{	
			PlayerCamera.Instance.SetCameraType (PlayerCamera.CameraType.SingleRun);
		} 
		else 
		{
			PlayerCamera.Instance.SetCameraType (PlayerCamera.CameraType.Run);
		}
	}
}
