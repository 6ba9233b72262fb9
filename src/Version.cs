using System;

/// <summary>
/// 版本号
/// </summary>
public class Versions
{
    public Int32 max_pack;
    /// <summary>
    /// Starts as empty rather than null until a value is assigned.
    /// </summary>
    public string app_version = string.Empty;
}

/// <summary>
/// 服务器返回文件打包的信息
/// </summary>
public class RequestFileInfo
{
    public string name;
    public string crc;
    public long size;
}
