/*
 * Plain data holders with no logic: a parse outcome with parsed and total counts, a message and an
 * error kind, plus progress and status notification payloads.
 */
namespace web_scr_02.Classes
{
    public class ParseResult
    {
        public int parsed { get; set; }
        public int total { get; set; }
        public string message { get; set; }
        public ErrorType errorType { get; set; }
    }

    public class WebCoreProgressEventArgs
    {
        public double Progress { get; set; }
        public int ProgressTotal { get; set; }
    }

    public class WebCoreStatusEventArgs
    {
        public string StatusText { get; set; }
        public string LabelText { get; set; }
    }
}
