using UnityEngine;

public class MusicController : MonoBehaviour {
	/// <summary>
	/// Applies the saved music setting each time this object starts.
	/// </summary>
	void Start () {

        Sounds.initSoundPool();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
