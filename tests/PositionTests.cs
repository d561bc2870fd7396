/*
 * Checks the position, speed and unit-conversion types on their own. The tests cover reading and
 * writing components in the Dof system, showing a position in steps, degrees and radians, and
 * turning one uniform speed figure into robot speeds. Test parallelization is turned off for the
 * whole assembly because the window tests share one window and one robot.
 */
using System;
using System.Linq;
using CalbeNo;
using CalbeNoConsole;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalbeNo.Tests
{
    public class PositionTests
    {
        private const double Degree = Math.PI / 180d;

        [Fact]
        public void ComponentsAreSetAndReadInDof()
        {
            // SetComponent returns a new position, and ArmPosition.Zero itself stays at zero, as
            // checked below.
            ArmPosition position = ArmPosition.Zero.SetComponent(1, 0.5, CoordinateSystem.Dof, null)
                                                   .SetComponent(3, 0.25, CoordinateSystem.Dof, null);
            // TipPosition has three components, so index 3 is out of range for it; a position
            // accepts indexes up to 3, so 4 is out of range.
            Vector tip = position.TipPosition.SetComponent(2, -1.0, CoordinateSystem.Dof, null);

            Assert.Equal(0.5, position.GetComponent(1, CoordinateSystem.Dof, null));
            Assert.Equal(0.25, position.GetComponent(3, CoordinateSystem.Dof, null));
            Assert.Equal(0.0, ArmPosition.Zero.GetComponent(1, CoordinateSystem.Dof, null));
            Assert.Equal(new[] { 0.0, 0.5, -1.0 }, new[] { 0, 1, 2 }.Select(i => tip.GetComponent(i, CoordinateSystem.Dof, null)));
            Assert.Equal(0.0, position.TipPosition.GetComponent(2, CoordinateSystem.Dof, null));
            Assert.Throws<ArgumentOutOfRangeException>(() => tip.GetComponent(3, CoordinateSystem.Dof, null));
            Assert.Throws<ArgumentOutOfRangeException>(() => position.SetComponent(4, 1.0, CoordinateSystem.Dof, null));
        }

        [Fact]
        public void PositionTransformerShowsStepsDegreesAndRadians()
        {
            PositionTransformer transformer = new PositionTransformer();
            transformer.Position = new ArmPosition(new DofVector(1.0, 0.0, 1.0), 0.5);

            transformer.DofUnit = Unit.Steps;
            Assert.Equal(17.03 / Degree, transformer.Component1, 6);
            Assert.Equal(11.1 / Degree, transformer.Component3, 6);

            transformer.DofUnit = Unit.Degrees;
            Assert.Equal(0.5 / Degree, transformer.Component4, 6);
            // Setting a shown component converts it back: 90 degrees is stored as π/2.
            transformer.Component2 = 90;
            Assert.Equal(Math.PI / 2, transformer.Position.GetComponent(1, CoordinateSystem.Dof, null), 9);

            transformer.DofUnit = Unit.Radians;
            Assert.Equal(Math.PI / 2, transformer.Component2, 9);
        }

        [Fact]
        public void SpeedTransformerChangesRobotSpeeds()
        {
            Robot robot = MainWindow.Instance.Robot;
            SpeedTransformer transformer = new SpeedTransformer();
            transformer.Speed = new ArmSpeed(1, 2, 3, 4);
            transformer.DofUnit = Unit.Degrees;

            // Setting component 2 to 90 degrees changes only the third joint speed, to π/2, and
            // leaves the others as they were.
            transformer.SetComponent(2, 90);
            Assert.Equal(new[] { 1, 2, Math.Round(Math.PI / 2, 9), 4 }, Speeds(transformer.Speed).Select(speed => Math.Round(speed, 9)));

            transformer.UniformComponent = 45;
            robot.Speed = transformer.Speed;
            Assert.Equal(new[] { 45d, 45d, 45d, 45d }, Speeds(robot.Speed).Select(speed => Math.Round(speed / Degree, 9)));
            // Restores the default so later tests see it.
            robot.Speed = Robot.DefaultSpeed;
        }

        private static double[] Speeds(ArmSpeed speed)
        {
            return new[] { speed.M1Speed, speed.M2Speed, speed.M3Speed, speed.M4Speed };
        }
    }
}
