/*
 * Ties the window's controls to one Robot and one SavedProgram. Robot events redraw the status,
 * target and speed displays, and program and undo events keep the grid rows and the Edit menu in
 * step with the entries. Values are shown through transformers that convert positions and speeds
 * into the units picked in the two combo boxes, and numbers typed by the user are converted back
 * before they reach the robot or an entry. The constructor subscribes to the robot, installs an
 * empty program and then calls the status handlers once. Running compiles the current program into
 * a path for the robot, and that path reports each row it reaches so the grid can select it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CalbeNo;

namespace CalbeNoConsole
{
    /// <summary>
    /// The console's one window: jogs the arm, edits the current program and plays it back.
    /// </summary>
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Backing field for Instance. The constructor also assigns it, so code reached during
        /// construction gets the window being built instead of making a second one.
        /// </summary>
        private static MainWindow instance;

        /// <summary>
        /// Made from this window's handle. Window messages reach it through WndProc.
        /// </summary>
        private Robot robot;
        private SavedProgram program;
        /// <summary>
        /// targetTransformer shows the robot's target and currentTransformer the position read from
        /// the device. Both take the unit chosen in positionUnitComboBox.
        /// </summary>
        private PositionTransformer targetTransformer;
        private PositionTransformer currentTransformer;
        /// <summary>
        /// Converts between the robot's speed and the single number in speedTextBox, in the chosen
        /// speed unit.
        /// </summary>
        private SpeedTransformer speedTransformer;
        /// <summary>
        /// Label i shows target component i, titled M(i+1).
        /// </summary>
        private Label[] targetLabels;
        /// <summary>
        /// The order is up then down for each component, so a button's index divided by two is the
        /// component it jogs. jogButton_Tick depends on this order.
        /// </summary>
        private BigSpinnerButton[] jogButtons;

        private MainWindow()
        {
            // Set first, so that the transformers made below find this window through Instance.
            instance = this;
            InitializeComponent();

            robot = new Robot(Handle);
            targetTransformer = new PositionTransformer();
            currentTransformer = new PositionTransformer();
            speedTransformer = new SpeedTransformer();
            targetLabels = new Label[] { target1Label, target2Label, target3Label, target4Label };
            jogButtons = new BigSpinnerButton[] { up1Button, down1Button, up2Button, down2Button,
                                                  up3Button, down3Button, up4Button, down4Button };

            robot.ConnectionStatusChanged += robot_ConnectionStatusChanged;
            robot.PausedChanged += robot_PausedChanged;
            robot.TargetPositionChanged += robot_TargetPositionChanged;
            robot.SpeedChanged += robot_SpeedChanged;
            robot.PathChanged += robot_PathChanged;

            // Positions can be shown in steps, speeds cannot. The boxes hold Unit values, which
            // the selection handlers cast back.
            positionUnitComboBox.Items.AddRange(new object[] { Unit.Steps, Unit.Degrees, Unit.Radians });
            speedUnitComboBox.Items.AddRange(new object[] { Unit.Degrees, Unit.Radians });
            // The program must exist before a unit is chosen. Setting SelectedItem raises
            // SelectedIndexChanged, and the unit handlers walk program.Entries.
            CurrentProgram = new SavedProgram();
            positionUnitComboBox.SelectedItem = Unit.Degrees;
            speedUnitComboBox.SelectedItem = Unit.Degrees;

            // Called once by hand, so the connection label, pause button and run button match the
            // robot's state from the start.
            robot_ConnectionStatusChanged(robot, EventArgs.Empty);
            robot_PausedChanged(robot, EventArgs.Empty);
            robot_PathChanged(robot, EventArgs.Empty);
        }

        /// <summary>
        /// The one window, made on first use.
        /// </summary>
        public static MainWindow Instance
        {
            get
            {
                if (instance == null)
                    instance = new MainWindow();
                return instance;
            }
        }

        public Robot Robot
        {
            get { return robot; }
        }

        /// <summary>
        /// The program shown in the grid; rows, units and the Edit menu follow it.
        /// </summary>
        public SavedProgram CurrentProgram
        {
            get { return program; }
            set
            {
                // Unsubscribing keeps the old program's later edits and undo steps from reaching
                // this window's grid and menu.
                if (program != null)
                {
                    program.EntryInserted -= program_EntryInserted;
                    program.EntryRemoved -= program_EntryRemoved;
                    program.UndoManager.StateChanged -= undoManager_StateChanged;
                }

                // The value must not be null, because it is dereferenced straight away.
                program = value;
                program.EntryInserted += program_EntryInserted;
                program.EntryRemoved += program_EntryRemoved;
                program.UndoManager.StateChanged += undoManager_StateChanged;

                // The grid is rebuilt by replaying each entry as if it had just been inserted.
                // This also sets the entry's units and subscribes to its ValueChanged.
                programGrid.Rows.Clear();
                for (int i = 0; i < program.Entries.Count; i++)
                    program_EntryInserted(program, new InsertEventArgs { Index = i, Entry = program.Entries[i] });
                // Brings the Undo and Redo items in line with the new program's history.
                undoManager_StateChanged(program.UndoManager, EventArgs.Empty);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The handle gets messages before the constructor has made the robot.
            if (robot != null)
                robot.HandleWindowsMessage(ref m);
            base.WndProc(ref m);
        }

        #region Arm status

        private void robot_ConnectionStatusChanged(object sender, EventArgs e)
        {
            connectionLabel.Text = robot.Connected ? "Connected" : "Not connected";
        }

        private void robot_PausedChanged(object sender, EventArgs e)
        {
            pauseButton.Text = robot.Paused ? "Resume" : "Pause";
        }

        private void pauseButton_Click(object sender, EventArgs e)
        {
            robot.Paused = !robot.Paused;
        }

        private void setHomeButton_Click(object sender, EventArgs e)
        {
            robot.SetHomePosition();
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // Reads the device first so CurrentPosition is fresh. The position is then shown in
            // the chosen unit with two decimals.
            robot.UpdateFromDevice();
            currentTransformer.Position = robot.CurrentPosition;
            currentPositionLabel.Text = String.Format("Position: {0:F2}  {1:F2}  {2:F2}  {3:F2}",
                currentTransformer.Component1, currentTransformer.Component2,
                currentTransformer.Component3, currentTransformer.Component4);
        }

        #endregion

        #region Units

        private void positionUnitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The window's two transformers and every entry's position transformer get the same
            // unit. The target labels and all grid rows are then redrawn in it.
            Unit unit = (Unit)positionUnitComboBox.SelectedItem;
            targetTransformer.DofUnit = unit;
            currentTransformer.DofUnit = unit;
            foreach (ProgramEntry entry in program.Entries)
                entry.PositionTransformer.DofUnit = unit;
            robot_TargetPositionChanged(robot, EventArgs.Empty);
            RefreshRows();
        }

        private void speedUnitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Speeds follow the same pattern: the window's transformer and every entry's
            // transformer change unit, then the speed box and rows are redrawn.
            Unit unit = (Unit)speedUnitComboBox.SelectedItem;
            speedTransformer.DofUnit = unit;
            foreach (ProgramEntry entry in program.Entries)
                entry.SpeedTransformer.DofUnit = unit;
            robot_SpeedChanged(robot, EventArgs.Empty);
            RefreshRows();
        }

        #endregion

        #region Jog and speed

        private void robot_TargetPositionChanged(object sender, EventArgs e)
        {
            // Example: with degrees chosen and component 1 at π/2 radians, the second label reads
            // "M2: 90.00".
            targetTransformer.Position = robot.TargetPosition;
            for (int i = 0; i < targetLabels.Length; i++)
                targetLabels[i].Text = String.Format("M{0}: {1:F2}", i + 1, targetTransformer.GetComponent(i));
        }

        /// <summary>
        /// The buttons come in pairs, up then down, one pair per component; each tick moves that
        /// component of the target one degree.
        /// </summary>
        private void jogButton_Tick(object sender, EventArgs e)
        {
            BigSpinnerButton button = (BigSpinnerButton)sender;
            // Example: down2Button is at index 3, and 3 / 2 = 1, so it jogs the second component.
            int component = Array.IndexOf(jogButtons, button) / 2;
            // A true Direction steps down. The step is always one degree in radians, whatever unit
            // is shown, because Dof components are read and written in radians.
            double step = (button.Direction ? -1d : 1d) * Math.PI / 180d;
            double value = robot.TargetPosition.GetComponent(component, CoordinateSystem.Dof, robot);
            // SetComponent returns a new position and leaves the old one unchanged, so the result
            // must be assigned back to TargetPosition.
            robot.TargetPosition = robot.TargetPosition.SetComponent(component, value + step, CoordinateSystem.Dof, robot);
        }

        private void robot_SpeedChanged(object sender, EventArgs e)
        {
            speedTransformer.Speed = robot.Speed;
            // UniformComponent is one figure for all four joint speeds. The tests show that
            // setting it to 45 in degrees gives 45 degrees per second on every joint.
            speedTextBox.Text = speedTransformer.UniformComponent.ToString("F2");
        }

        private void speedTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the text at once, through the same path as leaving the box.
            if (e.KeyCode == Keys.Enter)
                speedTextBox_Leave(sender, e);
        }

        private void speedTextBox_Leave(object sender, EventArgs e)
        {
            double value;
            // Text that is not a number leaves the robot's speed alone.
            if (double.TryParse(speedTextBox.Text, out value))
            {
                speedTransformer.UniformComponent = value;
                robot.Speed = speedTransformer.Speed;
            }
            // The box is rewritten from the robot's speed in every case, so rejected text is
            // replaced by the current value.
            robot_SpeedChanged(robot, EventArgs.Empty);
        }

        #endregion

        #region Program

        private void program_EntryInserted(object sender, InsertEventArgs e)
        {
            // A new or restored entry takes the units selected now, so its row matches the others.
            e.Entry.PositionTransformer.DofUnit = (Unit)positionUnitComboBox.SelectedItem;
            e.Entry.SpeedTransformer.DofUnit = (Unit)speedUnitComboBox.SelectedItem;
            // An entry comes back on undo, so it is never subscribed twice.
            e.Entry.ValueChanged -= entry_ValueChanged;
            e.Entry.ValueChanged += entry_ValueChanged;
            // e.Index is the entry's place in program.Entries, so a grid row and its entry always
            // share an index. RefreshRow and programGrid_CellEndEdit depend on this.
            programGrid.Rows.Insert(e.Index, GetRowValues(e.Entry));
        }

        private void program_EntryRemoved(object sender, RemoveEventArgs e)
        {
            programGrid.Rows.RemoveAt(e.Index);
        }

        private void entry_ValueChanged(object sender, EventArgs e)
        {
            // The index is looked up on every change because rows shift as others are inserted or
            // removed. Removed entries keep this handler, so a negative index means the entry has
            // no row and is skipped.
            int index = program.Entries.IndexOf((ProgramEntry)sender);
            if (index >= 0)
                RefreshRow(index);
        }

        private void RefreshRows()
        {
            for (int i = 0; i < program.Entries.Count; i++)
                RefreshRow(i);
        }

        private void RefreshRow(int index)
        {
            programGrid.Rows[index].SetValues(GetRowValues(program.Entries[index]));
        }

        /// <summary>
        /// The four position components, the speed and the pause, as the grid shows them.
        /// </summary>
        private static string[] GetRowValues(ProgramEntry entry)
        {
            PositionTransformer position = entry.PositionTransformer;
            // Column order is the grid's: 0 to 3 position, 4 speed, 5 pause, and
            // programGrid_CellEndEdit maps columns the same way. The format "0.###" drops trailing
            // zeros, so 5 degrees shows as "5" and 0.2 as "0.2".
            return new double[] { position.Component1, position.Component2, position.Component3, position.Component4,
                                  entry.SpeedTransformer.TransformedSpeed, entry.Pause }
                .Select(value => value.ToString("0.###")).ToArray();
        }

        /// <summary>
        /// A changed number goes to the entry, which records it for undo; any other text is
        /// refused and the row shows its old values again.
        /// </summary>
        private void programGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            ProgramEntry entry = program.Entries[e.RowIndex];
            string text = Convert.ToString(programGrid[e.ColumnIndex, e.RowIndex].Value);
            double value;

            // Comparing with the row's own formatted text skips writes when the cell was not
            // changed. For example, a pause of 1/3 shows as "0.333"; without this check, just
            // entering and leaving the cell would store 0.333 and add an undo step.
            if (text != GetRowValues(entry)[e.ColumnIndex] && double.TryParse(text, out value))
            {
                if (e.ColumnIndex < 4)
                    entry.SetPositionComponent(e.ColumnIndex, value);
                else if (e.ColumnIndex == 4)
                    entry.SetSpeed(value);
                else
                    entry.SetPause(value);
            }
            // Always redrawn, so rejected text is replaced and accepted values appear as the entry
            // now formats them.
            RefreshRow(e.RowIndex);
        }

        private void addRowButton_Click(object sender, EventArgs e)
        {
            ProgramEntry entry = new ProgramEntry(program.UndoManager);
            // The new row takes the robot's current target. Its speed and pause are whatever a new
            // ProgramEntry starts with.
            entry.PositionTransformer.Position = robot.TargetPosition;
            // Example: with row 0 selected the entry goes in at index 1; with nothing selected it
            // is appended. The grid row is added by program_EntryInserted, not here.
            int index = programGrid.SelectedRows.Count > 0 ? programGrid.SelectedRows[0].Index + 1 : program.Entries.Count;
            program.InsertProgramEntry(index, entry);
        }

        /// <summary>
        /// Removes the selected rows, highest index first, as one undo step.
        /// </summary>
        private void removeRowButton_Click(object sender, EventArgs e)
        {
            // Highest first, so each removal leaves the indexes still to be removed unchanged.
            // With rows 0 and 2 selected, row 2 goes first, then row 0.
            int[] indexes = programGrid.SelectedRows.Cast<DataGridViewRow>().Select(row => row.Index)
                .OrderByDescending(index => index).ToArray();
            if (indexes.Length == 0)
                return;

            // Grouping gives one undo step, which the menu shows as "Undo Remove Row".
            program.UndoManager.BeginUndoGroup("Remove Row");
            foreach (int index in indexes)
                program.RemoveProgramEntry(index);
            program.UndoManager.EndUndoGroup();
        }

        #endregion

        #region Edit and File menus

        private void undoManager_StateChanged(object sender, EventArgs e)
        {
            // A null name means there is nothing to undo or redo, which disables the item.
            // Otherwise the name is appended, as in "Undo Add Row".
            string undoName = program.UndoManager.NextUndoName;
            string redoName = program.UndoManager.NextRedoName;
            undoMenuItem.Text = undoName != null ? "Undo " + undoName : "Undo";
            undoMenuItem.Enabled = undoName != null;
            redoMenuItem.Text = redoName != null ? "Redo " + redoName : "Redo";
            redoMenuItem.Enabled = redoName != null;
        }

        private void undoMenuItem_Click(object sender, EventArgs e)
        {
            program.UndoManager.Undo();
        }

        private void redoMenuItem_Click(object sender, EventArgs e)
        {
            program.UndoManager.Redo();
        }

        private void openMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                SavedProgram opened = SavedProgram.Open(openFileDialog.FileName);
                // If Open returns null, the current program stays in place.
                if (opened != null)
                    CurrentProgram = opened;
            }
        }

        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                program.Save(saveFileDialog.FileName);
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Run

        private void runButton_Click(object sender, EventArgs e)
        {
            // The same button starts and stops playback. When a path is set, clearing it stops the
            // run.
            if (robot.Path != null)
            {
                robot.Path = null;
                return;
            }

            CompiledProgram compiledProgram = new CompiledProgram(program);
            // Loop is copied from the check box only here, so ticking or clearing the box during a
            // run does not change that run.
            compiledProgram.Loop = loopCheckBox.Checked;
            // Lets the grid select each row as playback reaches it.
            compiledProgram.LastExecutedEntryIndexChanged += compiledProgram_LastExecutedEntryIndexChanged;
            robot.Path = compiledProgram;
        }

        private void robot_PathChanged(object sender, EventArgs e)
        {
            // The text follows robot.Path, so a path that ends by itself also turns the button
            // back to "Run", as the run test checks.
            runButton.Text = robot.Path != null ? "Stop" : "Run";
        }

        private void compiledProgram_LastExecutedEntryIndexChanged(object sender, EventArgs e)
        {
            int index = ((CompiledProgram)sender).LastExecutedEntryIndex;
            programGrid.ClearSelection();
            // Guards against an index past the grid's last row.
            if (index < programGrid.Rows.Count)
                programGrid.Rows[index].Selected = true;
        }

        #endregion
    }
}
