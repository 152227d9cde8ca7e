/*
 * Plays or stops an effect for a box collider; _played keeps repeated Play or Stop calls from
 * acting twice, and co is filled in Start for ZParallax to test.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ZParallaxTrigger : MonoBehaviour
{
    [HideInInspector]
    public BoxCollider co;

    bool _played;

	// Use this for initialization
	void Start () {
		co = GetComponent<BoxCollider>();
	}


    public void Play()
    {
        if(_played)
            return;

        _played = true;

        Debug.LogError("effect play");
    }

    public void Stop()
    {
        if(_played)
        {
            _played = false;
            Debug.LogError("effect stop");
        }
    }
}
