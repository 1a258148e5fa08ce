namespace Galdavo
{
	/// <summary>
	/// Which item a chosen scene is linked to in the pay-off screen's scene selector.
	/// </summary>
	public enum ObjectTypes
	{
		Setup = 1,
		Payoff = 2
	}

	/// <summary>
	/// The board beats that the scene selector shows as section headings only (SetupFragment
	/// builds the same list with 0, 8, 13, 18 and 21).
	/// </summary>
	public enum BoardBeat
	{
		OpeningImage = 0,
		BreakIntoTwo = 8,
		TheBlack = 13,
		BreakIntoThree = 18,
		Finale = 21
	}
}
