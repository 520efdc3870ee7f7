/*
 * On start, gives the level loader the player's spawn point, then loads the configured level.
 */
using UnityEngine;

public class Initiate : MonoBehaviour
{
    public Vector2 playerSpawnCoordinates;
    public int loadLevelId;

    private void Start()
    {
        LevelLoader.core.spawnCoordinates = playerSpawnCoordinates;
        LevelLoader.core.load(loadLevelId, false, null);
    }
}
