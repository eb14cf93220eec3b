/*
 * Saves detail layers 0, 1 and 2 of the active terrain at start and writes them back on quit and
 * on disable, so changes made to that grass during play are undone.
 */
using UnityEngine;

public class TerrainFixer : MonoBehaviour {
    public int[,] oldLongGrassDetailArray;
    public int[,] oldShortGrassDetailArray;
    public int[,] oldBurntGrassDetailArray;

    int detailWidth;
    int detailHeight;

    TerrainData data;

    Vector2 terrainPos = new Vector2(-250f, -250f);
    Vector2 terrainSize = new Vector2(500f, 500f);

    // Use this for initialization
    void Start () {
        data = Terrain.activeTerrain.terrainData;

        detailWidth = data.detailWidth;
        detailHeight = data.detailHeight;
        // Each call reads the whole layer, from origin (0,0) across detailWidth by detailHeight.
        oldLongGrassDetailArray = data.GetDetailLayer(0, 0, data.detailWidth, data.detailHeight, 0);
        oldShortGrassDetailArray = data.GetDetailLayer(0, 0, data.detailWidth, data.detailHeight, 1);
        oldBurntGrassDetailArray = data.GetDetailLayer(0, 0, data.detailWidth, data.detailHeight, 2);
    }
    void OnApplicationQuit()
    {
        // Writing from (0,0) with the full arrays restores every cell that was saved.
        data.SetDetailLayer(0, 0, 0, oldLongGrassDetailArray);
        data.SetDetailLayer(0, 0, 1, oldShortGrassDetailArray);
        data.SetDetailLayer(0, 0, 2, oldBurntGrassDetailArray);

    }
    void OnDisable()
    {
        // Disable also covers the object being destroyed or the scene unloading, which quit alone
        // would miss.
        data.SetDetailLayer(0, 0, 0, oldLongGrassDetailArray);
        data.SetDetailLayer(0, 0, 1, oldShortGrassDetailArray);
        data.SetDetailLayer(0, 0, 2, oldBurntGrassDetailArray);
    }
}
