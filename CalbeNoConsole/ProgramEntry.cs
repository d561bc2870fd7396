/*
 * One program step holding a position, a speed and a pause, each changed through undoable setters.
 * Each public Set method works out the new raw value and hands it to a private Impl method. That
 * method stores the value, records itself with the old value as the inverse in the undo manager,
 * and raises ValueChanged. Because every Impl method matches InverseFunc, calling one with the old
 * value restores it and records its own inverse again.
 */
using System;
using CalbeNo;

namespace CalbeNoConsole
{
	public class ProgramEntry
	{
		private UndoManager undoManager;
		private PositionTransformer positionTransformer;
		private ScalarSpeedTransformer speedTransformer;
		private double pause;

		public ProgramEntry(UndoManager undoManager)
		{
			this.undoManager = undoManager;
			this.positionTransformer = new PositionTransformer();
			this.speedTransformer = new ScalarSpeedTransformer();
			// Speed starts at the robot's default speed for motor 1.
			this.speedTransformer.Speed = Robot.DefaultSpeed.M1Speed;
		}

		public UndoManager UndoManager
		{
			get { return undoManager; }
		}

		public PositionTransformer PositionTransformer
		{
			get { return positionTransformer; }
		}

		public ScalarSpeedTransformer SpeedTransformer
		{
			get { return speedTransformer; }
		}

		public double Pause
		{
			get { return pause; }
			// This setter bypasses both the undo record and ValueChanged; SetPause is the undoable
			// path.
			set { pause = value; }
		}

		public event EventHandler ValueChanged;

		private void OnValueChanged()
		{
			if (this.ValueChanged != null)
				this.ValueChanged(this, EventArgs.Empty);
		}

		public void SetPositionComponent(int componentIndex, double value)
		{
			// A scratch transformer with the same unit turns the typed value into a position
			// without touching the live transformer or firing its events.
			PositionTransformer newPositionTransformer = new PositionTransformer();
			newPositionTransformer.DofUnit = positionTransformer.DofUnit;
			newPositionTransformer.Position = this.PositionTransformer.Position;
			newPositionTransformer.SetComponent(componentIndex, value);
			this.SetPositionImpl(newPositionTransformer.Position, null);
		}

		private void SetPositionImpl(object arg1, object arg2)
		{
			// arg1 must be an ArmPosition and arg2 is ignored, matching the InverseFunc shape.
			ArmPosition newVal = (ArmPosition) arg1;
			ArmPosition oldVal = this.positionTransformer.Position;
			this.positionTransformer.Position = newVal;
			this.undoManager.AddInverseOperation("Change Value", new InverseFunc(this.SetPositionImpl), oldVal, null);
			this.OnValueChanged();
		}

		public void SetSpeed(double value)
		{
			// A scratch transformer converts the display-unit value back to radians before it is
			// stored.
			ScalarSpeedTransformer newSpeedTransformer = new ScalarSpeedTransformer();
			newSpeedTransformer.DofUnit = this.speedTransformer.DofUnit;
			newSpeedTransformer.TransformedSpeed = value;
			this.SetSpeedImpl(newSpeedTransformer.Speed, null);
		}

		private void SetSpeedImpl(object arg1, object arg2)
		{
			// arg1 must be a boxed double or the cast throws InvalidCastException.
			double newVal = (double) arg1;
			double oldVal = this.speedTransformer.Speed;
			this.speedTransformer.Speed = newVal;
			this.undoManager.AddInverseOperation("Change Value", new InverseFunc(this.SetSpeedImpl), oldVal, null);
			this.OnValueChanged();
		}

		public void SetPause(double value)
		{
			this.SetPauseImpl(value, null);
		}

		private void SetPauseImpl(object arg1, object arg2)
		{
			double newVal = (double) arg1;
			double oldVal = this.pause;
			this.pause = newVal;
			this.undoManager.AddInverseOperation("Change Value", new InverseFunc(this.SetPauseImpl), oldVal, null);
			this.OnValueChanged();
		}
	}
}
