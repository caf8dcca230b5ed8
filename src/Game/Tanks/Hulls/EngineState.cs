/*
 * Tank hull engine states as sequential values 0 to 7, not bit flags.
 */
namespace Game.Tanks.Hulls 
{
	public enum EngineState
	{
		None = 0,
		Idle = 1,
		ForwardAcceleration = 2,
		BackwardAcceleration = 3,
		Movement = 4,
		ReverseMovement = 5,
		ForwardBrake = 6,
		BackwardBrake = 7
	}
}
