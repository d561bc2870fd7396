using System;

namespace CalbeNo
{
    /// <summary>
    /// The speeds of the four motors, in radians per second.
    /// </summary>
    public class ArmSpeed
    {
        /// <summary>
        /// One shared instance is enough because an ArmSpeed never changes after construction;
        /// SetComponent builds a new object instead.
        /// </summary>
        private static ArmSpeed               zero            = new ArmSpeed(0.0, 0.0, 0.0, 0.0);

        public static ArmSpeed                Zero            => zero;
        public                                ArmSpeed(Double m1Speed, Double m2Speed, Double m3Speed, Double m4Speed)
        {
            this.m1Speed        = m1Speed;
            this.m2Speed        = m2Speed;
            this.m3Speed        = m3Speed;
            this.m4Speed        = m4Speed;
        }

        private Double m1Speed;
        public Double                         M1Speed         => m1Speed;

        private Double m2Speed;
        public Double                         M2Speed         => m2Speed;

        private Double m3Speed;
        public Double                         M3Speed         => m3Speed;

        private Double m4Speed;
        public Double                         M4Speed         => m4Speed;

        /// <summary>
        /// Returns a new ArmSpeed with the speed of one motor (indexes 0 to 3) replaced.
        /// </summary>
        public ArmSpeed                       SetComponent(Int32 componentIndex, Double value)
        {
            // Index 0 is motor 1, so the index is the motor number minus one.
            switch (componentIndex)
            {
            case 0:
                return new ArmSpeed(value, m2Speed, m3Speed, m4Speed);
            case 1:
                return new ArmSpeed(m1Speed, value, m3Speed, m4Speed);
            case 2:
                return new ArmSpeed(m1Speed, m2Speed, value, m4Speed);
            case 3:
                return new ArmSpeed(m1Speed, m2Speed, m3Speed, value);
            default:
                // An index outside 0 to 3 throws rather than being clamped to a motor.
                throw new System.ArgumentOutOfRangeException("componentIndex", componentIndex, "Component index was out of range (0 - 3)");
            }
        }
    }
}
