using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Forms;
using CalbeNo;

namespace CalbeNoConsole
{
    /// <summary>
    /// Contains data about a saved program and its persisted form.
    /// </summary>
    public class SavedProgram
    {
        #region Data members

        private UndoManager undoManager;
        /// <summary>
        /// Ordered positions that playback follows; changed only through the Impl methods so each
        /// change records its inverse.
        /// </summary>
        private List<ProgramEntry> entries;
               
        #endregion

        #region Properties

        public SavedProgram()
        {
            this.undoManager = new UndoManager();
            this.entries = new List<ProgramEntry>();
        }

        /// <summary>
        /// Gets the undo manager for this program.
        /// </summary>
        public UndoManager UndoManager
        {
            get { return this.undoManager; }
        }

        /// <summary>
        /// Gets a readonly list of program entries.
        /// </summary>
        public ReadOnlyCollection<ProgramEntry> Entries
        {
            // Read-only wrapper so callers cannot change the list without recording an undo step.
            get { return this.entries.AsReadOnly(); }
        }

        #endregion

        #region Program entry management

        /// <summary>
        /// Raised when an entry has been inserted.
        /// </summary>
        public event EventHandler<InsertEventArgs> EntryInserted;

        /// <summary>
        /// Raises the <see cref="EntryInserted"/> event.
        /// </summary>
        /// <param name="index">The entry index</param>
        /// <param name="entry">The entry</param>
        private void OnEntryInserted(int index, ProgramEntry entry)
        {
            if (EntryInserted != null)
            {
                InsertEventArgs e = new InsertEventArgs();
                e.Index = index;
                e.Entry = entry;
                EntryInserted(this, e);
            }
        }

        /// <summary>
        /// Raised when an entry has been removed.
        /// </summary>
        public event EventHandler<RemoveEventArgs> EntryRemoved;

        /// <summary>
        /// Raises the <see cref="EntryRemoved"/> event.
        /// </summary>
        /// <param name="index">The entry index</param>
        private void OnEntryRemoved(int index)
        {
            if (EntryRemoved != null)
            {
                RemoveEventArgs e = new RemoveEventArgs();
                e.Index = index;
                EntryRemoved(this, e);
            }
        }

        /// <summary>
        /// Inserts a program entry.  Supports undo/redo operations.
        /// </summary>
        /// <param name="index">The entry index</param>
        /// <param name="entry">The entry to insert</param>
        public void InsertProgramEntry(int index, ProgramEntry entry)
        {
            InsertProgramEntryImpl(index, entry);
        }

        /// <summary>
        /// Takes object arguments so it can serve as an InverseFunc; arg1 must be a boxed int
        /// index.
        /// </summary>
        private void InsertProgramEntryImpl(object arg1, object arg2)
        {
            int index = (int)arg1;
            ProgramEntry entry = (ProgramEntry)arg2;

            this.entries.Insert(index, entry);
            // The inverse removes at the same index, which is valid only while later edits have
            // been undone first.
            this.undoManager.AddInverseOperation("Add Row", RemoveProgramEntryImpl, index, entry);

            OnEntryInserted(index, entry);
        }

        /// <summary>
        /// Removes a program entry.  Supports undo/redo operations.
        /// </summary>
        /// <param name="index">The entry index</param>
        public void RemoveProgramEntry(int index)
        {
            RemoveProgramEntryImpl(index, null);
        }

        /// <summary>
        /// arg2 is ignored; the removed entry is read from the list so its inverse can reinsert it.
        /// </summary>
        private void RemoveProgramEntryImpl(object arg1, object arg2)
        {
            int index = (int)arg1;
            ProgramEntry entry = this.entries[index];
            
            this.entries.RemoveAt(index);
            // Keeps the removed entry object itself, so undo restores the same instance.
            this.undoManager.AddInverseOperation("Remove Row", InsertProgramEntryImpl, index, entry);

            OnEntryRemoved(index);
        }
        #endregion

        #region Load/save

        /// <summary>
        /// Saves the program to a file.
        /// </summary>
        /// <param name="path">The path of the file</param>
        public void Save(string path)
        {
            try
            {
                using (StreamWriter writer = File.CreateText(path))
                {
                    // Both transformers write in degrees, matching the degree factor Open applies
                    // when reading.
                    PositionTransformer positionTransformer = new PositionTransformer();
                    positionTransformer.DofUnit = Unit.Degrees;
                    ScalarSpeedTransformer speedTransformer = new ScalarSpeedTransformer();
                    speedTransformer.DofUnit = Unit.Degrees;

                    foreach (ProgramEntry entry in entries)
                    {
                        positionTransformer.Position = entry.PositionTransformer.Position;
                        speedTransformer.Speed = entry.SpeedTransformer.Speed;

                        // Six comma-separated fields per line: four motor positions, speed and
                        // pause, each with six decimals and a point whatever the user's culture.
                        string line = String.Format(CultureInfo.InvariantCulture, "{0:F6}, {1:F6}, {2:F6}, {3:F6}, {4:F6}, {5:F6}",
                            positionTransformer.Component1,
                            positionTransformer.Component2,
                            positionTransformer.Component3,
                            positionTransformer.Component4,
                            speedTransformer.TransformedSpeed,
                            entry.Pause);
                        writer.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("An error occurred while saving the file.\n\nError details:\n{0}", ex),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads the program from a file.
        /// </summary>
        /// <param name="path">The path of the file</param>
        /// <returns>The program, or null if an error occurred</returns>
        public static SavedProgram Open(string path)
        {
            try
            {
                SavedProgram program = new SavedProgram();

                char[] splitters = new char[] { ',' };
                double degreesToRadians = Math.PI / 180d;
                // Used when a line has fewer than five fields; in degrees, like the file.
                double defaultSpeed = Robot.DefaultSpeed.M1Speed / degreesToRadians;

                using (StreamReader reader = new StreamReader(File.OpenRead(path)))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Blank lines are skipped and create no entry.
                        if (line.Trim().Length == 0)
                            continue;

                        string[] fields = line.Split(splitters);

                        double motor1 = 0d, motor2 = 0d, motor3 = 0d, motor4 = 0d;
                        double speed = defaultSpeed;
                        double pause = 0d;

                        // Fields that are missing or fail to parse stay 0, or the default speed
                        // for the speed field.
                        if (fields.Length >= 1) double.TryParse(fields[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out motor1);
                        if (fields.Length >= 2) double.TryParse(fields[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out motor2);
                        if (fields.Length >= 3) double.TryParse(fields[2].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out motor3);
                        if (fields.Length >= 4) double.TryParse(fields[3].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out motor4);
                        if (fields.Length >= 5 && !double.TryParse(fields[4].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out speed)) speed = defaultSpeed;
                        if (fields.Length >= 6) double.TryParse(fields[5].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out pause);

                        ProgramEntry entry = new ProgramEntry(program.UndoManager);
                        // The file holds degrees; internal values are radians, so a speed of 90
                        // becomes about 1.5708.
                        entry.SpeedTransformer.Speed = speed * degreesToRadians;
                        entry.PositionTransformer.Position = new ArmPosition(new DofVector(
                            motor1 * degreesToRadians, motor2 * degreesToRadians, motor3 * degreesToRadians), motor4 * degreesToRadians);
                        entry.Pause = pause;
                        
                        program.InsertProgramEntry(program.Entries.Count, entry);
                    }
                }

                // Loading used InsertProgramEntry, which recorded undo steps; they are cleared so
                // the loaded state cannot be undone.
                program.UndoManager.Reset();
                return program;
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("An error occurred while reading the file.\n\nError details:\n{0}", ex),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
        #endregion
    }
}
