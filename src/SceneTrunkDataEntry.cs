/// <summary>
/// Serializable so Unity can save these chunk records and show them in the inspector.
/// </summary>
[System.Serializable]
public class SceneTrunkDataEntry
{
    /// <summary>
    /// x轴索引
    /// </summary>
    public int x;

    /// <summary>
    /// z轴索引
    /// </summary>
    public int z;

    /// <summary>
    /// terrain块bundle资源路径
    /// </summary>
    public string trunkBundlePath;

    /// <summary>
    /// terrain块名字
    /// </summary>
    public string trunkName;
}
