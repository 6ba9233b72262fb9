using System;

public enum AudioGroupTypes
{
    Default = 0,      //默认音乐组
    /// <summary>
    /// Members after Default take implicit values 1 to 4, so inserting a member shifts every later
    /// group's number.
    /// </summary>
    Voice,            //语音音乐组
    Fight,            //战斗怪音乐组
    Environment,      //场景音乐组
    Music,            //背景音乐组
}
