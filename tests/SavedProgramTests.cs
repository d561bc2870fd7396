/*
 * Checks that SavedProgram.Save and Open keep the position, speed and pause of each row, and that
 * Open gives the default speed to a row whose speed is missing or is text.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using CalbeNoConsole;
using Xunit;

namespace CalbeNo.Tests
{
    public class SavedProgramTests
    {
        [Theory]
        [InlineData("en-US")]
        [InlineData("de-DE")]
        public void SaveThenOpenKeepsEachRow(string culture)
        {
            CultureInfo userCulture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so running both cultures shows the file does not
            // follow the current culture; the culture is restored in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                SavedProgram program = MainWindowTests.MakeProgram();
                // A non-default speed on the third row shows the speed is written, not just
                // defaulted on open.
                program.Entries[2].SetSpeed(0.5);
                string path = System.IO.Path.GetTempFileName();

                program.Save(path);
                SavedProgram opened = SavedProgram.Open(path);

                Assert.Equal(3, opened.Entries.Count);
                for (int i = 0; i < 3; i++)
                {
                    ProgramEntry saved = program.Entries[i], read = opened.Entries[i];
                    for (int component = 0; component < 4; component++)
                        Assert.Equal(saved.PositionTransformer.GetComponent(component), read.PositionTransformer.GetComponent(component), 6);
                    Assert.Equal(saved.SpeedTransformer.Speed, read.SpeedTransformer.Speed, 6);
                    Assert.Equal(saved.Pause, read.Pause);
                }
                File.Delete(path);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = userCulture;
            }
        }

        [Fact]
        public void OpenGivesTheDefaultSpeedToMissingAndUnreadableSpeeds()
        {
            string path = System.IO.Path.GetTempFileName();
            // The leading blank line must give no entry; the first row holds only the four
            // positions, the second has fast where the speed goes and 2.5 as its pause.
            File.WriteAllText(path, "\n1, 2, 3, 4\n5, 6, 7, 8, fast, 2.5\n");

            SavedProgram opened = SavedProgram.Open(path);

            Assert.Equal(2, opened.Entries.Count);
            Assert.Equal(Robot.DefaultSpeed.M1Speed, opened.Entries[0].SpeedTransformer.Speed, 12);
            Assert.Equal(Robot.DefaultSpeed.M1Speed, opened.Entries[1].SpeedTransformer.Speed, 12);
            Assert.Equal(2.5, opened.Entries[1].Pause);
            File.Delete(path);
        }
    }
}
