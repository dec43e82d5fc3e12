/*
 * Base for track items, whose subclasses override InitData, OnUpdate, GetItem, Recycle and Hide.
 * On enable it disables the item's colliders and subscribes to the game update. It re-enables them
 * once the player comes within colliderCheckDis, and at that point works out which lanes a wide
 * item covers. Its materials are registered with GameMaterialsController shortly after enable and
 * removed shortly after disable.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemBase : MonoBehaviour 
{
	public int id;

	public float itemLength;

	public string handleCode;
	
	[HideInInspector]
	public bool isMoving;

	private List<Material> materialList;

	protected Collider[] selfColliders;

	private bool isCheckCollider;

	private Transform selfTran;
    
	public bool isMultiLane = false;//是否有多跑道障碍，场景内用来校正格子跑道
	public bool isCheckMultiLane = false;//场景编辑器 屏蔽多跑道
	public bool isOpenSetCollider = true;

	private int checkFrame = -1;

	protected float colliderCheckDis = 20;

	public List<LaneType> laneList = new List<LaneType>();

	/// <summary>
	/// Z of the item's far end: its position plus its length.
	/// </summary>
	public virtual float DespawnZ
	{
		get
		{
			return transform.position.z + itemLength;
		}
	}

	public virtual void InitData(int id)
	{
		this.id = id;
		handleCode = SingletonBase<ItemData>.Instance.GetHandleCode(this.id);
		isMoving = false;
	}

    public virtual void OnUpdate(float deltaTime)
    {

    }

    public virtual void Recycle()
    {

    }
    
    public virtual void GetItem()
    {

    }

    /// <summary>
    /// 仅仅影藏道具
    /// </summary>
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

	/// <summary>
	/// 新增材质到材质控制器
	/// </summary>
	protected void AddMaterialToContorl ()
	{
		if (materialList == null) 
		{
			materialList = GameMaterialsController.Instance.GetMaterialListInTransform (transform);
		}
		GameMaterialsController.Instance.AddMaterial (materialList);
	}

	protected void RemoveMaterialToControl ()
	{
		if (materialList != null) 
		{
			GameMaterialsController.Instance.RemoveMaterial (materialList);
		}
	}

	
	/// <summary>
	/// 检查障碍物是否处于场景中，激活他的碰撞检测
	/// </summary>
	/// <param name="delta">Delta.</param>
	protected void SetColliderEnable (float delta)
	{
		if (isCheckCollider == false)
		{
			return;
		}
		if (selfColliders == null || selfColliders.Length< 1) 
		{
			return;
		}
		// The distance check runs on every fifth call, with checkFrame reset so it stays small.
		checkFrame++;
		if (checkFrame % 5 != 0) 
		{
			return;
		}
		checkFrame = 0;
		
		// Compares squared distance to a squared threshold to avoid a square root: 20 units gives
		// 400.
		if ((selfTran.position - PlayerController.Instance.selfTran.position).sqrMagnitude  < colliderCheckDis * colliderCheckDis)
		{
			for (int i = 0; i < selfColliders.Length; i++) 
			{
				selfColliders[i].enabled = true;
			}
			// Colliders are enabled once; after this the check returns at once.
			isCheckCollider = false;
			CheckItemLane ();
		}
	}
	
	void OnEnable ()
	{
		// Delayed by 0.1 s; the removal on disable waits 0.11 s.
		Invoke ("AddMaterialToContorl", 0.1f);
		if (isOpenSetCollider == false) 
		{
			return;
		}
		selfColliders = GetComponentsInChildren<Collider> ();
		for (int i = 0; i < selfColliders.Length; i++) 
		{
			selfColliders[i].enabled = false;	
		}
		isCheckCollider = true;
		checkFrame = -1;
		selfTran = transform;
		GameController.Instance.updateAction += SetColliderEnable;
	}

	void OnDisable ()
	{
		Invoke("RemoveMaterialToControl",0.11f);
		if (!isOpenSetCollider) 
		{
			return;
		}
		GameController.Instance.updateAction -= SetColliderEnable;
	}

	
	public void CheckItemLane ()
	{
		if (isCheckMultiLane == false) 
		{
			return;
		}
		laneList.Clear ();
        Transform boxTran = null;
        // Width is measured from the first of these child box colliders found, in this order.
        boxTran = selfTran.Find("RoadAboveBoxClider");
        if (boxTran == null)
        {
            boxTran = selfTran.Find("AboveBoxClider");
        }
        if (boxTran == null) 
		{
			boxTran = selfTran.Find("FrontBoxClider");
		}
		if (boxTran == null) 
		{
			isMultiLane = false;
			return;
		}
		BoxCollider box = boxTran.GetComponent<BoxCollider> ();
		float minx = box.bounds.min.x;
		float maxx = box.bounds.max.x;
		//如果杆子的范围小于一个跑道，说明这个杆子只占有一个跑道
		if (Mathf.Abs(maxx - minx) < PlayerController.Instance.playerLaneController.laneWidth + 0.2f) 
		{
			// Example: with a lane width of 2 the cut-off is 2.2, so a box 2.1 wide stays
			// single-lane.
			isMultiLane = false;
			return;
		}
		isMultiLane = true;
		// A multi-lane item always covers the centre lane; a side lane is added when the box
		// reaches past the first or third lane position.
		laneList.Add (LaneType.Center);
		//是否覆盖左边跑道
		float[] posArr = PlayerController.Instance.playerLaneController.lanePosArray;
		if (minx < posArr [0]) 
		{
			laneList.Add (LaneType.Left);
		}
		//是否覆盖右边跑道
		if (maxx > posArr [2]) 
		{
			laneList.Add (LaneType.Right);
		}
	}
}
