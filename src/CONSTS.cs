/*
 * Declares enums for nine screen anchor positions and three wheel game phases.
 */
using UnityEngine;
	
/// <summary>
///系统中心位置枚举类型 ScreenPosition
/// </summary>
public enum ScreenPosition{
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}

public enum WheelGameSteps{
	Begin,
	SlowDown,
	GameOver,
}
