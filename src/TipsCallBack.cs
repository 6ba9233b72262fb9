/// <summary>
/// The action of one button on an item tip.
/// </summary>
public delegate void TipsCallBack();
