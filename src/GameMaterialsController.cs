/*
 * Drives a curved-world shader effect on every registered material by writing _TurnOnCurve and
 * _UVOffset. Items register their materials with reference counts through AddMaterial and
 * RemoveMaterial. ChangeCurve and ChangeToStright tween curveOffset with DOTween under the id
 * ChangeCurve. While such a tween runs, isRealTimeControl makes LateUpdate push the value to the
 * materials each frame. Game pause pauses and resumes that tween.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


/// <summary>
/// One curve preset: the target offset for a scene type and how long the tween to it takes.
/// </summary>
[System.Serializable]
public class CurveConfigure
{
	[Header("弯曲变化时间")]
	public float changeTime;

	[Header("场景类型")]
	public SceneType sceneType = SceneType.Null;

	[Header("弯曲值")]
	public Vector4 curveOffset = Vector4.zero;
}

public class GameMaterialsController : MonoBehaviour
{
	public static GameMaterialsController Instance;

	[Space(20)]
	public bool isRealTimeControl;

	public bool turnOnCurve;

	/// <summary>
	/// Scene type whose curve was last requested; ChangeCurve ignores repeats of it, and
	/// ChangeToStright resets it to Null.
	/// </summary>
	[SerializeField] private SceneType curSceneType;

	[Header("不同跑道场景的弯曲配置")]
	public CurveConfigure[] curveConfigure;

	public Vector4 curveOffset = Vector4.zero;

	public float curveDis = 1000;

	private List<Material> matsInTran = new List<Material>();

	/// <summary>
	/// Reference count per material; usingMaterialList holds the same keys in insertion order for
	/// iteration.
	/// </summary>
	private Dictionary<Material,int> matDic = new Dictionary<Material, int> ();
	public List<Material> usingMaterialList = new List<Material>();

	void Awake ()
	{
		Instance = this;
		GameController.Instance.gameStateChangeEvent += GameStateChange;
	}

	void LateUpdate ()
	{       
		// Skipped while paused or during the player's delayed death, so the materials keep their
		// last offset.
		if (isRealTimeControl && !SingletonBase<GameData>.Instance.IsPause && !PlayerController.Instance.playerMoveController.isDelayDead)
		{
			ChangeMatrials();
		}
	}

	void OnDisable ()
	{
		// Flattens every registered material when disabled, so shared materials are not left
		// curved.
		turnOnCurve = false;
		curveOffset = Vector4.zero;
		ChangeMatrials();
	}

	void ChangeMatrials ()
	{
		for (int i = 0; i < usingMaterialList.Count; i++) 
		{
			if (usingMaterialList [i] == null) 
			{
				continue;
			}
			usingMaterialList [i].SetFloat ("_TurnOnCurve", turnOnCurve ? 1 : 0);
			usingMaterialList [i].SetVector ("_UVOffset", curveOffset);
		}
	}

	public void ChangeCurve (SceneType sceneType,bool isAnim = true)
	{
		if (sceneType == curSceneType)
		{
			return;
		}

		curSceneType = sceneType;
		CurveConfigure curve = null;
		for (int i = 0; i < curveConfigure.Length; i++) 
		{
			if (curveConfigure [i].sceneType == curSceneType) 
			{
				curve = curveConfigure [i];
				break;
			}
		}
		if (curve == null) {
			Debug.LogError ("你没配置这个场景的弯曲效果啊 ： " + sceneType.ToString());
			return;
		}
		ChangeToCurve (curve,isAnim);
	}

	public void ChangeToStright (bool isAnim = true)
	{
		curSceneType = SceneType.Null;
		DOTween.Kill("ChangeCurve");
		if (isAnim)
		{
			isRealTimeControl = true;
			// The curve stays on while the offset tweens back to zero over 3 s. Only on completion
			// is it turned off and applied once more, because LateUpdate stops pushing once
			// isRealTimeControl clears.
			turnOnCurve = true;
			DOTween.To ((() =>
				{
					return curveOffset;
				}), x => curveOffset = x, Vector4.zero, 3).SetId("ChangeCurve").OnComplete(delegate
				{
					isRealTimeControl = false;
					turnOnCurve = false;
					ChangeMatrials();
				});
		}  
		else
		{
			turnOnCurve = false;
			ChangeMatrials();
		}
	}

	private void ChangeToCurve (CurveConfigure conf,bool isAnim = true)
	{
		DOTween.Kill("ChangeCurve");
		turnOnCurve = true;
		if(isAnim)
		{
			isRealTimeControl = true;
			DOTween.To ((() =>
				{
					return curveOffset;
				}), x => curveOffset = x, conf.curveOffset, conf.changeTime).SetId("ChangeCurve").OnComplete(delegate
				{
					isRealTimeControl = false;
				});
		}
		else
		{
			curveOffset = conf.curveOffset;
			ChangeMatrials();
		}
	}

	/// <summary>
	/// A pause pauses only the curve tween; any non-pause change resumes it.
	/// </summary>
	void GameStateChange (bool ispause, bool isgameend)
	{
		if (ispause)
		{
			DOTween.Pause("ChangeCurve");
		}
		else 
		{
			DOTween.Play("ChangeCurve");
		}
	}

	/// <summary>
	/// Returns a new list that callers may keep; matsInTran is only scratch space, cleared before
	/// and after.
	/// </summary>
	public List<Material> GetMaterialListInTransform (Transform tran)
	{
		List<Material> mats = new List<Material>();
		matsInTran.Clear();
		GetMaterialInDeep (tran);
		mats.AddRange (matsInTran);
		matsInTran.Clear();
		return mats;
	}

	/// <summary>
	/// Visits children before the parent and takes only the first shared material per transform:
	/// from a MeshRenderer, else a SkinnedMeshRenderer, else a ParticleSystemRenderer. Repeats are
	/// kept, and AddMaterial counts each one.
	/// </summary>
	void GetMaterialInDeep (Transform parent)
	{
		for (int i = 0; i < parent.childCount; i++) 
		{
			GetMaterialInDeep (parent.GetChild (i));
		}
		MeshRenderer render = parent.GetComponent<MeshRenderer> ();
		if (render != null && render.sharedMaterial != null) 
		{
			matsInTran.Add (render.sharedMaterial);
		}
		else
		{
			SkinnedMeshRenderer smRender = parent.GetComponent<SkinnedMeshRenderer> ();
			if (smRender != null && smRender.sharedMaterial != null) 
			{
				matsInTran.Add (smRender.sharedMaterial);
			}
			else
			{
				ParticleSystemRenderer pRender = parent.GetComponent<ParticleSystemRenderer> ();
				if (pRender != null && pRender.sharedMaterial != null) 
				{
					matsInTran.Add (pRender.sharedMaterial);
				}
			}
		}
	}

	public void AddMaterial (List<Material> matList)
	{
		bool isAddNewMaterial = false;
		for (int i = 0; i < matList.Count; i++) 
		{
			Material mat = matList [i];
			if (!matDic.ContainsKey (mat))
			{
				matDic.Add (mat, 0);
				usingMaterialList.Add (mat);
				isAddNewMaterial = true;
			}
			// A material listed twice gets a count of two and needs two removals.
			matDic [mat]++;
		}
		if (isAddNewMaterial)
		{
			ChangeMatrials();
		}
	}

	public void RemoveMaterial (List<Material> matList)
	{
		for (int i = 0; i < matList.Count; i++) 
		{
			Material mat = matList [i];
			if (!matDic.ContainsKey (mat)) 
			{
				Debug.Log ("compare error");
				continue;
			}
			matDic [mat]--;
			// At zero the material is reset to flat before being dropped, so it no longer carries
			// the curve.
			if (matDic[mat]<1) 
			{
				SetMatrial (mat,0,Vector4.zero);
				matDic.Remove (mat);
				usingMaterialList.Remove (mat);
			}

		}
	}

	private void SetMatrial (Material mat,float onCurve,Vector4 vec)
	{
		if (mat == null) 
		{
			return;
		}
		mat.SetFloat ("_TurnOnCurve", onCurve);
		mat.SetVector ("_UVOffset", vec);
	}
}
