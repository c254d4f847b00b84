/*
 * Shared enums for enemy states, particle event kinds, player movement states, and the axes and
 * turning directions of movement patterns.
 */
using UnityEngine;

public enum EnemyState
{
    Idle,
    Walk,
    Run,
    Attack
}
public enum ParticleEvent
{
    None,
   Attack,
   UI

}
public enum State
{
    Normal,    
    StartFly,
    Flying,
    EndFly,
	Climbing,
	EndClimb
}
public enum eMoveMethod
{
	LeftRight,
	UpDown,
	CircularXY_Clockwise,
	CircularXY_CounterClockwise,
	CircularXZ_Clockwise,
	CircularXZ_CounterClockwise,
	CircularYZ_Clockwise,
	CircularYZ_CounterClockwise,
}
