/*
 * Drives a Robot and a Device on the shared arm and checks motion, pausing, homing, connection
 * events from device messages, and release on Dispose. Both robot tests open their Robot in a
 * using block, so the robot is disposed when each test ends.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CalbeNo.Tests
{
    /// <summary>
    /// Robots on the stand-in arm of stubs/, which every robot of the test run shares.
    /// </summary>
    public class RobotTests
    {
        /// <summary>
        /// Radians per degree, so 30 * Degree is about 0.5236; every speed and target below is in
        /// radians.
        /// </summary>
        private const double Degree = Math.PI / 180d;
        private const int WM_DEVICECHANGE = 0x0219;

        [Fact]
        public void RobotMovesTheArmToItsTargetAndSetsHome()
        {
            using (Robot robot = new Robot(IntPtr.Zero))
            {
                Assert.True(robot.Connected);
                Assert.True(robot.Paused);
                robot.SetHomePosition();
                robot.Speed = new ArmSpeed(30 * Degree, 30 * Degree, 30 * Degree, 30 * Degree);
                robot.TargetPosition = new ArmPosition(new DofVector(30 * Degree, 0, -15 * Degree), 10 * Degree);

                // While paused, the target must not move the arm: after 100 ms the first component
                // still reads 0 from the home just set.
                Thread.Sleep(100);
                robot.UpdateFromDevice();
                Assert.Equal(0.0, robot.CurrentPosition.GetComponent(0, CoordinateSystem.Dof, robot));

                robot.Paused = false;
                Thread.Sleep(100);
                robot.UpdateFromDevice();
                double m1 = robot.CurrentPosition.GetComponent(0, CoordinateSystem.Dof, robot);
                // Both ends of the range matter: some motion must have begun after unpausing, yet
                // 100 ms is too short to reach the 30-degree target.
                Assert.InRange(m1, 1 * Degree, 29 * Degree);

                Stopwatch stopwatch = Stopwatch.StartNew();
                // Polls every 50 ms and gives up after 20 s, so a stuck arm fails the assertion
                // instead of hanging the run.
                while (!robot.IsWithinThresholdOfTarget(1.0) && stopwatch.Elapsed.TotalSeconds < 20)
                {
                    Thread.Sleep(50);
                    robot.UpdateFromDevice();
                }
                Assert.True(robot.IsWithinThresholdOfTarget(1.0));

                robot.Paused = true;
                // Setting home at the target makes it the new zero, so all four components read 0.
                robot.SetHomePosition();
                robot.UpdateFromDevice();
                for (int i = 0; i < 4; i++)
                    Assert.Equal(0.0, robot.CurrentPosition.GetComponent(i, CoordinateSystem.Dof, robot));
            }
        }

        [Fact]
        public void UnpluggingAndPluggingFollowDeviceMessages()
        {
            using (Robot robot = new Robot(IntPtr.Zero))
            {
                int changes = 0;
                robot.ConnectionStatusChanged += (sender, e) => changes++;
                // The variable is process-wide, so it is cleared in finally, before the arrival
                // message is sent.
                Environment.SetEnvironmentVariable("CALBENO_ROBOT_UNPLUGGED", "1");
                try
                {
                    Message removal = Message.Create(IntPtr.Zero, WM_DEVICECHANGE, (IntPtr)0x8004, IntPtr.Zero);
                    robot.HandleWindowsMessage(ref removal);
                    Assert.False(robot.Connected);
                    // Each handled message raises ConnectionStatusChanged once, so the count goes
                    // 1, then 2.
                    Assert.Equal(1, changes);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("CALBENO_ROBOT_UNPLUGGED", null);
                }

                Message arrival = Message.Create(IntPtr.Zero, WM_DEVICECHANGE, (IntPtr)0x8000, IntPtr.Zero);
                robot.HandleWindowsMessage(ref arrival);
                Assert.True(robot.Connected);
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void DeviceIsReleasedOnceAndNotFromTheFinaliser()
        {
            Device device = new Device();
            device.Dispose();
            // A second Dispose must not throw.
            device.Dispose();

            bool raised = false;
            // The Device is built on another thread, so no local of this method keeps it
            // reachable; the collection below can then finalise it, and its handler must not be
            // raised.
            Thread thread = new Thread(() =>
            {
                Device dropped = new Device();
                dropped.TryConnect();
                dropped.ConnectionStatusChanged += (sender, e) => raised = true;
            });
            thread.Start();
            thread.Join();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.False(raised);
        }
    }
}
