using UnityEngine;

/// <summary>
/// Removes its object _timeToDestroy seconds after it starts.
/// </summary>
public class destroyedTimer : MonoBehaviour {
    public float _timeToDestroy = 2f;

	// Use this for initialization
	void Start () {
        Destroy(gameObject, _timeToDestroy);
	}
}
