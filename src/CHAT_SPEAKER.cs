public enum CHAT_SPEAKER
{
    /// <summary>
    /// Values are explicit, so the displayed prefix for each speaker stays tied to a fixed number.
    /// </summary>
    OTHER = 0,      // 其他人，显示为 "NAME: xxxxxx"
    ROLE = 1,       // 玩家自己，显示为 "你说：xxxxxx"
    SYSTEM = 2,     // 系统，显示为 "<红色字体>SYSTEM：xxxxxx"
}
