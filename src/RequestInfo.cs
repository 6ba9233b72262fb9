using System.Collections.Generic;

/// <summary>
/// The patch list of Patches.xml: the newest pack version and the files to download for it.
/// </summary>
public class RequestInfo
{
    public int packversion;
    public List<RequestFileInfo> filelist = new List<RequestFileInfo>();
}
