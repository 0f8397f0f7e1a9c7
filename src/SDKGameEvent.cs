/// <summary>
/// Callbacks that SDKTool hands back from the ad and rating SDK.
/// </summary>
public delegate void SDKGameEvent();

public delegate void SDKGameEvent<T>(T value);
