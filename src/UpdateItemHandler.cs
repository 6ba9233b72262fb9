/// <summary>
/// Binds a list cell to the data row at index.
/// </summary>
public delegate void UpdateItemHandler(LoopViewPoolCell cell, int index);
