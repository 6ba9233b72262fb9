/// <summary>
/// The minimap panel. isStart tells whether the map has been set up for the current scene.
/// </summary>
public class MapNavigationUIPanel : UIBase
{
    public bool isStart;

    protected override void OnStart()
    {
        isStart = true;
    }

    protected override void OnClose()
    {
        isStart = false;
    }
}
