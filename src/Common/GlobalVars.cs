namespace web_scr_02.Common
{
    public static class GlobalVars
    {
        // Set at start from Settings.serial; names the runs recorded on the central server.
        public static string serial;
    }
}
