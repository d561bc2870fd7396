/*
 * Holds an arm position and shows it as four numbers in a chosen unit, keeping both views in step.
 * Setting a component converts it back to radians and rebuilds the position through
 * ArmPosition.SetComponent. Setting Position or DofUnit recomputes all four components from the
 * position. Only the Dof coordinate system is handled, and the constructor fixes it. Value edits
 * raise ComponentChanged then PositionChanged, while a unit change raises UnitChanged then
 * ComponentChanged. The robot comes from MainWindow.Instance, so that window must exist before any
 * instance is built.
 */
using System;
using CalbeNo;

namespace CalbeNoConsole
{
	public class PositionTransformer
	{
		private Robot robot;
		private CoordinateSystem coordinateSystem;
		private Unit dofUnit;
		private ArmPosition position;
		/// <summary>
		/// Cached display values: each motor value in radians multiplied by that motor's conversion
		/// factor.
		/// </summary>
		private double component1, component2, component3, component4;
		private Unit unit1, unit2, unit3, unit4;

		public PositionTransformer()
		{
			// The robot is needed for step conversion and for turning the tip position into motor
			// angles.
			this.robot = MainWindow.Instance.Robot;
			this.dofUnit = Unit.Radians;
			this.coordinateSystem = CoordinateSystem.Dof;
			this.position = ArmPosition.Zero;
			// Filled here so the getters hold values consistent with the position before any
			// setter runs.
			this.UpdateUnits();
			this.UpdateComponents();
		}

		public Robot Robot
		{
			get { return robot; }
		}

		public Unit DofUnit
		{
			get { return dofUnit; }
			set
			{
				// The equality guard keeps repeated assignments from recomputing and raising
				// events.
				if (dofUnit != value)
				{
					this.dofUnit = value;
					this.UpdateUnits();
					this.UpdateComponents();
					this.OnUnitChanged();
					this.OnComponentChanged();
				}
			}
		}

		public double Component1
		{
			get { return component1; }
			set
			{
				if (this.component1 != value)
				{
					this.component1 = value;
					// The typed value is kept as the component, and the position is rebuilt from
					// it converted back to radians.
					this.UpdatePositionComponent(0, value);
					this.OnComponentChanged();
					this.OnPositionChanged();
				}
			}
		}

		public double Component2
		{
			get { return component2; }
			set
			{
				if (this.component2 != value)
				{
					this.component2 = value;
					this.UpdatePositionComponent(1, value);
					this.OnComponentChanged();
					this.OnPositionChanged();
				}
			}
		}

		public double Component3
		{
			get { return component3; }
			set
			{
				if (this.component3 != value)
				{
					this.component3 = value;
					this.UpdatePositionComponent(2, value);
					this.OnComponentChanged();
					this.OnPositionChanged();
				}
			}
		}

		public double Component4
		{
			get { return component4; }
			set
			{
				if (this.component4 != value)
				{
					this.component4 = value;
					this.UpdatePositionComponent(3, value);
					this.OnComponentChanged();
					this.OnPositionChanged();
				}
			}
		}

		public Unit Unit1
		{
			get { return unit1; }
		}

		public Unit Unit2
		{
			get { return unit2; }
		}

		public Unit Unit3
		{
			get { return unit3; }
		}

		public Unit Unit4
		{
			get { return unit4; }
		}

		public ArmPosition Position
		{
			get { return position; }
			set
			{
				// ArmPosition is compared with != here, so it depends on how that type defines
				// equality.
				if (this.position != value)
				{
					this.position = value;
					this.UpdateComponents();
					this.OnComponentChanged();
					this.OnPositionChanged();
				}
			}
		}

		/// <summary>
		/// Goes through the property setters so the usual events fire; valid indexes are 0 to 3.
		/// </summary>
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
					throw new ArgumentOutOfRangeException("componentIndex", componentIndex, "Component number is out of range (0 - 3)");
			}
		}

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
					throw new ArgumentOutOfRangeException("componentIndex", componentIndex, "Component number is out of range (0 - 3)");
			}
		}

		public event EventHandler UnitChanged;

		private void OnUnitChanged()
		{
			if (this.UnitChanged != null)
				this.UnitChanged(this, EventArgs.Empty);
		}

		public event EventHandler PositionChanged;

		private void OnPositionChanged()
		{
			if (this.PositionChanged != null)
				this.PositionChanged(this, EventArgs.Empty);
		}

		public event EventHandler ComponentChanged;

		private void OnComponentChanged()
		{
			if (this.ComponentChanged != null)
				this.ComponentChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only Dof (motor angles) is handled; under any other system the units stay as they were.
		/// </summary>
		private void UpdateUnits()
		{
			switch (this.coordinateSystem)
			{
				case CoordinateSystem.Dof:
					this.unit1 = this.dofUnit;
					this.unit2 = this.dofUnit;
					this.unit3 = this.dofUnit;
					this.unit4 = this.dofUnit;
					break;
			}
		}

		private void UpdateComponents()
		{
			// A null position leaves the cached components unchanged.
			if (this.position != null)
			{
				switch (this.coordinateSystem)
				{
					case CoordinateSystem.Dof:
						// Motors 1 to 3 are derived from the tip position via the robot, while
						// motor 4 is read straight from the position.
						DofVector dofPoint = this.position.TipPosition.ConvertToDofPoint(robot);
						// Example in Degrees: M1 of 0.5 rad gives 0.5 × 57.29577951308232 ≈
						// 28.648.
						this.component1 = dofPoint.M1 * this.GetDofConversionFactor(1);
						this.component2 = dofPoint.M2 * this.GetDofConversionFactor(2);
						this.component3 = dofPoint.M3 * this.GetDofConversionFactor(3);
						this.component4 = this.position.M4 * this.GetDofConversionFactor(4);
						break;
				}
			}
		}

		private void UpdatePositionComponent(int componentIndex, double value)
		{
			if (this.position != null)
			{
				// Index 0 to 3 maps to motor number 1 to 4; in Degrees, 90 / 57.29577951308232 ≈
				// 1.5708 rad.
				value /= this.GetDofConversionFactor(componentIndex + 1);
				// The returned position replaces the stored one, and components are not
				// recomputed, so the edited one keeps the typed value.
				this.position = this.position.SetComponent(componentIndex, value, this.coordinateSystem, this.robot);
			}
		}

		/// <summary>
		/// Multiplier from radians to the display unit: 180/π for Degrees, and for Steps the
		/// robot's per-motor count for one radian; any other unit throws.
		/// </summary>
		private double GetDofConversionFactor(int motorNumber)
		{
			switch (this.dofUnit)
			{
				case Unit.Radians:
					return 1.0;

				case Unit.Degrees:
					return 57.29577951308232;

				case Unit.Steps:
					return this.robot.ConvertAngleToSteps(1.0, motorNumber);

				default:
					throw new InvalidOperationException(string.Format("Unknown unit: {0}", this.dofUnit));
			}
		}
	}
}
