/*
 * Flag states for clan visuals, where None and Self are separate bits that can be set together.
 */
namespace Game.Psp
{
	[System.Flags()]
	public enum ClanVisualState
	{
		None = 1,
		Self = 2
	}
}
