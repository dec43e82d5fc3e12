/*
 * A ball obstacle. With isFallDown set, it starts hidden high above the track, appears when the
 * player comes near, drops to the ground and then rolls; otherwise it rolls from the start.
 * InitData resets the fall state and sets the start height. OnUpdate then runs whichever phase
 * applies: waiting, falling or rolling.
 */
using UnityEngine;


public class BigBallObs : ObstacleBase 
{
	public Transform modelTran;
	public float moveSpeed;
	
	[Header("是否从空中掉落")]
	public bool isFallDown;

	private bool hasFallDown;

	private float fallDownTime;
	private float fallDownHeight;
	private float totalFallDownHeight;
	private bool isRunning;
	
	public float rollSpeed = 250;
	private float gravity = 20;
	private float totalFallDownTime = 1.4f;
	
	public override void InitData (int id)
	{		
		base.InitData (id);
		isMoving = moveSpeed > 0;

		hasFallDown = false;
		isRunning = false;
		fallDownTime = 0;
		fallDownHeight = 0;
		
		if (isFallDown) 
		{
			shadowGO.SetActive(false);
			modelTran.gameObject.SetActive(false);
			
			totalFallDownTime = 1.4f;
			// Uses g·t² rather than half of it, so with gravity 20 and 1.4 s the ball starts at
			// 39.2 and lands just as the fall time runs out.
			totalFallDownHeight = gravity * Mathf.Pow(totalFallDownTime, 2);
			transform.position = new Vector3(transform.position.x, totalFallDownHeight, transform.position.z);
		} 
		else 
		{
			shadowGO.SetActive(true);
			modelTran.gameObject.SetActive(true);
		}
	}

	public override void OnUpdate (float deltaTime)
	{
		if (isFallDown)
		{
			//如果还没有开始下落
			if (!hasFallDown) 
			{	
				Vector3 playerPos = PlayerController.Instance.transform.position;
				if (transform.position.z - playerPos.z < SectionSettingData.Instance.fallDownDistance) 
				{
					modelTran.gameObject.SetActive (true);
					hasFallDown = true;
				}
				return;
			} 
			//如果已经开始下落，但 还没到地面
			else if (!isRunning)
			{
				fallDownTime += deltaTime;
				fallDownHeight = gravity * Mathf.Pow(fallDownTime, 2);
				
				// Clamped at zero so that an overshooting last frame does not sink the ball below
				// the ground.
				float height = Mathf.Max(0,totalFallDownHeight - fallDownHeight);
				transform.position = new Vector3(transform.position.x, height, transform.position.z);

				if (fallDownTime >= totalFallDownTime || fallDownHeight >= totalFallDownHeight)
				{
					shadowGO.SetActive(true);
					isRunning = true;
				}
				return;
			}
			//如果已经下落到地面上了
		}

		if (moveSpeed == 0)
		{
			return;
		}
		// Moves backward along its own z while the model spins about x at rollSpeed degrees per
		// second.
		transform.Translate (Vector3.back * moveSpeed * deltaTime);
		modelTran.Rotate (new Vector3 (rollSpeed * deltaTime, 0, 0));
	}
}
