namespace App.Archiving
{
    /// <summary>
    /// The archive code's way into the program log.
    /// </summary>
    internal static class AppLog
    {
        internal static void cke(string message)
        {
            AppContext.LogMessage(message);
        }

        internal static void ckd(string format, string argument)
        {
            AppContext.LogFormatted(format, argument);
        }
    }
}
