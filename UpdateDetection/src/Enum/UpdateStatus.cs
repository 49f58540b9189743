/*
 * Outcomes an update check reports to its caller, from version or token lookup failures to user
 * cancellation or the updater failing to start.
 */
namespace UpdateDetection.Enum
{
    public enum UpdateStatus
    {
        GetVersionError=0,
        GetTokenError=1,
        GetDependVersionError=2,
        NoRefresh=3,
        VersionHigh=4,
        VersionUnExist=5,
        DependVersionError=6,
        ReminUpdate=7,
        GetUpdateErrorLogin=8,
        GetUpdateErrorUnLogin=9,
        CancelUpdateLogin = 10,
        CancelUpdateExit=11,
        StartUpdateError=12,
    }
}
