/*
 * Returns the current UTC Unix time in seconds, or in milliseconds when passed false.
 */
using System;

public static class TimeMgr
{
    public static long GetTimeStamp(bool seconds)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        return seconds ? now.ToUnixTimeSeconds() : now.ToUnixTimeMilliseconds();
    }
}
