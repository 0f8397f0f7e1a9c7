/// <summary>
/// Callbacks that AndroidSDK hands back from the Android side.
/// </summary>
public delegate void AndroidSDKGameEvent();

public delegate void AndroidSDKGameEvent<T>(T value);
