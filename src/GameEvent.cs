/// <summary>
/// The game's callback types: a plain event and one that carries a value.
/// </summary>
public delegate void GameEvent();

public delegate void GameEvent<T>(T value);
