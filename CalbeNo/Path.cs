namespace CalbeNo
{
    /// <summary>
    /// Implementations are driven by PathExecutor: the start pose first, then SetPathTime and
    /// GetParametersAtTime each tick, until time reaches PathLength.
    /// </summary>
    public interface Path
    {
        /// <summary>
        /// The position the arm should start at for this type of path, null
        /// if there is no required start position.
        /// </summary>
        ArmPosition StartPosition { get; }

        /// <summary>
        /// Gets the position and speed parameters of the path at the given time.
        /// </summary>
        /// <param name="time">The time to retrieve parameters for</param>
        /// <param name="position">If the time value is valid, the position at the given time,
        /// null if there is no new position at that time.</param>
        /// <param name="speed">If the time value is valid, the speed at the given time,
        /// null if there is no new speed at that time.</param>
        void GetParametersAtTime(double time, out ArmPosition position, out ArmSpeed speed);

        /// <summary>
        /// Gets the total length of the path in seconds.
        /// </summary>
        double PathLength { get; }

        /// <summary>
        /// Sets the current time value of the path (called repeatedly when executed on a robot).
        /// </summary>
        void SetPathTime(double time);

        /// <summary>
        /// Gets whether after the path should loop.
        /// </summary>
        bool Loop { get; }
    }
}
