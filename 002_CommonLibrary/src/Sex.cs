/*
 * Single-letter codes for the kinds of animal record: S for a female, B for a male, A for semen
 * and G for a boar group.
 */
namespace CommonLibrary
{
	/// <summary>
	/// Summary of what compose the PIGBASE M, F, S, B.
	/// </summary>
	public static class Sex
	{
		public const string FEMALE         = "S"; 	// No other choices
		public const string MALE           = "B";	// Options: Barrow, Boar, Gelded Boar, Vasectomized Boar, Retired Boar
		public const string SEMEN          = "A";	// Anonymous Semen, No specific details known
		public const string BOARGROUP      = "G";
	}
}
