namespace CalbeNo
{
    /// <summary>
    /// Enumeration of the different coordinate systems the arm position uses.
    /// </summary>
    public enum CoordinateSystem
    {
        /// <summary>
        /// Indicates the coordinate system was not known.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Indicates the coordinate system is degrees of freedom.
        /// </summary>
        Dof = 1
    }
}
