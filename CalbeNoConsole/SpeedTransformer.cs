using System;
using CalbeNo;

namespace CalbeNoConsole
{
    /// <summary>
    /// Transforms speeds between units.
    /// </summary>
    public class SpeedTransformer
    {
        #region Data members

        private Robot robot;
        private Unit dofUnit;
        private ArmSpeed speed;
        private double component1, component2, component3, component4;
        private Unit unit1, unit2, unit3, unit4;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the transformer.
        /// </summary>
        public SpeedTransformer()
        {
            // Needs MainWindow.Instance to exist already, since step conversion uses its robot.
            this.robot = MainWindow.Instance.Robot;
            this.dofUnit = Unit.Radians;
            this.speed = ArmSpeed.Zero;

            UpdateUnits();
            UpdateComponents();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the robot attached to this speed transformer.
        /// </summary>
        public Robot Robot
        {
            get { return this.robot; }
        }

        /// <summary>
        /// Gets or sets the current DOF unit.
        /// </summary>
        public Unit DofUnit
        {
            get { return this.dofUnit; }
            set
            {
                // Changing unit recomputes the displayed values from the stored speed, so the
                // speed itself never changes.
                if (this.dofUnit != value)
                {
                    this.dofUnit = value;
                    UpdateUnits();
                    UpdateComponents();
                    OnUnitChanged();
                    OnComponentChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the speed of the first motor.
        /// </summary>
        public double Component1
        {
            get { return this.component1; }
            set
            {
                // Only the changed motor is written back; it is divided by its factor to turn it
                // back into radians.
                if (this.component1 != value)
                {
                    this.component1 = value;
                    UpdateSpeedComponent(0, value);
                    OnComponentChanged();
                    OnSpeedChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the speed of the second motor.
        /// </summary>
        public double Component2
        {
            get { return this.component2; }
            set
            {
                if (this.component2 != value)
                {
                    this.component2 = value;
                    UpdateSpeedComponent(1, value);
                    OnComponentChanged();
                    OnSpeedChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the speed of the third motor.
        /// </summary>
        public double Component3
        {
            get { return this.component3; }
            set
            {
                if (this.component3 != value)
                {
                    this.component3 = value;
                    UpdateSpeedComponent(2, value);
                    OnComponentChanged();
                    OnSpeedChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the speed of the fourth motor.
        /// </summary>
        public double Component4
        {
            get { return this.component4; }
            set
            {
                if (this.component4 != value)
                {
                    this.component4 = value;
                    UpdateSpeedComponent(3, value);
                    OnComponentChanged();
                    OnSpeedChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the component values to a single value.
        /// </summary>
        public double UniformComponent
        {
            // Returns only the first component; the others may differ if they were set one by one.
            get { return this.Component1; }
            set
            {
                this.Component1 = value;
                this.Component2 = value;
                this.Component3 = value;
                this.Component4 = value;
            }
        }

        /// <summary>
        /// Gets the unit of the first component.
        /// </summary>
        public Unit Unit1
        {
            get { return this.unit1; }
        }

        /// <summary>
        /// Gets the unit of the second component.
        /// </summary>
        public Unit Unit2
        {
            get { return this.unit2; }
        }

        /// <summary>
        /// Gets the unit of the third component.
        /// </summary>
        public Unit Unit3
        {
            get { return this.unit3; }
        }

        /// <summary>
        /// Gets the unit of the fourth component.
        /// </summary>
        public Unit Unit4
        {
            get { return this.unit4; }
        }

        /// <summary>
        /// Gets or sets the speed.
        /// </summary>
        public ArmSpeed Speed
        {
            get { return this.speed; }
            set
            {
                if (this.speed != value)
                {
                    this.speed = value;
                    UpdateComponents();
                    OnComponentChanged();
                    OnSpeedChanged();
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets a speed component by number.
        /// </summary>
        /// <param name="componentIndex">The component index (0-3)</param>
        /// <param name="value">The component value</param>
        public void SetComponent(int componentIndex, double value)
        {
            switch (componentIndex)
            {
                case 0:
                    this.Component1 = value;
                    break;
                case 1:
                    this.Component2 = value;
                    break;
                case 2:
                    this.Component3 = value;
                    break;
                case 3:
                    this.Component4 = value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("componentIndex", componentIndex,
                        "Component number is out of range (0 - 3)");
            }
        }

        /// <summary>
        /// Gets a speed component by number.
        /// </summary>
        /// <param name="componentIndex">The component index (0-3)</param>
        public double GetComponent(int componentIndex)
        {
            switch (componentIndex)
            {
                case 0:
                    return this.Component1;
                case 1:
                    return this.Component2;
                case 2:
                    return this.Component3;
                case 3:
                    return this.Component4;
                default:
                    throw new ArgumentOutOfRangeException("componentIndex", componentIndex,
                        "Component number is out of range (0 - 3)");
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised when the DOF unit has been changed.
        /// </summary>
        public event EventHandler UnitChanged;

        /// <summary>
        /// Raises the <see cref="UnitChanged"/> event.
        /// </summary>
        private void OnUnitChanged()
        {
            if (UnitChanged != null)
                UnitChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when anything about speed has changed.
        /// </summary>
        public event EventHandler SpeedChanged;

        /// <summary>
        /// Raises the <see cref="SpeedChanged"/> event.
        /// </summary>
        private void OnSpeedChanged()
        {
            if (SpeedChanged != null)
                SpeedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when the speed components have changed.
        /// </summary>
        public event EventHandler ComponentChanged;

        /// <summary>
        /// Raises the <see cref="ComponentChanged"/> event.
        /// </summary>
        private void OnComponentChanged()
        {
            if (ComponentChanged != null)
                ComponentChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Helper methods

        private void UpdateUnits()
        {
            this.unit1 = dofUnit;
            this.unit2 = dofUnit;
            this.unit3 = dofUnit;
            this.unit4 = dofUnit;
        }

        private void UpdateComponents()
        {
            // No conversion happens while the speed is null.
            if (this.speed != null)
            {
                this.component1 = this.speed.M1Speed * GetDofConversionFactor(1);
                this.component2 = this.speed.M2Speed * GetDofConversionFactor(2);
                this.component3 = this.speed.M3Speed * GetDofConversionFactor(3);
                this.component4 = this.speed.M4Speed * GetDofConversionFactor(4);
            }
        }

        private void UpdateSpeedComponent(int componentIndex, double value)
        {
            if (this.speed != null)
            {
                // motorNumber is one-based while componentIndex is zero-based, hence the +1.
                value /= GetDofConversionFactor(componentIndex + 1);
                this.speed = speed.SetComponent(componentIndex, value);
            }
        }

        /// <summary>
        /// Gets conversion factor to transform a DOF in radians into the target
        /// unit for the specified motor.
        /// </summary>
        /// <param name="motorNumber">The motor number</param>
        /// <returns>The DOF conversion factor</returns>
        private double GetDofConversionFactor(int motorNumber)
        {
            switch (dofUnit)
            {
                case Unit.Radians:
                    return 1d;
                case Unit.Degrees:
                    // About 57.2958, so 1 radian per unit shows as 57.2958 degrees.
                    return 180d / Math.PI;
                case Unit.Steps:
                    // Factor for steps per radian of this motor, got by converting an angle of one
                    // radian.
                    return this.robot.ConvertAngleToSteps(1d, motorNumber);
                default:
                    throw new InvalidOperationException(String.Format("Unknown unit: {0}", dofUnit));
            }
        }
        #endregion
    }
}
