namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        /// <summary>
        /// Undefined comes first, so a default value is not a valid status.
        /// </summary>
        Start,
        Complete,
        Fail
    }
}
