/// <summary>
/// Steps of GameUpdater's start-up. None is the idle value: Update acts on a state once and then
/// sets None.
/// </summary>
public enum UpdaterState
{
    None = 0,
    LocalChecking,
    RemoteChecking,
    LoadServerList,
    LoadPatches,
    ResReady,
    DownLoading,
    DownEnded,
    UnPacking,
    UnPackEnded,
    Error,
}
