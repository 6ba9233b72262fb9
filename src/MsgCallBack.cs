/// <summary>
/// A button answer of UpdaterPanels' message and error boxes.
/// </summary>
public delegate void MsgCallBack();
