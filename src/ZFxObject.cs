/*
 * Wraps a particle effect for the manager's pool. Init measures the effect's length. Play starts
 * every particle system and, when not looping, marks the effect dead after that length and returns
 * it to its root. The manager's Update reads IsDie to recycle it.
 */
using UnityEngine;

public class ZFxObject : MonoBehaviour
{
    public bool isDie;
    public float duration;

    private ParticleSystem[] comps;
    private string fxName;
    private Transform root;

    public void Init(string name, Transform root)
    {
        float maxDur = 0f;

        comps = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < comps.Length; ++i)
        {
            ParticleSystem.MainModule mainModule = comps[i].main;
            // Only the constant part of the start delay counts. For example, one system with delay
            // 0.5 and duration 2 and another with delay 0 and duration 3 give 2.5 and 3, so
            // duration is 3.
            float dur = mainModule.startDelay.constant + comps[i].main.duration;
            if (dur > maxDur)
            {
                maxDur = dur;
            }
        }

        duration = maxDur;
        fxName = name;
        this.root = root;
    }

    public void Play(bool loop = false)
    {
        gameObject.SetActive(true);
        if (comps == null) { comps = GetComponentsInChildren<ParticleSystem>(); }
        for (int i = 0; i < comps.Length; ++i)
        {
            comps[i].loop = loop;
            comps[i].Play();
        }

        isDie = false;
        // A looping effect never ends by itself; StopAndDisable does the same teardown on demand.
        if (!loop)
        {
            this.Delay(duration, () =>
               {
                   isDie = true;
                   gameObject.SetActive(false);
                   transform.SetParent(root);

               });
        }
        
    }

    public void StopAndDisable()
    {
        isDie = true;
        gameObject.SetActive(false);
        transform.SetParent(root);
    }

    void OnDestroy()
    {
        // Removes this effect from both of the manager's tables.
        Singleton<ZFXManager>.Instance.DestroyFX(this);
    }

    public bool IsDie()
    {
        return isDie;
    }

    public string Name()
    {
        return fxName;
    }
}
