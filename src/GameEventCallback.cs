/// <summary>Handler of a game event raised through GameEventManager.</summary>
public delegate void GameEventCallback(GameEventTypes eventType, params object[] args);
