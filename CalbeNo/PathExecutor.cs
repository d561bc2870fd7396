using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace CalbeNo
{
    internal class PathExecutor : IDisposable
    {
        /// <summary>
        /// Timer interval in milliseconds, so the path is advanced about ten times a second.
        /// </summary>
        const int PathUpdateInterval = 100;
        const double TargetPositionThreshold = 2.0; // In steps
        /// <summary>
        /// Seconds to hold still after the start pose is reached, before path time begins to
        /// advance.
        /// </summary>
        const double StartDelay = 0.25;

        private Robot robot;
        private Path path;
        private Timer updateTimer;
        private double pathTime;
        private Stopwatch stopwatch;
        private double lastTime;
        private ArmPosition lastPosition;
        private bool waitingForStartPosition;
        private double startDelayRemaining;

        public PathExecutor(Robot robot)
        {
            this.robot = robot;
            lastPosition = ArmPosition.Zero;
            stopwatch = new Stopwatch();
        }

        ~PathExecutor()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (updateTimer != null)
                {
                    updateTimer.Dispose();
                    updateTimer = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the path for this PathExecutor, null is allowed.
        /// </summary>
        public Path Path
        {
            get { return path; }
            set
            {
                // Reassigning the same path is ignored; a different path, or the same one after
                // being set to null, restarts from time zero.
                if (path != value)
                {
                    // Stop updating when there is no path
                    if (value == null)
                    {
                        // Callers must only set null while a timer exists, since it is disposed
                        // without a null check.
                        updateTimer.Dispose();
                        updateTimer = null;
                    }

                    path = value;
                    pathTime = 0;
                    stopwatch.Stop();
                    stopwatch.Reset();
                    stopwatch.Start();
                    lastTime = 0;
                    // Resets the progress baseline to the current pose so motion before the path
                    // starts is not counted as progress.
                    UpdatePositionValue(ref lastPosition, robot);
                    waitingForStartPosition = true;  // Always wait for start position before starting path

                    // Start updating when a path is set
                    if (value != null && updateTimer == null)
                    {
                        updateTimer = new Timer();
                        updateTimer.Interval = PathUpdateInterval;
                        updateTimer.Tick += updateTimer_Tick;
                        updateTimer.Enabled = true;
                    }
                }
            }
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            if (path != null)
            {
                // Update current position of the robot's device
                robot.UpdateFromDevice();

                // Update timing stuff
                double elapsedTime = UpdateTimeValue(ref lastTime, stopwatch);
                // Progress is measured every tick, even while waiting, so lastPosition stays
                // current.
                double progressAmount = UpdatePositionValue(ref lastPosition, robot);

                if (waitingForStartPosition)
                {
                    // Update robot with get start position if there is one
                    ArmPosition startPosition = path.StartPosition;
                    if (startPosition != null)
                    {
                        robot.TargetPosition = startPosition;
                    }

                    // If the robot arm is within the threshold, look like we're beginning the path for real
                    if (robot.IsWithinThresholdOfTarget(TargetPositionThreshold))
                    {
                        waitingForStartPosition = false;
                        startDelayRemaining = StartDelay;
                    }
                }
                else
                {
                    if (startDelayRemaining > 0)
                    {
                        // Path time is frozen during the delay; a remaining value can go below
                        // zero before the next branch runs.
                        startDelayRemaining -= elapsedTime;
                    }
                    else if (robot.IsWithinThresholdOfTarget(TargetPositionThreshold))
                    {
                        // The arm has caught up with the target position
                        // Use time instead of progress
                        pathTime += elapsedTime;
                    }
                    else
                    {
                        // Update the time value based on what we've gone through
                        pathTime += progressAmount;
                    }

                    // Set update time
                    path.SetPathTime(pathTime);

                    // Update the robot with the new location and speed
                    ArmPosition newPosition;
                    ArmSpeed newSpeed;
                    path.GetParametersAtTime(pathTime, out newPosition, out newSpeed);
                    if (newPosition != null)
                    {
                        robot.TargetPosition = newPosition;
                    }
                    if (newSpeed != null)
                    {
                        robot.Speed = newSpeed;
                    }

                    // See if We are past the end of the path - and if so stop the motion
                    if (pathTime >= path.PathLength)
                    {
                        // Reset the path and save the current one
                        Path oldPath = robot.Path;
                        robot.Path = null;

                        // If we are supposed to loop do that
                        if (oldPath.Loop)
                        {
                            robot.Path = oldPath;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the time value
        /// </summary>
        /// <param name="stopwatch">The stopwatch that gets the time.</param>
        /// <param name="lastTime">The last valid time. The amount of time since
        /// the last call are returned in the time parameter.</param>
        private static double UpdateTimeValue(ref double lastTime, Stopwatch stopwatch)
        {
            // Update the time value
            double currentTime = stopwatch.Elapsed.TotalSeconds;
            double elapsedTime = currentTime - lastTime;
            lastTime = currentTime;
            return elapsedTime;
        }

        /// <summary>
        /// Returns elapsed path seconds implied by movement since lastPosition: progress dotted
        /// with the signed speed vector, divided by the squared speed.
        /// </summary>
        private static double UpdatePositionValue(ref ArmPosition lastPosition, Robot robot)
        {
            ArmPosition currentPosition = robot.CurrentPosition;
            ArmPosition targetPosition = robot.TargetPosition;

            // Note: Typically the path position should only move or rotate, therefore the
            // DOF component of its position and the DOF component of its rotation should
            // be equivalent. The component of the speed will actually be calculated for
            // the DOF components because we don't want to bother calculating speed for
            // the rotation component.
            DofVector currentCenter = currentPosition.TipPosition.ConvertToDofPoint(robot);
            DofVector targetCenter = targetPosition.TipPosition.ConvertToDofPoint(robot);
            DofVector lastCenter = lastPosition.TipPosition.ConvertToDofPoint(robot);

            // Direction sign comes from target versus last pose; a motor already at target
            // contributes its speed in the positive direction.
            double motor1Speed = (targetCenter.M1 >= lastCenter.M1 ? 1 : -1) * robot.Speed.M1Speed;
            double motor2Speed = (targetCenter.M2 >= lastCenter.M2 ? 1 : -1) * robot.Speed.M2Speed;
            double motor3Speed = (targetCenter.M3 >= lastCenter.M3 ? 1 : -1) * robot.Speed.M3Speed;
            // Motor 4 is compared on the raw M4 value rather than the converted tip point.
            double motor4Speed = (targetPosition.M4 >= lastPosition.M4 ? 1 : -1) * robot.Speed.M4Speed;

            // If we're very close seem to be close to the target give up on the arm catching
            // and increase the time anyway
            if (robot.IsMotorWithinThresholdOfTarget(1, TargetPositionThreshold))
            {
                // Motor is close enough match speed
                motor1Speed = 0;
            }
            if (robot.IsMotorWithinThresholdOfTarget(2, TargetPositionThreshold))
            {
                // Motor is close enough match speed
                motor2Speed = 0;
            }
            if (robot.IsMotorWithinThresholdOfTarget(3, TargetPositionThreshold))
            {
                // Motor is close enough match speed
                motor3Speed = 0;
            }
            if (robot.IsMotorWithinThresholdOfTarget(4, TargetPositionThreshold))
            {
                // Motor is close enough match speed
                motor4Speed = 0;
            }

            // We normalize the speeds with respect to direction
            double normalFactor = motor1Speed * motor1Speed +
                                  motor2Speed * motor2Speed +
                                  motor3Speed * motor3Speed +
                                  motor4Speed * motor4Speed;

            // How much we've progressed in that direction for the last segment
            double m1Progress = currentCenter.M1 - lastCenter.M1;
            double m2Progress = currentCenter.M2 - lastCenter.M2;
            double m3Progress = currentCenter.M3 - lastCenter.M3;
            double m4Progress = currentPosition.M4 - lastPosition.M4;

            // How much have we increased in that direction
            double progressAmount = m1Progress * motor1Speed + m2Progress * motor2Speed +
                                    m3Progress * motor3Speed + m4Progress * motor4Speed;

            // Increase the pathTime by how much we've moved in that direction
            double timeFactor = normalFactor != 0 ? progressAmount / normalFactor : 0;

            // Remember the last location and calculate the time based on speed
            lastPosition = robot.CurrentPosition;
            return timeFactor;
        }
    }
}
