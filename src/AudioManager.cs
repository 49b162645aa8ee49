using UnityEngine;

public class AudioManager : MonoBehaviour {

	static AudioManager instance;

	public AudioClip iceBroken;
	public AudioClip bombExploded;
	public AudioClip bombCancel;
	public AudioClip[] collapseLevel1_1;
	public AudioClip[] collapseLevel1_2;
	public AudioClip[] collapseLevel2_1;
	public AudioClip[] collapseLevel2_2;
	public AudioClip[] collapseLevel3_1;
	public AudioClip[] collapseLevel3_2;
	public AudioClip[] woodFallen;

	AudioSource audioSource;

	void Awake () {
		instance = this;
		audioSource = gameObject.AddComponent<AudioSource> ();
		audioSource.playOnAwake = false;
		iceBroken = Resources.Load<AudioClip> ("Sounds/ice_broken");
		bombExploded = Resources.Load<AudioClip> ("Sounds/bomb_exploded");
		bombCancel = Resources.Load<AudioClip> ("Sounds/bomb_cancel");
		collapseLevel1_1 = new AudioClip[] { Resources.Load<AudioClip> ("Sounds/collapse_1_1") };
		collapseLevel1_2 = new AudioClip[] { Resources.Load<AudioClip> ("Sounds/collapse_1_2") };
		collapseLevel2_1 = new AudioClip[] { Resources.Load<AudioClip> ("Sounds/collapse_2_1") };
		collapseLevel2_2 = new AudioClip[] { Resources.Load<AudioClip> ("Sounds/collapse_2_2") };
		collapseLevel3_1 = new AudioClip[] { Resources.Load<AudioClip> ("Sounds/collapse_3_1") };
		collapseLevel3_2 = new AudioClip[] { Resources.Load<AudioClip> ("Sounds/collapse_3_2") };
		woodFallen = new AudioClip[] { Resources.Load<AudioClip> ("Sounds/wood_fallen") };
	}

	public static AudioManager Instance () {
		return instance;
	}

	public static void PlaySound (AudioClip clip) {
		if (!GameData.GetSharedGamedata ().isSoundOff) {
			instance.audioSource.PlayOneShot (clip);
		}
	}
}
