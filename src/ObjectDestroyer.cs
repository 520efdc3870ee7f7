/*
 * Destroys its object on any frame where the active scene is not the build index mapped from
 * existingSceneId.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectDestroyer : MonoBehaviour {

	public int existingSceneId;

	void Update () {
		if (SceneManager.GetActiveScene ().buildIndex != SupportFunctions.core.findBuildSettingsIndexById (existingSceneId)) {
			Destroy (gameObject);
		}
	}
}
