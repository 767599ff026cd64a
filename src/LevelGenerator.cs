using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the map of the current map level: a walled room, its enemies and the start point at its
/// centre. Higher map levels hold more enemies.
/// </summary>
public class LevelGenerator : MonoBehaviour
{
    [System.Serializable]
    public class MiscMapInformation
    {
        // What the enemies are parented to
        public GameObject enemyParent;
    }

    [SerializeField] private List<GameObject> enemyPrefabs;
    // Half the width of the room's floor
    [SerializeField] private float roomHalfSize = 10f;
    [SerializeField] private int baseEnemyCount = 2;
    [SerializeField] private int enemiesPerMapLevel = 1;
    // Enemies keep this far from the start point
    [SerializeField] private float spawnClearance = 4f;

    public MiscMapInformation miscMapInformation;

    // Walls and start point of the current map
    private GameObject map;

    void Start()
    {
        CreateNewMap();
    }

    /// <summary>
    /// Removes what the last map made and builds the map of the current map level.
    /// </summary>
    public void CreateNewMap()
    {
        Destroy(map);
        foreach (Transform enemy in miscMapInformation.enemyParent.transform)
            Destroy(enemy.gameObject);

        map = new GameObject("Map");
        Vector2 centre = transform.position;

        for (int side = 0; side < 4; side++)
        {
            Vector2 direction = MathLibrary.VectorRotation2D(new Vector2(1, 0), side * 90 * MathLibrary.DegToRad);
            GameObject wall = new GameObject("Wall");
            wall.layer = LayerMask.NameToLayer("Walls");
            wall.transform.position = centre + direction * (roomHalfSize + 0.5f);
            wall.transform.SetParent(map.transform);
            BoxCollider2D wallCollider = wall.AddComponent<BoxCollider2D>();
            wallCollider.size = side % 2 == 0 ? new Vector2(1, roomHalfSize * 2 + 2) : new Vector2(roomHalfSize * 2 + 2, 1);
        }

        int enemyCount = baseEnemyCount + enemiesPerMapLevel * (GameManager.instance.currentMapLevel - 1);
        for (int i = 0; i < enemyCount; i++)
        {
            GameObject prefab = enemyPrefabs[Random.Range(0, enemyPrefabs.Count)];
            Vector2 offset;
            do
                offset = new Vector2(Random.Range(-roomHalfSize + 1, roomHalfSize - 1), Random.Range(-roomHalfSize + 1, roomHalfSize - 1));
            while (MathLibrary.VectorMagnitude(offset) < spawnClearance);

            GameObject enemy = Instantiate(prefab, centre + offset, Quaternion.identity);
            enemy.transform.SetParent(miscMapInformation.enemyParent.transform);
        }

        // Moves the player there on Awake
        GameObject startPoint = new GameObject("Start Point");
        startPoint.transform.position = centre;
        startPoint.transform.SetParent(map.transform);
        startPoint.AddComponent<MovePlayerOnAwake>();
    }

    /// <summary>
    /// Builds the current map level's map again.
    /// </summary>
    public void ResetLevel()
    {
        CreateNewMap();
    }

    /// <summary>
    /// Makes level the current map level and builds its map, with the player at its start.
    /// </summary>
    public void SetLevel(int level)
    {
        GameManager.instance.currentMapLevel = level;
        CreateNewMap();
    }
}
