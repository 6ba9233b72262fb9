/// <summary>
/// Holds a trunk data entry together with its terrain object and Terrain component.
/// </summary>
public class RuntimeSceneTrunkDataEntry
{
    public SceneTrunkDataEntry data;
    public UnityEngine.GameObject terrainObj;
    public UnityEngine.Terrain terrain;
}
