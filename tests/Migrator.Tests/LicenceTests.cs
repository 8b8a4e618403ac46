/*
 * Runs ConfigSetup.ShowDialog through Ui.Run while a Dialogs hook answers each window it opens.
 * The tests then check the run type returned, the state text the dialog showed, and the
 * trial-state and licence files left in a fresh folder. Each step builds a new ConfigSetup on the
 * same folder, so whatever one step leaves behind reaches the next only through shared files or
 * shared state. The trial-state file is written with WriteTrialState and read back with
 * ReadTrialState, so the tests rely on those two agreeing rather than on the file's format.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Migrator.Dialogs;
using Xunit;

namespace Migrator.Tests
{
    /// <summary>
    /// The licence check as MainFrame.CheckProbStart runs it (15 days, 10 runs, product "273"),
    /// on a licence and trial state of its own in a temporary folder. No licence is made.
    /// </summary>
    public class LicenceTests
    {
        /// <summary>
        /// Show tells the state label apart from the version label by this text.
        /// </summary>
        private const string VersionLabel = "Version test";
        private const string Expired = "The trial has expired. Please enter a serial to activate the program.";

        private static ConfigSetup NewSetup(string folder)
        {
            // The two file paths are joined with a backslash, so both files sit directly inside
            // the test folder on Windows.
            return new ConfigSetup(VersionLabel, folder + "\\License.key", folder + "\\AppSettings.key", "test", 15, 10, "273")
            {
                TripleDESKey = new byte[24]
            };
        }

        /// <summary>Shows the licence dialog as the start (false) or Help › License (true) does; returns its state text.</summary>
        private static string Show(ConfigSetup setup, bool bShowInfo, ConfigSetup.RunTypes expected)
        {
            string state = null;
            // The hook records the state text and answers Cancel, so the run type asserted below
            // is what ShowDialog returns for a cancelled dialog.
            using (new Dialogs(form =>
            {
                // Single throws unless exactly one label in the dialog has a text other than
                // VersionLabel; that label is taken as the state text.
                state = Dialogs.All(form).OfType<Label>().Single(l => l.Text != VersionLabel).Text;
                return DialogResult.Cancel;
            }))
            {
                Assert.Equal(expected, Ui.Run(() => setup.ShowDialog(bShowInfo)));
            }
            return state;
        }

        [Fact]
        public void StartCountsATrialRunAndHelpLicenseShowsTheSameState()
        {
            string folder = Places.NewFolder();

            // The start counts one of the 10 runs, leaving 9. The Help › License call shows the
            // same 9, and the stored count below stays 1, so only the start counts a run.
            Assert.Equal("Trial version: 15 day(s) and 9 run(s) left.", Show(NewSetup(folder), false, ConfigSetup.RunTypes.Trial));
            Assert.Equal("Trial version: 15 day(s) and 9 run(s) left.", Show(NewSetup(folder), true, ConfigSetup.RunTypes.Trial));

            DateTime dtFirstDay;
            int iRuns;
            Assert.True(NewSetup(folder).ReadTrialState(out dtFirstDay, out iRuns));
            Assert.Equal(DateTime.Today, dtFirstDay);
            Assert.Equal(1, iRuns);
            // No serial was entered, so no licence file may exist.
            Assert.False(File.Exists(Path.Combine(folder, "License.key")));
        }

        /// <summary>
        /// In the first case the first day lies 15 days back, using up the 15 days. In the second,
        /// 10 runs on today use up the 10 runs. In the third, a first day one day ahead of today
        /// also ends the start as expired.
        /// </summary>
        [Theory]
        [InlineData(15, 1)]
        [InlineData(0, 10)]
        [InlineData(-1, 1)]
        public void UsedUpTrialEndsTheStartUncounted(int daysAgo, int runs)
        {
            string folder = Places.NewFolder();
            string state = Path.Combine(folder, "AppSettings.key");
            NewSetup(folder).WriteTrialState(DateTime.Today.AddDays(-daysAgo), runs);
            // The text is kept so that the check below can show the expired start wrote nothing
            // back.
            string written = File.ReadAllText(state);

            Assert.Equal(Expired, Show(NewSetup(folder), false, ConfigSetup.RunTypes.Expired));
            Assert.Equal(written, File.ReadAllText(state));
        }

        [Fact]
        public void DamagedTrialStateEndsTheStart()
        {
            string folder = Places.NewFolder();
            string state = Path.Combine(folder, "AppSettings.key");
            NewSetup(folder).WriteTrialState(DateTime.Today, 1);
            // Cutting the first four characters leaves stored text that no longer reads back, and
            // the start then reports the trial as expired.
            File.WriteAllText(state, File.ReadAllText(state).Substring(4));

            Assert.Equal(Expired, Show(NewSetup(folder), false, ConfigSetup.RunTypes.Expired));
        }

        [Fact]
        public void WrongSerialIsRefusedAndNoLicenceIsWritten()
        {
            string folder = Places.NewFolder();
            ConfigSetup setup = NewSetup(folder);
            using (Dialogs dialogs = new Dialogs(form =>
            {
                // Every window other than the licence dialog, such as the refusal message, is
                // answered OK.
                if (form.Text != "License")
                    return DialogResult.OK;
                Dialogs.All(form).OfType<TextBox>().Single().Text = "ABCD-1234-EFGH";
                Dialogs.Click(form, "Activate");
                return DialogResult.Cancel;
            }))
            {
                // Cancelling after the refused serial leaves the start in trial mode.
                Assert.Equal(ConfigSetup.RunTypes.Trial, Ui.Run(() => setup.ShowDialog(false)));
                Assert.Contains("The serial is not a valid license for this product.", dialogs.Seen);
            }
            Assert.False(File.Exists(Path.Combine(folder, "License.key")));
        }
    }
}
