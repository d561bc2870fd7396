using System;
using System.Collections.Generic;
using CalbeNo;

namespace CalbeNoConsole
{
    /// <summary>
    /// Playback path built from a saved program: each entry has the cumulative time at which its
    /// move and pause end.
    /// </summary>
    internal class CompiledProgram : Path
    {
        private class CompiledProgramEntry
        {
            public double EndTime;
            public int Index;
            public ArmPosition TargetPosition;
            public ArmSpeed Speed;
        }

        private List<CompiledProgramEntry> entries;
        private int lastExecutedEntryIndex;
        private bool loop;

        /// <summary>
        /// Initializes a program based on the save program entries.
        /// </summary>
        /// <param name="program">The saved program</param>
        public CompiledProgram(SavedProgram program)
        {
            this.lastExecutedEntryIndex = -1;
            this.entries = new List<CompiledProgramEntry>();
            
            // The first entry starts from its own position, so it takes zero move time and only
            // its pause.
            ArmPosition startPosition = null;
            double endTime = 0d;

            for (int i = 0; i < program.Entries.Count; i++)
            {
                Robot robot = MainWindow.Instance.Robot;
                ProgramEntry entry = program.Entries[i];
                ArmPosition targetPosition = entry.PositionTransformer.Position;
                if (startPosition == null)
                    startPosition = targetPosition;
                double speedScalar = entry.SpeedTransformer.Speed;

                ArmSpeed speedVector;
                double timeToReach;
                ComputeSpeedVectorAndTime(targetPosition, startPosition, speedScalar, robot,
                    out speedVector, out timeToReach);

                // EndTime is cumulative: moves taking 2 s and 3 s with pauses 1 s and 0 s end at 3
                // s and 6 s.
                endTime += timeToReach + entry.Pause;

                CompiledProgramEntry compiledEntry = new CompiledProgramEntry();
                compiledEntry.EndTime = endTime;
                compiledEntry.Index = i;
                compiledEntry.TargetPosition = targetPosition;
                compiledEntry.Speed = speedVector;
                entries.Add(compiledEntry);

                startPosition = targetPosition;
            }
        }

        /// <summary>
        /// Gets or sets the index of the last executed entry.  This value has
        /// no effect on path execution but may be used to track the progress
        /// of the execution by the user interface.
        /// </summary>
        public int LastExecutedEntryIndex
        {
            get { return this.lastExecutedEntryIndex; }
            set
            {
                if (lastExecutedEntryIndex != value)
                {
                    this.lastExecutedEntryIndex = value;
                    OnLastExecutedEntryIndexChanged();
                }
            }
        }

        /// <summary>
        /// Raised when the last executed entry index has changed.
        /// </summary>
        /// <remarks>
        /// This event may not be raised if the value doesn't change.
        /// </remarks>
        public event EventHandler LastExecutedEntryIndexChanged;

        /// <summary>
        /// Raises the <see cref="LastExecutedEntryIndexChanged"/> event.
        /// </summary>
        private void OnLastExecutedEntryIndexChanged()
        {
            if (LastExecutedEntryIndexChanged != null)
                LastExecutedEntryIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets the starting position, which is the target position of the
        /// first entry.
        /// </summary>
        public ArmPosition StartPosition
        {
            get
            {
                if (entries.Count > 0)
                    return entries[0].TargetPosition;
                return ArmPosition.Zero;
            }
        }

        /// <summary>
        /// Gets the position and speed vector for the specified time.  Assumes the
        /// robot is motionless between entries.
        /// </summary>
        /// <param name="time">The time</param>
        /// <param name="position">Receives the target position</param>
        /// <param name="speed">Receives the target speed vector</param>
        public void GetParametersAtTime(double time, out ArmPosition position, out ArmSpeed speed)
        {
            CompiledProgramEntry entry = this.GetEntryAtTime(time);

            position = entry != null ? entry.TargetPosition : ArmPosition.Zero;
            speed = entry != null ? entry.Speed : ArmSpeed.Zero;
        }
        #region Public properties

        /// <summary>
        /// Gets the length of the path in seconds.
        /// </summary>
        public double PathLength
        {
            get
            {
                if (entries.Count == 0)
                    return 0d;
                return entries[entries.Count - 1].EndTime;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the path will continue to
        /// execute repeated loops rather than stopping at the end of the path.
        /// </summary>
        public bool Loop
        {
            get { return this.loop; }
            set { this.loop = value; }
        }
        #endregion

        public void SetPathTime(double time)
        {
            CompiledProgramEntry entry = this.GetEntryAtTime(time);
            if (entry != null)
                this.LastExecutedEntryIndex = entry.Index;
        }

        #region Private methods

        /// <summary>
        /// Returns the first entry whose end is after the time; before 0 the first one, after the
        /// end the last one, and null only when empty.
        /// </summary>
        private CompiledProgramEntry GetEntryAtTime(double time)
        {
            if (entries.Count == 0)
                return null;

            if (time < 0d)
                return entries[0];

            foreach (CompiledProgramEntry entry in entries)
            {
                // An entry ending exactly at the time is skipped, so the boundary belongs to the
                // next entry.
                if ((entry.EndTime - time) > 0d)
                    return entry;
            }

            return entries[entries.Count - 1];
        }

        /// <summary>
        /// Distance is Euclidean over three joint deltas of the tip and the fourth motor delta;
        /// time is that distance over the scalar speed.
        /// </summary>
        private static void ComputeSpeedVectorAndTime(ArmPosition targetPosition, ArmPosition startPosition,
            double speed, Robot robot,
            out ArmSpeed speedVector, out double timeToReach)
        {
            
            DofVector endPoint = targetPosition.TipPosition.ConvertToDofPoint(robot);
            DofVector startPoint = startPosition.TipPosition.ConvertToDofPoint(robot);
            double deltaM1 = endPoint.M1 - startPoint.M1;
            double deltaM2 = endPoint.M2 - startPoint.M2;
            double deltaM3 = endPoint.M3 - startPoint.M3;
            double deltaM4 = targetPosition.M4 - startPosition.M4;

            double distance = Math.Sqrt(deltaM1 * deltaM1 + deltaM2 * deltaM2 + deltaM3 * deltaM3 + deltaM4 * deltaM4);
            // A zero speed gives infinite or NaN time, and zero distance gives zero time.
            double time = distance / speed;

            // Each motor speed is its delta over the shared time, so every motor ends its move
            // together; 0.6 and 0.8 rad over 2 s give 0.3 and 0.4 rad/s.
            if (time > 0d)
                speedVector = new ArmSpeed(Math.Abs(deltaM1 / time), Math.Abs(deltaM2 / time),
                    Math.Abs(deltaM3 / time), Math.Abs(deltaM4 / time));
            else
                speedVector = ArmSpeed.Zero;
            timeToReach = time;
        }
        #endregion
    }
}
