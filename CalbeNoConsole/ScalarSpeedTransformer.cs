/*
 * Keeps one speed in radians next to its value in the chosen display unit. Setting Speed or
 * DofUnit recomputes TransformedSpeed and raises TransformedSpeedChanged. Setting TransformedSpeed
 * converts back into Speed and raises SpeedChanged.
 */
using System;
using CalbeNo;

namespace CalbeNoConsole
{
	public class ScalarSpeedTransformer
	{
		private Unit dofUnit;
		private double speed;
		private double transformedSpeed;

		public ScalarSpeedTransformer()
		{
			this.dofUnit = Unit.Radians;
		}

		public Unit DofUnit
		{
			get { return dofUnit; }
			set
			{
				if (this.dofUnit != value)
				{
					this.dofUnit = value;
					this.UpdateTransformedSpeed();
					this.OnUnitChanged();
					this.OnTransformedSpeedChanged();
				}
			}
		}

		public double Speed
		{
			get { return speed; }
			set
			{
				if (this.speed != value)
				{
					this.speed = value;
					this.UpdateTransformedSpeed();
					this.OnTransformedSpeedChanged();
				}
			}
		}

		public double TransformedSpeed
		{
			get { return transformedSpeed; }
			set
			{
				if (this.transformedSpeed != value)
				{
					this.transformedSpeed = value;
					// The field is written directly, so TransformedSpeed is not recomputed; for
					// example, 90 in Degrees gives about 1.5708.
					this.speed = value / this.GetDofConversionFactor();
					this.OnSpeedChanged();
				}
			}
		}

		private void UpdateTransformedSpeed()
		{
			this.transformedSpeed = this.speed * this.GetDofConversionFactor();
		}

		/// <summary>
		/// Only Radians (1) and Degrees (180/π) are supported, so Steps or Unknown throws. When
		/// DofUnit is set to one of those, the unit field has already changed before the throw.
		/// </summary>
		private double GetDofConversionFactor()
		{
			switch (this.dofUnit)
			{
				case Unit.Radians:
					return 1.0;

				case Unit.Degrees:
					return 57.29577951308232;

				default:
					throw new InvalidOperationException(string.Format("Unknown unit: {0}", this.dofUnit));
			}
		}

		public event EventHandler SpeedChanged;

		private void OnSpeedChanged()
		{
			if (this.SpeedChanged != null)
				this.SpeedChanged(this, EventArgs.Empty);
		}

		public event EventHandler TransformedSpeedChanged;

		private void OnTransformedSpeedChanged()
		{
			if (this.TransformedSpeedChanged != null)
				this.TransformedSpeedChanged(this, EventArgs.Empty);
		}

		public event EventHandler UnitChanged;

		private void OnUnitChanged()
		{
			if (this.UnitChanged != null)
				this.UnitChanged(this, EventArgs.Empty);
		}
	}
}
