/*
 * A collectable energy coin. It spins only within 20 units of the player and shows one or two coin
 * models according to the double-coin state. Once magnetised, it flies toward the player or the
 * magnet model and collects itself when it reaches the target's z. GetItem hides it, plays
 * feedback and adds one or two to the energy and task counters. InitData must run first, since it
 * caches the player references used later.
 */
using UnityEngine;
using DG.Tweening;

public class CoinProp : PropBase
{
	public Transform singleTran;
	public Transform double1Tran;
	public Transform double2Tran;
    public Transform singlePSTran;
    public Transform doublePSTran;

	private Transform selfTran;
	private bool isMagnet;
	private PlayerPropControl propControl;
	private Vector3 targetPos;
	/// <summary>
	/// Distance at which the magnet pull speed reaches zero.
	/// </summary>
	private float maxMagnetDistance = 15;
	private Transform targetTran;
	private Vector3 singleTranRotate;

	public override void InitData (int id)
	{
        base.InitData(id);
		targetTran = PlayerController.Instance.transform;
		propControl = PlayerController.Instance.playerPropController;
		isMagnet = false;
		// Seeds the spin step; OnUpdate recomputes it from each frame's delta.
		singleTranRotate = new Vector3 (0, SectionSettingData.Instance.coinRotateSpeed * Time.deltaTime, 0);
		if (selfTran == null) 
		{
			selfTran = transform;
		}
		// False skips the bounce tween for a freshly spawned coin.
		SetDoubleCoin (false);
	}

	public void SetEulerAngles (float angle)
	{
		singleTran.localEulerAngles = new Vector3 (0, angle, 0);
		double1Tran.localEulerAngles = new Vector3 (0, angle, 0);
		double2Tran.localEulerAngles = new Vector3 (0, angle, 0);
	}
	
	/// <summary>
	/// Reads GameData.IsDoubleCoin at call time; on low quality both particle objects end up off,
	/// whichever model was chosen.
	/// </summary>
	public void SetDoubleCoin (bool isAnim = true)
	{
		if (SingletonBase<GameData>.Instance.IsDoubleCoin)
		{
			singleTran.gameObject.SetActive(false);
			double1Tran.gameObject.SetActive(true);
			double2Tran.gameObject.SetActive(true);
            singlePSTran.gameObject.SetActive (false);
            doublePSTran.gameObject.SetActive (true);
		} 
		else
		{
			singleTran.gameObject.SetActive(true);
			double1Tran.gameObject.SetActive(false);
			double2Tran.gameObject.SetActive(false);
            singlePSTran.gameObject.SetActive (true);
            doublePSTran.gameObject.SetActive (false); 
		}

		if (SingletonBase<QualitySetting>.Instance.IsHighQuality && isAnim)
		{
			// Rises to local y 1 over 0.3 s, then after a 0.3 s delay settles to 0.5, making a
			// hop.
			singleTran.parent.DOLocalMoveY (1, 0.3f).SetEase (Ease.OutBack);
			singleTran.parent.DOLocalMoveY (0.5f, 0.3f).SetDelay (0.3f).SetEase (Ease.OutBack);
		}
        if (SingletonBase<QualitySetting>.Instance.IsLowQuality) 
        {
            singlePSTran.gameObject.SetActive(false);
            doublePSTran.gameObject.SetActive(false);
        }

	}
	
	public override void GetItem ()
	{
		base.GetItem ();

        Hide ();
        // Clearing isMagnet stops OnUpdateMagnet from collecting the same coin again.
        isMagnet = false;
        AudioManager.Instance.PlaySound (SoundName.GetEnergy);

        Transform playerTran = PlayerController.Instance.transform;
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality)
        {
            // The pickup effect attaches to the magnet model while the magnet is active, and
            // otherwise to the player 0.6 units up.
            if (propControl.isMagnet)
            {
                SceneParticleController.Instance.PlayParticle ("FX_nengliangshi01", propControl.magnetModel.position + new Vector3 (0, 0.1f, 0.3f), 0.5f, propControl.magnetModel);
            } 
            else
            {
                SceneParticleController.Instance.PlayParticle ("FX_nengliangshi01", playerTran.position + playerTran.up * 0.6f, 0.5f, playerTran);
            }
        }

        // A doubled coin adds two to each counter that the single branch adds one to.
        if (SingletonBase<GameData>.Instance.IsDoubleCoin)
		{
			SingletonBase<GameData>.Instance.EnergyCount += 2;
			SingletonBase<GameData>.Instance.TaskCollectCoin +=2;
			if (SingletonBase<GameData>.Instance.IsMagnet)
			{
				SingletonBase<GameData>.Instance.TaskCollectCoinByMagnet +=2;
			}
			if (SingletonBase<GameData>.Instance.IsAircraft)
			{
				SingletonBase<GameData>.Instance.TaskColletCoinByFly+=2;
			}
			// This counter grows only while the current task is unfinished and no prop has been
			// picked up.
			if (!SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState() && !SingletonBase<GameData>.Instance.IsGetedProp)
			{
				SingletonBase<GameData>.Instance.TaskSingleNoGetPropCollectEnergy += 2;
			}
		} 
		else
		{
			SingletonBase<GameData>.Instance.EnergyCount ++;
			SingletonBase<GameData>.Instance.TaskCollectCoin ++;
			if (SingletonBase<GameData>.Instance.IsMagnet)
			{
				SingletonBase<GameData>.Instance.TaskCollectCoinByMagnet ++;
			}
			if (SingletonBase<GameData>.Instance.IsAircraft)
			{
				SingletonBase<GameData>.Instance.TaskColletCoinByFly++;
			}
			if (!SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState() && !SingletonBase<GameData>.Instance.IsGetedProp)
			{
				SingletonBase<GameData>.Instance.TaskSingleNoGetPropCollectEnergy ++;
			}
		}
		SingletonBase<GameData>.Instance.PreTimeColletCoin = SingletonBase<GameTime>.Instance.RunTime;
	}

	public override void OnUpdate (float deltaTime)
	{
		float distance = selfTran.position.z - PlayerController.Instance.selfTran.position.z;
		// Coins more than 20 units ahead skip both spinning and the magnet pull.
		if (distance > 20) 
		{
			return;
		}
        
        if (!SingletonBase<QualitySetting>.Instance.IsLowQuality)
        {
			if (singleTran.gameObject.activeInHierarchy || double1Tran.gameObject.activeInHierarchy)
			{
				// Multiplying degrees per second by delta keeps the spin rate independent of frame
				// rate.
				singleTranRotate.y = SectionSettingData.Instance.coinRotateSpeed * deltaTime;
				singleTran.Rotate (singleTranRotate);
			}
			if (double1Tran.gameObject.activeInHierarchy)
			{
				// The double coins copy the single coin's angle, so it keeps spinning while they
				// show in its place.
				double1Tran.localEulerAngles = singleTran.localEulerAngles;
			}
			if (double2Tran.gameObject.activeInHierarchy)
			{
				double2Tran.localEulerAngles = singleTran.localEulerAngles;
			}
        }

		if (isMagnet && gameObject.activeInHierarchy) 
		{
			OnUpdateMagnet (deltaTime);
		}
	}

	public void Magnet ()
	{
		// Only starts the pull; OnUpdateMagnet moves the coin on later frames.
		isMagnet = true;
		targetTran = PlayerController.Instance.transform;
	}

	
	void OnUpdateMagnet (float deltaTime)
	{
		float forward = SectionSettingData.Instance.GetMagnetForward();
		// Moving coins aim 0.2 further ahead along z.
		if (isMoving)
		{
			forward += 0.2f;
		}
		if (propControl.isMagnet)
		{
			targetPos = propControl.magnetModel.position + Vector3.forward * forward;
		} 
		else
		{
			targetPos = targetTran.position + Vector3.up * 0.3f + Vector3.forward * forward;
		
		}

		float distance = Vector3.Distance(transform.position, targetPos);
		// The speed grows as the coin gets closer: 100 × (1 − d/15) within the magnet's reach.
		float incre = (1f - distance / maxMagnetDistance);
		// Example: at 7.5 units the step is 100 × 0.5 = 50 units per second, and at 3 units it is
		// 80.
		transform.position = Vector3.MoveTowards (transform.position, targetPos, 100 * incre * deltaTime);
		// Collection triggers when the coin reaches the target's z, even if it is still off to the
		// side or above.
		if (transform.position.z <= targetPos.z) 
		{
			GetItem ();
		}
	}
}
