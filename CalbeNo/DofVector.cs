using System;

namespace CalbeNo
{
    /// <summary>
    /// A tip position given as the angles of motors 1 to 3, in radians.
    /// </summary>
    public class DofVector: Vector
    {
        /// <summary>
        /// Shared by every caller, which works because no member changes a DofVector after
        /// construction.
        /// </summary>
        private static DofVector              zero            = new DofVector(0.0, 0.0, 0.0);

        public static DofVector               Zero            => zero;
        public                                DofVector(Double m1, Double m2, Double m3)
        {
            this.m1             = m1;
            this.m2             = m2;
            this.m3             = m3;
        }

        private Double m1;
        public Double                         M1              => m1;

        private Double m2;
        public Double                         M2              => m2;

        private Double m3;
        public Double                         M3              => m3;

        /// <summary>
        /// Already in Dof form, so this vector itself is returned.
        /// </summary>
        public override DofVector             ConvertToDofPoint(Robot robot)
        {
            // The robot is not needed here, and returning the same object rather than a copy is
            // fine because it cannot change.
            return this;
        }

        public override String                ToString()
        {
            // "N6" follows the current culture, group separators included: 1234.5 shows as
            // "1,234.500000" under an English culture.
            return "(m1:" + m1.ToString("N6") + ", m2:" + m2.ToString("N6") + ", m3:" + m3.ToString("N6") + ")";
        }

        /// <summary>
        /// Returns a new DofVector with one of M1 to M3 (indexes 0 to 2) replaced.
        /// </summary>
        public DofVector                      SetComponent(Int32 componentIndex, Double value)
        {
            switch (componentIndex)
            {
            case 0:
                return new DofVector(value, m2, m3);
            case 1:
                return new DofVector(m1, value, m3);
            case 2:
                return new DofVector(m1, m2, value);
            default:
                throw new System.ArgumentOutOfRangeException("componentIndex", componentIndex, "Component index was out of range (0 - 2)");
            }
        }

        /// <summary>
        /// Uses the same indexing as SetComponent: 0 is M1, 1 is M2, 2 is M3, and anything else
        /// throws.
        /// </summary>
        public Double                         GetComponent(Int32 componentIndex)
        {
            switch (componentIndex)
            {
            case 0:
                return m1;
            case 1:
                return m2;
            case 2:
                return m3;
            default:
                throw new System.ArgumentOutOfRangeException("componentIndex", componentIndex, "Component index was out of range (0 - 2)");
            }
        }
    }
}
