/// <summary>
/// What the loading panel is waiting for.
/// </summary>
public enum LoadingEnum
{
    Config,
}
