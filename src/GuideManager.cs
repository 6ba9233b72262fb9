using System.Collections.Generic;

/// <summary>
/// The new-player guide; created at start-up with the other managers. curGuideShowList holds every
/// guide step the loaded Smart trees describe (SmartActionGuideShow).
/// </summary>
public class GuideManager : MonoBehaviourSingleton<GuideManager>
{
    public static List<GuideShowArgs> curGuideShowList = new List<GuideShowArgs>();

    /// <summary>Ends the guide on screen: closes the guide panel.</summary>
    public static void StopCurrentGuide()
    {
        PanelManager.ClosePanel("GuidePanel");
    }
}
