/*
 * Starts the level's looping background music and ambience when their flags are set, each on its
 * own AudioSource added to this object, with its clip looked up by id in the Database lists.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public static LevelManager core;

	[Tooltip("ID of the step sound to be used for this level, in the Database.cs.")]
	public int stepSoundId;

	[Tooltip("ID of the background ambient sound, in the Database.cs.")]
	public int backgroundAmbienceId;

	[Tooltip("ID of the background music, in the Database.cs.")]
	public int backgroundMusicId;

	public bool playBackgroundMusic;
	public bool playAmbience;

	private AudioSource musicSource;
	private AudioSource ambienceSource;

	void Start() {
		if (playBackgroundMusic) {
			musicSource = gameObject.AddComponent<AudioSource> ();
			// The id must exist in the music list, since the -1 returned for a missing id is used
			// directly as the index.
			musicSource.clip = Database.core.music [SupportFunctions.core.findMusicClipIndexById (backgroundMusicId)].clip;
			musicSource.loop = true;
			musicSource.Play();
		}

		if (playAmbience) {
			ambienceSource = gameObject.AddComponent<AudioSource> ();
			ambienceSource.clip = Database.core.ambience [SupportFunctions.core.findAmbienceClipIndexById (backgroundAmbienceId)].clip;
			ambienceSource.loop = true;
			ambienceSource.Play();
		}
	}

	void Awake() {
		if (core == null) {
			core = this;
		}
	}

}
