/*
 * Robot keeps the arm's current and target positions, its speed, its pause state and a step scale
 * for each motor, and links callers, the Device and the PathExecutor. Setting the target, speed or
 * pause state calls UpdateFromDevice and then raises the matching event. Path storage lives in the
 * PathExecutor, whose timer sets TargetPosition and Speed on this robot on each tick and checks
 * its step thresholds. Motors are numbered from 1 to 4 in every public method. Dispose releases
 * the executor's timer and then the device.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace CalbeNo
{
    public class Robot : IDisposable
    {
        /// <summary>
        /// Converts radians to degrees, so the motor scales and the default speed below can be
        /// written in degree terms.
        /// </summary>
        private const double DegreesPerRadian = 180.0 / Math.PI;

        // Robot data members
        private double armLength1 = 82;
        /// <summary>
        /// Both default segment lengths, 82 and 90, are only stored here; changing them raises no
        /// event and sends nothing to the device.
        /// </summary>
        private double armLength2 = 90;
        private Device device;
        /// <summary>
        /// Steps per radian for each motor, indexed by motor number minus one. Motors 1, 2 and 4
        /// use 17.03 steps per degree times DegreesPerRadian, about 975.75 steps per radian, and
        /// motor 3 uses 11.1, about 636.0.
        /// </summary>
        private MotorParameters[] motorParameters =
            new MotorParameters[] { new MotorParameters(17.03 * DegreesPerRadian),
                                    new MotorParameters(17.03 * DegreesPerRadian),
                                    new MotorParameters(11.1 * DegreesPerRadian),
                                    new MotorParameters(17.03 * DegreesPerRadian) };

        // Currentmost position of the arm
        private ArmPosition currentPosition = ArmPosition.Zero;

        // Position the arm wants to get to
        // Robot will periodically adjust motor speeds in trying to get to this position
        private ArmPosition targetPosition = ArmPosition.Zero;

        // Speed the arm should move between target positions
        private ArmSpeed speed = defaultSpeed;

        // Default speed
        private static ArmSpeed defaultSpeed;

        // Whether motion should be paused
        private bool paused;

        // Whether home position reset should occur on next status update
        private bool resetHomePositionFlag;

        // Logic for executing paths
        private PathExecutor pathExecutor;

        /// <summary>
        /// Runs before any instance is built, so the speed field initializer, which reads
        /// defaultSpeed, never sees null.
        /// </summary>
        static Robot()
        {
            // Each of the four components is 10 degrees expressed in radians, about 0.1745.
            defaultSpeed = new ArmSpeed(10 / DegreesPerRadian, 10 / DegreesPerRadian,
                                        10 / DegreesPerRadian, 10 / DegreesPerRadian);
        }

        public Robot(IntPtr windowHandle)
        {
            // Created before the device. It keeps a reference to this robot and drives
            // TargetPosition and Speed from its own timer once a path is set.
            pathExecutor = new PathExecutor(this);

            device = new Device();
            // The handler is attached before auto-connect starts, so status changes raised while
            // connecting are caught.
            device.ConnectionStatusChanged += device_ConnectionStatusChanged;
            device.StartAutoConnect(windowHandle);
        }

        ~Robot()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases anything; the finalizer path leaves both members alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose of Managed members
                if (pathExecutor != null)
                {
                    // The executor goes first, so its update timer is gone before the device it
                    // reaches through this robot is disposed.
                    pathExecutor.Dispose();
                    pathExecutor = null;
                }
                if (device != null)
                {
                    device.Dispose();
                    device = null;
                }
            }
        }

        /// <summary>
        /// Passes window messages to the device, which was given the window handle in the
        /// constructor.
        /// </summary>
        public void HandleWindowsMessage(ref Message m)
        {
            device.HandleWindowsMessage(ref m);
        }

        #region Exposed Robot Properties/Methods

        public bool Connected
        {
            get { return device.Connected; }
        }

        public ArmPosition CurrentPosition
        {
            get { return currentPosition; }
            // Stored as given, with no device update or event, unlike TargetPosition.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                currentPosition = value;
            }
        }

        public ArmPosition TargetPosition
        {
            get { return targetPosition; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Only a change by the != operator updates the device and raises
                // TargetPositionChanged; assigning an equal value does nothing.
                if (targetPosition != value)
                {
                    targetPosition = value;
                    // The device is updated before listeners are told, so handlers run after the
                    // update call.
                    UpdateFromDevice();
                    OnTargetPositionChanged();
                }
            }
        }

        public ArmSpeed Speed
        {
            get { return speed; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Same rule as TargetPosition: an equal value is ignored, and a new one updates
                // the device before SpeedChanged is raised.
                if (speed != value)
                {
                    speed = value;
                    UpdateFromDevice();
                    OnSpeedChanged();
                }
            }
        }

        public static ArmSpeed DefaultSpeed
        {
            get { return defaultSpeed; }
        }

        public bool Paused
        {
            get
            {
                return paused;
            }
            // Unlike target and speed, every assignment updates the device and raises
            // PausedChanged, even when the value is unchanged.
            set
            {
                paused = value;
                UpdateFromDevice();
                OnPausedChanged();
            }
        }

        /// <summary>
        /// Gets the length in arbitrary units of the arm root from the base to the wrist joint of the arm.
        /// </summary>
        public double ArmLength1
        {
            get { return armLength1; }
            set { armLength1 = value; }
        }

        /// <summary>
        /// Gets the length in arbitrary units of the distance from the wrist joint
        /// to the tip of the arm.
        /// </summary>
        public double ArmLength2
        {
            get { return armLength2; }
            set { armLength2 = value; }
        }

        /// <summary>
        /// Set by SetHomePosition and visible to other code in the assembly; this class never
        /// clears it.
        /// </summary>
        internal bool ResetHomePositionFlag
        {
            get { return resetHomePositionFlag; }
            set { resetHomePositionFlag = value; }
        }

        public Path Path
        {
            get { return pathExecutor.Path; }
            // Whenever the path changes, the executor resets path time and waits for the start
            // position. PathChanged is raised on every assignment. When a looping path ends, the
            // executor sets this to null and back again, so listeners get two events.
            set
            {
                pathExecutor.Path = value;
                OnPathChanged();
            }
        }

        /// <summary>
        /// Update robot from hardware.
        /// </summary>
        public void UpdateFromDevice()
        {
            device.UpdateRobot(this);
        }

        public MotorParameters GetMotorParameters(int motorNumber)
        {
            // Motor numbers start at 1: with four entries, 1 to 4 are valid, and 0 or 5 throws.
            if (motorNumber < 1 || motorNumber > motorParameters.Length)
            {
                throw new ArgumentOutOfRangeException("motorNumber", motorNumber,
                                                      "Motor number is out of range");
            }
            // Returns the shared instance, so changing its StepsPerRadian changes every later
            // conversion for that motor.
            return motorParameters[motorNumber - 1];
        }

        /// <summary>
        /// Example: 975.75 steps on motor 1 gives 975.75 / 975.75 = 1 radian; GetMotorParameters
        /// checks the motor number.
        /// </summary>
        public double ConvertStepsToAngle(double steps, int motorNumber)
        {
            return steps / GetMotorParameters(motorNumber).StepsPerRadian;
        }

        /// <summary>
        /// Example: 0.1 radian on motor 3 gives 0.1 × 636.0 ≈ 63.6 steps.
        /// </summary>
        public double ConvertAngleToSteps(double angle, int motorNumber)
        {
            return angle * GetMotorParameters(motorNumber).StepsPerRadian;
        }

        /// <summary>
        /// Only raises the flag; nothing in this class performs the reset.
        /// </summary>
        public void SetHomePosition()
        {
            resetHomePositionFlag = true;
        }

        public bool IsWithinThresholdOfTarget(double steps)
        {
            if (steps < 0.0)
            {
                throw new ArgumentOutOfRangeException("steps", steps, "Argument out of range");
            }

            // True only when all four motors pass; evaluation stops at the first motor outside the
            // threshold.
            return IsMotorWithinThresholdOfTarget(1, steps) &&
                   IsMotorWithinThresholdOfTarget(2, steps) &&
                   IsMotorWithinThresholdOfTarget(3, steps) &&
                   IsMotorWithinThresholdOfTarget(4, steps);
        }

        /// <summary>
        /// Takes this motor's DOF component (index motor minus one) from the current and target
        /// positions, converts both to steps and compares them.
        /// </summary>
        public bool IsMotorWithinThresholdOfTarget(int motor, double steps)
        {
            if (steps < 0.0)
            {
                throw new ArgumentOutOfRangeException("steps", steps, "Argument out of range");
            }

            // Checked against a fixed 4, separately from the motorParameters length that
            // GetMotorParameters checks.
            if (motor < 1 || motor > 4)
            {
                throw new ArgumentOutOfRangeException("motor", motor, "Argument out of ragne");
            }

            double motorStepsCurrent = ConvertAngleToSteps(
                            currentPosition.GetComponent(motor - 1, CoordinateSystem.Dof, this), motor);
            double motorStepsTarget = ConvertAngleToSteps(
                            targetPosition.GetComponent(motor - 1, CoordinateSystem.Dof, this), motor);

            // The comparison is strict, so a threshold of 0 is never met. With the executor's 2.0
            // steps, motor 1 must be within about 2 / 975.75 ≈ 0.00205 radian.
            return Math.Abs(motorStepsTarget - motorStepsCurrent) < steps;
        }

        #endregion Exposed Robot Properties/Methods

        #region Events

        private void device_ConnectionStatusChanged(object sender, EventArgs e)
        {
            // Any connection change, connect or disconnect, pauses motion first, so PausedChanged
            // is raised before ConnectionStatusChanged.
            Paused = true;
            OnConnectionStatusChanged();
        }

        public event EventHandler ConnectionStatusChanged;

        /// <summary>
        /// Each On method raises its event only when it has subscribers, on the calling thread,
        /// with this robot as sender.
        /// </summary>
        private void OnConnectionStatusChanged()
        {
            if (ConnectionStatusChanged != null)
            {
                ConnectionStatusChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler TargetPositionChanged;

        private void OnTargetPositionChanged()
        {
            if (TargetPositionChanged != null)
            {
                TargetPositionChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler PausedChanged;

        private void OnPausedChanged()
        {
            if (PausedChanged != null)
            {
                PausedChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler SpeedChanged;

        private void OnSpeedChanged()
        {
            if (SpeedChanged != null)
            {
                SpeedChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler PathChanged;

        /// <summary>
        /// Called after the executor has taken the new path, so handlers that read Path see the new
        /// value.
        /// </summary>
        private void OnPathChanged()
        {
            if (PathChanged != null)
            {
                PathChanged(this, EventArgs.Empty);
            }
        }

        #endregion Events
    }
}
