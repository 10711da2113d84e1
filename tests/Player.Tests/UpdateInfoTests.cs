/*
 * Compares version strings with the running assembly version: one major version above counts as an
 * update, and an equal or lower version does not.
 */
using System;
using Player.ServiceClasses;
using Xunit;

namespace Player.Tests
{
    public class UpdateInfoTests
    {
        [Fact]
        public void OnlyAHigherVersionIsAnUpdate()
        {
            Version running = typeof(UpdateInfo).Assembly.GetName().Version;

            // A two-part version such as 3.0 still ranks above any 2.x.y.z.
            Assert.True(new UpdateInfo { version = new Version(running.Major + 1, 0).ToString() }.IsUpdateAvailable());
            Assert.False(new UpdateInfo { version = running.ToString() }.IsUpdateAvailable());
            Assert.False(new UpdateInfo { version = "0.0.0.1" }.IsUpdateAvailable());
        }
    }
}
