using UnityEngine;

/// <summary>
/// Graphics settings (the chosen quality, kept in PlayerPrefs "GraphicsQuality" by SaveSettings)
/// and the per-frame budget of heavy jobs (applying a model, an animator or
/// clips): a job waits while CanDoHeavyJob is false and counts itself with IncHeavyJobCount; the
/// count starts again every frame.
/// </summary>
public class GraphicsQualityManager : MonoBehaviourSingleton<GraphicsQualityManager>
{
    private const int MaxHeavyJobsPerFrame = 2;
    private static int m_heavyJobCount;

    public static bool RealtimeShadowEnabled { get; set; }

    public static GraphicsQuality Quality { get; set; }

    protected override void OnCreateInstance()
    {
        Quality = (GraphicsQuality)PlayerPrefs.GetInt("GraphicsQuality", (int)GraphicsQuality.High);
    }

    public static void SaveSettings()
    {
        PlayerPrefs.SetInt("GraphicsQuality", (int)Quality);
        PlayerPrefs.Save();
    }

    public static bool CanDoHeavyJob()
    {
        return m_heavyJobCount < MaxHeavyJobsPerFrame;
    }

    public static void IncHeavyJobCount()
    {
        m_heavyJobCount++;
    }

    void LateUpdate()
    {
        m_heavyJobCount = 0;
    }
}
