namespace web_scr_02.Classes
{
    /// <summary>
    /// None is the default, so a ParseResult that succeeded does not read as an error.
    /// </summary>
    public enum ErrorType
    {
        None,
        AccessError
    }
}
