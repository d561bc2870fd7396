/*
 * An abstract 3D tip position whose component access always goes through conversion to a
 * DofVector, with Dof as the only coordinate system accepted.
 */
using System;

namespace CalbeNo
{
    /// <summary>
    /// Defines the actual 3D position that the tip of the robot arm ends up at
    /// </summary>
    public abstract class Vector
    {
        /// <summary>
        /// Each subclass defines how it maps onto the robot's Dof coordinates.
        /// </summary>
        public abstract DofVector             ConvertToDofPoint(Robot robot);

        public Vector                         SetComponent(Int32 componentIndex, Double value, CoordinateSystem cs, Robot robot)
        {
            switch (cs)
            {
            case CoordinateSystem.Dof:
                // Returns a new converted vector, so the result is a DofVector whatever the
                // original subclass was.
                return ConvertToDofPoint(robot).SetComponent(componentIndex, value);
            default:
                throw new System.ArgumentException("Unsupported coordinate system", "cs");
            }
        }

        public Double                         GetComponent(Int32 componentIndex, CoordinateSystem cs, Robot robot)
        {
            switch (cs)
            {
            case CoordinateSystem.Dof:
                return ConvertToDofPoint(robot).GetComponent(componentIndex);
            default:
                throw new System.ArgumentException("Unsupported coordinate system", "cs");
            }
        }
    }
}
