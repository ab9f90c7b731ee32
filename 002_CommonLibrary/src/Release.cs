/*
 * The build number that the programs show and write to their logs.
 */
namespace CommonLibrary
{
    public static class Release
    {
        public const string VERSION_NUMBER = "1.0.0";
    }
}
