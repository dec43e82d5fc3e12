/*
 * Wraps the item's Animator with named triggers and a speed setter. It keeps the Animator
 * animating off-screen while enabled and fully culled while disabled.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ItemAnimatorManager : MonoBehaviour 
{
	private Animator anim;

	void Awake ()
	{
		anim = GetComponent<Animator> ();
		anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
	}
	void OnEnable ()
	{
		anim = GetComponent<Animator> ();
		anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
	}

	void OnDisable ()
	{
		anim = GetComponent<Animator> ();
		anim.cullingMode = AnimatorCullingMode.CullCompletely;
	}
	 
    public void Idle()
    {
        anim.SetTrigger("IdleTrigger");
    }

    public void FallDown()
    {
        anim.SetTrigger("FallDownTrigger");
    }

    public void Move()
    {
        anim.SetTrigger("MoveTrigger");
    }
	
	/// <summary>
	/// Multiplies playback speed; 1 is normal and 0 freezes.
	/// </summary>
	public void SetSpeed(float speed)
	{
		anim.speed = speed;
	}
}
