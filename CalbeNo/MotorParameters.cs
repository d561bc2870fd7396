/*
 * Holds one motor's conversion factor between radians and motor steps, read and changed through
 * StepsPerRadian.
 */
namespace CalbeNo
{
    public class MotorParameters
    {
        private double stepsPerRadian;

        public MotorParameters( double stepsPerRadian )
        {
            this.stepsPerRadian = stepsPerRadian;
        }

        public double StepsPerRadian
        {
            get { return stepsPerRadian; }
            set { stepsPerRadian = value; }
        }
    }
}
