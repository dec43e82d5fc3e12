/*
 * Keeps one stack of idle particle systems per name. PlayParticle takes one from the stack or
 * creates it, then attaches and plays it, and a coroutine on this controller returns it to the
 * stack after the given time. A name's stack only appears at its first recycle, so the first play
 * of any name always creates a new object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景粒子：按名字播放一个粒子，跟随指定父节点，time 秒后回收到池中。
/// </summary>
public class SceneParticleController : MonoSingletonBase<SceneParticleController>
{
    private Dictionary<string, Stack<ParticleSystem>> poolDic = new Dictionary<string, Stack<ParticleSystem>>();

    /// <summary>
    /// 播放粒子
    /// </summary>
    /// <param name="psName">粒子名</param>
    /// <param name="pos">世界位置</param>
    /// <param name="time">播放多久后回收</param>
    /// <param name="parent">挂在哪个节点下（随它移动）</param>
    public void PlayParticle(string psName, Vector3 pos, float time, Transform parent)
    {
        ParticleSystem ps = GetParticle(psName);
        ps.transform.SetParent(parent);
        ps.transform.position = pos;
        ps.gameObject.SetActive(true);
        ps.Play();
        StartCoroutine(IERecycle(psName, ps, time));
    }

    private ParticleSystem GetParticle(string psName)
    {
        Stack<ParticleSystem> pool;
        if (poolDic.TryGetValue(psName, out pool))
        {
            while (pool.Count > 0)
            {
                ParticleSystem ps = pool.Pop();
                // Entries destroyed since they were pooled compare equal to null and are dropped
                // here.
                if (ps != null)
                {
                    return ps;
                }
            }
        }
        GameObject go = new GameObject(psName);
        // A new object carries a ParticleSystem with default settings and is named after psName.
        return go.AddComponent<ParticleSystem>();
    }

    IEnumerator IERecycle(string psName, ParticleSystem ps, float time)
    {
        yield return new WaitForSeconds(time);
        // The parent may have been destroyed with the particle under it.
        if (ps == null)
        {
            yield break;
        }
        ps.Stop();
        // Moving it back under this controller keeps the pooled particle from moving or being
        // destroyed with its last parent.
        ps.transform.SetParent(transform);
        ps.gameObject.SetActive(false);
        Stack<ParticleSystem> pool;
        if (!poolDic.TryGetValue(psName, out pool))
        {
            pool = new Stack<ParticleSystem>();
            poolDic.Add(psName, pool);
        }
        pool.Push(ps);
    }
}
