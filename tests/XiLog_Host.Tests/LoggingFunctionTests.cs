/*
 * Checks how GetReadingContaining picks a reading, using two 15-minute readings stamped 00:15 and
 * 00:30.
 */
using System;
using PrimeWorks.CommonData;
using Xunit;

namespace XiLog_Host.Tests
{
    public class LoggingFunctionTests
    {
        [Fact]
        public void GetReadingContaining_TakesTheReadingWhoseIntervalContainsTheTime()
        {
            DateTime start = new DateTime(2026, 12, 1, 0, 15, 0);
            LoggingFunction function = new LoggingFunction(start, TimeSpan.FromMinutes(15));
            function.Readings.AddRange(new[] { 1.0, 2.0 });
            double value;

            Assert.True(function.GetReadingContaining(start, out value));
            Assert.Equal(1.0, value);
            // One minute past the first stamp, 1 minute divided by 15 minutes gives index 0 with a
            // remainder, so the index rises to 1 and the second reading is returned.
            Assert.True(function.GetReadingContaining(start.AddMinutes(1), out value));
            Assert.Equal(2.0, value);
            Assert.False(function.GetReadingContaining(start.AddMinutes(-15), out value));
            Assert.Equal(LoggingFunction.NO_VALUE, value);
            Assert.False(function.GetReadingContaining(start.AddMinutes(16), out value));
            Assert.Equal(LoggingFunction.NO_VALUE, value);
        }
    }
}
