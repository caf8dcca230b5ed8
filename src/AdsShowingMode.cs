/*
 * Bit flags for where ads may show; modes combine with bitwise OR.
 */
using System;

[Flags]
public enum AdsShowingMode
{
	Nowhere = 0,
	BeforeBattle = 1,
	AfterBattle = 2,
	OnQuit = 4,
	/// <summary>
	/// Equals BeforeBattle | AfterBattle | OnQuit, 1 + 2 + 4.
	/// </summary>
	Everywhere = 7
}
