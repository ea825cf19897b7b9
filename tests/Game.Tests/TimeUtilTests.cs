using System;
using Xunit;

public class TimeUtilTests
{
    [Fact]
    public void StampsAreUnixSecondsShownAtUtcPlus3()
    {
        Assert.Equal(new DateTime(1970, 1, 1, 3, 0, 0), TimeUtil.GetTime(0));
        Assert.Equal(0, TimeUtil.GetTimeStamp(TimeUtil.GetTime(0)));
        Assert.Equal(86400 + 61, TimeUtil.GetTimeStamp(TimeUtil.GetTime(86400 + 61)));
    }

    [Fact]
    public void FormatTimePicksUnitsByMode()
    {
        Assert.Equal("01:30", TimeUtil.FormatTime(90, 0));
        Assert.Equal("45", TimeUtil.FormatTime(45, 0));
        Assert.Equal("01:01:01:01", TimeUtil.FormatTime(90061, 0));
        Assert.Equal("25:01:01", TimeUtil.FormatTime(90061));
        Assert.Equal("00:01:30", TimeUtil.FormatTime(-90));
        Assert.Equal("01 мин.30сек.", TimeUtil.FormatTime(90, 0, true));
    }
}
