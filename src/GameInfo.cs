/*
 * Static flags read across scenes. Both start false.
 */
using UnityEngine;

/// <summary>
/// 游戏结束后跳转回主场景提示语
/// </summary>
public class GameInfo
{
	public static bool mainState = false;
    public static bool isGetANewCar = false;
}
