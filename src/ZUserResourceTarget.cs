/*
 * Marks a UI object that resources fly to and plays an add effect there. GetFlyTarget falls back
 * to this object when flyTarget is unset. The particle effect is loaded once and parented here,
 * then moved and restarted on each call.
 */
using UnityEngine;

public class ZUserResourceTarget : ZComponentBase
{
    public GameObject flyTarget;
    private ParticleSystem _addEffect;
    public float targetScale = 1f;
	public bool isTarget = true;

    public virtual GameObject GetFlyTarget()
    {
        return flyTarget == null ? gameObject : flyTarget;
    }

    public virtual void PlayAddEffect(Vector3 pos)
    {
        if (this != null && gameObject != null)
        {
            if (_addEffect == null)
            {
                var addEffect = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Match3/Effects/FX/Fx_ADD", true);
                addEffect.transform.SetParent(transform);
                _addEffect = addEffect.GetComponent<ParticleSystem>();
            }

            _addEffect.transform.position = pos;
            _addEffect.gameObject.SetActive(true);
            // Stopping before playing restarts the effect from the beginning even if it is still
            // running.
            _addEffect.Stop();
            _addEffect.Play();
        }

    }
}
