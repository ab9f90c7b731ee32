/*
 * Names the integer category codes of lookup lists. The numbers are not in declaration order and
 * have gaps (nothing uses 10 to 15 or 23), so each constant must keep its exact value, and a new
 * category needs a number not already taken. Because they are const, the values are compiled into
 * calling assemblies, so a changed value takes effect there only after a rebuild.
 */
using System.Windows;
using System.Windows.Forms;

namespace CommonLibrary
{
	/// <summary>
	/// Summary of Lookups.
	/// </summary>
	public static class Lookups
	{
		public const int GENETICS          = 1;
		public const int CONDITION_SCORE   = 2;
		public const int PIGLET_LOSS_REASON = 3;
 		public const int ORIGIN            = 6;
 		public const int SOURCE = 31;
		public const int REASON            = 4;
		public const int BARN              = 7;
		public const int ROOM              = 8;
		public const int PEN               = 9;
		public const int HALOTHANE         = 17;
		public const int HERD_CATEGORY     = 16;
		public const int FLAG              = 18;
		public const int TREATMENT         = 34;   
		public const int PIGLET_TREATMENT         = 35;		
		public const int DRUG              = 19;
		public const int ADMIN_ROUTE       = 20;
		public const int RESULT            = 5;
		public const int TEST_TYPE         = 21;
		public const int DESTINATION       = 29;
		public const int TIME_OF_DAY       = 22;
		public const int OPERATOR          = 24;
		public const int LOCK_SCORE        = 25;
		public const int LEAKAGE_SCORE     = 26;
		public const int QUALITY_SCORE     = 27;
		public const int STANDING_REFLEX   = 28;
		public const int PIGLET_DEFECT     = 33;
		public const int LESION_SCORE      = 32;
		public const int TRANSPORTATION    = 30;
        public const int OTHER_FARMS       = 36;
	}
}
