using UnityEngine;

public class ZUICamera : Singleton<ZUICamera>
{
    /// <summary>
    /// Calls GetComponent on every access. The result is null if this object has no Camera.
    /// </summary>
    public UnityEngine.Camera UICamera { get { return GetComponent<Camera>(); } }

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
