/*
 * Holds user-facing error texts as constants, so every caller shows the same wording for each
 * error.
 */
namespace TestApp.Util
{
    public static class ErrorMessages
    {
        public const string ConfigNotLoaded = "Please load configuration.";
        public const string NotInNewMode = "Fire events can only be added in New Mode.";
        public const string MissingFireParams = "The loaded configuration has no fire to take the fire parameters from.";
    }
}
