/*
 * Numbers seven severity levels upward from Trace at 0 to Question at 6.
 */
namespace torneTec.SystemDesk.Core
{
    public enum Severity
    {
        Trace = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        SevereError = 4,
        SystemError = 5,
        Question = 6,
    }
}
