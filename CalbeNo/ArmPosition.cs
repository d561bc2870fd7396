/*
 * An immutable pairing of an arm tip position with a separate m4 value, with read and write access
 * to four numbered components in the Dof coordinate system. Indices 0 to 2 go through the tip's
 * conversion to a DofVector, which needs the robot, and index 3 maps straight to m4. SetComponent
 * never changes the instance; it builds and returns a new one. Any coordinate system other than
 * Dof throws.
 */
using System;

namespace CalbeNo
{
    /// <summary>
    /// Represents the position of tip of the arm and the positions of the orientation motors
    /// </summary>
    public class ArmPosition
    {
        /// <summary>
        /// Every read of Zero returns this one shared instance; no shown member reassigns its
        /// fields after construction.
        /// </summary>
        private static ArmPosition            zero            = new ArmPosition(DofVector.Zero, 0.0);

        public static ArmPosition             Zero            => zero;
        public                                ArmPosition(Vector tipPosition, Double m4)
        {
            this.tipPosition    = tipPosition;
            this.m4             = m4;
        }

        private Vector tipPosition;
        public Vector                         TipPosition     => tipPosition;

        private Double m4;
        public Double                         M4              => m4;

        public override String                ToString()
        {
            // N6 gives six decimals with group separators in the current culture, so 1234.5 prints
            // as 1,234.500000 in en-US.
            return "(tip:" + tipPosition + ", m4:" + m4.ToString("N6") + ")";
        }

        public ArmPosition                    SetComponent(Int32 componentIndex, Double value, CoordinateSystem cs, Robot robot)
        {
            switch (cs)
            {
            case CoordinateSystem.Dof:
                switch (componentIndex)
                {
                case 0:
                case 1:
                case 2:
                    // The new tip is the Dof conversion with one component replaced, so
                    // TipPosition becomes a DofVector even if it started as another Vector
                    // subclass; m4 carries over unchanged.
                    return new ArmPosition(tipPosition.ConvertToDofPoint(robot).SetComponent(componentIndex, value), m4);
                case 3:
                    // Here the tip is kept as it was, without conversion.
                    return new ArmPosition(this.tipPosition, value);
                default:
                    throw new System.ArgumentOutOfRangeException("componentIndex", componentIndex, "Component index was out of range (0 - 3)");
                }
            default:
                throw new System.ArgumentException("Unsupported coordinate system", "cs");
            }
        }

        public Double                         GetComponent(Int32 componentIndex, CoordinateSystem cs, Robot robot)
        {
            switch (cs)
            {
            case CoordinateSystem.Dof:
                switch (componentIndex)
                {
                case 0:
                case 1:
                case 2:
                    // The conversion runs again on every call, so results follow the robot passed
                    // in.
                    return tipPosition.ConvertToDofPoint(robot).GetComponent(componentIndex);
                case 3:
                    return m4;
                default:
                    throw new System.ArgumentOutOfRangeException("componentIndex", componentIndex, "Component index was out of range (0 - 3)");
                }
            default:
                throw new System.ArgumentException("Unsupported coordinate system", "cs");
            }
        }
    }
}
