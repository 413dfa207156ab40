using UnityEngine;

/// <summary>
/// Keeps this object across scene loads. It does not remove duplicates when its scene loads again.
/// </summary>
public class DontDestroyOnLoadObject : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad (this.gameObject);
	}
}
