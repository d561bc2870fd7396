/*
 * Drives the main window and the program classes through their public members. Tests click buttons
 * and menu items, then check the robot, the compiled path, the grid and the undo names. All tests
 * share MainWindow.Instance and its robot, so tests that change the robot's pause, target or the
 * loop box set them back afterwards. Playback tests unpause the robot and pump the message loop
 * until the path reports its progress.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalbeNoConsole;
using Xunit;

namespace CalbeNo.Tests
{
    /// <summary>
    /// The console's window on the stand-in arm; waiting pumps its message loop.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Converts degrees to radians, the unit of Dof components.
        /// </summary>
        private const double Degree = Math.PI / 180d;

        /// <summary>
        /// Three rows a step apart, at 20 degrees per second, each pausing 0.2 s.
        /// </summary>
        internal static SavedProgram MakeProgram()
        {
            SavedProgram program = new SavedProgram();
            for (int i = 0; i < 3; i++)
            {
                ProgramEntry entry = new ProgramEntry(program.UndoManager);
                // Row i sits at 2i, −i and 0 degrees, with the fourth component at i degrees.
                // Neighbouring rows therefore differ by 2, 1, 0 and 1 degrees.
                entry.PositionTransformer.Position = new ArmPosition(new DofVector(2 * i * Degree, -i * Degree, 0), i * Degree);
                entry.SpeedTransformer.Speed = 20 * Degree;
                entry.Pause = 0.2;
                program.InsertProgramEntry(i, entry);
            }
            return program;
        }

        public MainWindowTests()
        {
            // A control clicks only while its window is shown.
            MainWindow.Instance.Show();
        }

        private static T Find<T>(string name) where T : Control
        {
            // Single makes the test fail if the name is missing or found twice.
            return (T)MainWindow.Instance.Controls.Find(name, true).Single();
        }

        private static ToolStripItem FindMenuItem(string menu, string name)
        {
            return ((ToolStripMenuItem)MainWindow.Instance.MainMenuStrip.Items[menu]).DropDownItems[name];
        }

        private static void PumpUntil(Func<bool> done)
        {
            // Waits by pumping the message loop, so timer ticks and the window messages passed to
            // the robot keep arriving. After 60 seconds the assertion fails the test.
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(stopwatch.Elapsed.TotalSeconds < 60, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void RunPlaysTheProgramToItsLastRow()
        {
            Robot robot = MainWindow.Instance.Robot;
            SavedProgram program = MakeProgram();
            MainWindow.Instance.CurrentProgram = program;
            Button runButton = Find<Button>("runButton");
            // Playback needs the robot unpaused. It is paused again at the end so later tests
            // start the same way.
            robot.Paused = false;

            runButton.PerformClick();
            // Kept now because robot.Path is cleared when the run ends.
            CompiledProgram compiledProgram = (CompiledProgram)robot.Path;
            Assert.Equal("Stop", runButton.Text);
            PumpUntil(() => robot.Path == null);
            // Reads the device once more, so the threshold check sees the final position.
            robot.UpdateFromDevice();
            robot.Paused = true;

            Assert.Equal("Run", runButton.Text);
            Assert.Equal(2, compiledProgram.LastExecutedEntryIndex);
            Assert.True(Find<DataGridView>("programGrid").Rows[2].Selected);
            // The target is the last entry's own position object, not an equal copy.
            Assert.Same(program.Entries[2].PositionTransformer.Position, robot.TargetPosition);
            Assert.True(robot.IsWithinThresholdOfTarget(1.0));
        }

        [Fact]
        public void RunWithLoopStartsOver()
        {
            Robot robot = MainWindow.Instance.Robot;
            MainWindow.Instance.CurrentProgram = MakeProgram();
            Button runButton = Find<Button>("runButton");
            Find<CheckBox>("loopCheckBox").Checked = true;
            robot.Paused = false;

            runButton.PerformClick();
            CompiledProgram compiledProgram = (CompiledProgram)robot.Path;
            bool lastRowExecuted = false;
            // The |= on the left runs on every poll and remembers that row 2 has been seen. The
            // wait ends only when row 0 comes after that, which shows the path wrapped round
            // instead of stopping.
            PumpUntil(() => (lastRowExecuted |= compiledProgram.LastExecutedEntryIndex == 2) &&
                            compiledProgram.LastExecutedEntryIndex == 0);
            // A looping path stays the robot's path after it wraps.
            Assert.Same(compiledProgram, robot.Path);

            // A second click stops the loop by clearing the path.
            runButton.PerformClick();
            robot.Paused = true;
            Find<CheckBox>("loopCheckBox").Checked = false;
            Assert.Null(robot.Path);
            Assert.Equal("Run", runButton.Text);
        }

        [Fact]
        public void CompiledProgramTimesEachRowBySpeedAndPause()
        {
            SavedProgram program = MakeProgram();
            CompiledProgram compiledProgram = new CompiledProgram(program);
            // The first row only pauses; each later one moves sqrt(2² + 1² + 1²) degrees first.
            double move = Math.Sqrt(6) / 20;
            // Row 0 ends after its 0.2 s pause. Row 1 ends after its move and its pause.
            double firstEnd = 0.2, secondEnd = 0.2 + move + 0.2;
            ArmPosition position;
            ArmSpeed speed;

            // Total: 0.2 + 2 × (√6/20 + 0.2), about 0.845 s.
            Assert.Equal(secondEnd + move + 0.2, compiledProgram.PathLength, 9);

            // Halfway through row 1's move, the target is already row 1's position. Each joint
            // speed is its share of the move: 2 degrees over √6/20 s is about 16.3 degrees per
            // second.
            compiledProgram.GetParametersAtTime(firstEnd + move / 2, out position, out speed);
            Assert.Same(program.Entries[1].PositionTransformer.Position, position);
            Assert.Equal(2 / move, speed.M1Speed / Degree, 9);
            Assert.Equal(1 / move, speed.M2Speed / Degree, 9);
            Assert.Equal(0, speed.M3Speed);
            Assert.Equal(1 / move, speed.M4Speed / Degree, 9);

            // Just after a row ends, the next row's position applies. Just before row 0 ends, the
            // arm is still pausing at row 0 with zero speed.
            compiledProgram.GetParametersAtTime(secondEnd + 1e-9, out position, out speed);
            Assert.Same(program.Entries[2].PositionTransformer.Position, position);
            compiledProgram.GetParametersAtTime(firstEnd - 1e-9, out position, out speed);
            Assert.Same(program.Entries[0].PositionTransformer.Position, position);
            Assert.Same(ArmSpeed.Zero, speed);
        }

        [Fact]
        public void EditsUndoAndRedoByName()
        {
            SavedProgram program = MakeProgram();
            UndoManager undoManager = program.UndoManager;
            ProgramEntry entry = program.Entries[1];

            // An edit made through SetPause is recorded for undo under the name "Change Value".
            entry.SetPause(1.5);
            Assert.Equal("Change Value", undoManager.NextUndoName);
            undoManager.Undo();
            Assert.Equal(0.2, entry.Pause);
            Assert.Equal("Change Value", undoManager.NextRedoName);
            undoManager.Redo();
            Assert.Equal(1.5, entry.Pause);

            // A removal outside any group still records its own step, named "Remove Row".
            program.RemoveProgramEntry(0);
            Assert.Equal("Remove Row", undoManager.NextUndoName);
            undoManager.Undo();
            // Undo puts back the removed row before the entry, so the same entry object is at
            // index 1 again.
            Assert.Same(entry, program.Entries[1]);
            Assert.Equal("Change Value", undoManager.NextUndoName);
            Assert.Equal("Remove Row", undoManager.NextRedoName);

            // A new edit after an undo clears the redo history.
            entry.SetSpeed(1.0);
            Assert.Null(undoManager.NextRedoName);
        }

        [Fact]
        public void WindowAddsRowsAndRemovesThemAsOneUndoStep()
        {
            MainWindow window = MainWindow.Instance;
            SavedProgram program = MakeProgram();
            window.CurrentProgram = program;
            DataGridView grid = Find<DataGridView>("programGrid");
            ToolStripItem undoMenuItem = FindMenuItem("editMenuItem", "undoMenuItem");
            ToolStripItem redoMenuItem = FindMenuItem("editMenuItem", "redoMenuItem");

            // Sets 5 degrees on the first component, so the new row's first cell reads "5".
            window.Robot.TargetPosition = new ArmPosition(new DofVector(5 * Degree, 0, 0), 0);
            grid.ClearSelection();
            grid.Rows[0].Selected = true;
            Find<Button>("addRowButton").PerformClick();
            Assert.Same(window.Robot.TargetPosition, program.Entries[1].PositionTransformer.Position);
            Assert.Equal("5", grid.Rows[1].Cells[0].Value);
            Assert.Equal("Undo Add Row", undoMenuItem.Text);

            grid.ClearSelection();
            grid.Rows[0].Selected = true;
            // After the add there are four rows. Removing two of them leaves two.
            grid.Rows[2].Selected = true;
            Find<Button>("removeRowButton").PerformClick();
            Assert.Equal(2, program.Entries.Count);
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("Undo Remove Row", undoMenuItem.Text);

            // One undo restores both rows because the removal was grouped.
            undoMenuItem.PerformClick();
            Assert.Equal(4, program.Entries.Count);
            Assert.Equal(4, grid.Rows.Count);
            Assert.Equal("Redo Remove Row", redoMenuItem.Text);
            redoMenuItem.PerformClick();
            Assert.Equal(2, grid.Rows.Count);
            // After the redo there is nothing left to redo, so the item is disabled.
            Assert.False(redoMenuItem.Enabled);
            // Puts the shared robot's target back for later tests.
            window.Robot.TargetPosition = ArmPosition.Zero;
        }
    }
}
