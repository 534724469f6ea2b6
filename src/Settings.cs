#if UNITY_2020_1_OR_NEWER
using TMPro;
#endif
using UnityEngine;

public enum ControlMode
{
	simple = 1,
	touch = 2
};

public enum TrafficMode
{
	Go = 1,
	Wait = 2,
	Stop = 3
};

public enum ItemEffect
{
	Pulsing,
	Fade,
	None
};

public enum GizmoShape
{
	Cube,
	Sphere
};

public enum VehicleStatus
{
	EmptyOff,
	EmptyOn,
	AI,
	Player
};

public enum WayMove
{
	Center = 1,
	Right = 2,
	Left = 3
};

public enum PlayerCarStatus
	{
		Idle,
		OpenDoor,
		inCar,
		RollDoor,
		Sit,
		OutCar,
		CloseDoor
	}

	public enum PlayerBikeStatus
	{
		Idle,
		GettingOn ,
		Sit ,
		GettingOff 
	}

    public enum Mission
    {
	Mission1,
	Mission2,
	Mission3,
	Mission4,
	Mission5,
	Mission6,
	Mission7,
	Mission8,
	Mission9,
	Mission10
}
