/*
 * End-to-end tests that drive the real window against a live mptvdb MySQL database. TestForm swaps
 * message boxes, the Yes/No/Cancel question and file dialogs for recorded values, so a click runs
 * straight through the controller. Each test reseeds the database from mptvdb.sql, opens the form,
 * lets its default connection fail, then connects with the test login and checks the window, the
 * files written and the database rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ChannelImporter;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChannelImporter.Tests
{
    /// <summary>
    /// The window as the program opens it, with message boxes and file dialogs answered by the test.
    /// </summary>
    public class TestForm : ChannelImporterForm
    {
        /// <summary>
        /// Every text passed to Message, oldest first; the failed start-up connection always leaves
        /// one entry.
        /// </summary>
        public List<string> Messages = new List<string>();
        public string AskedQuestion;
        /// <summary>
        /// Defaults to Yes, so an import asks its question and goes on unless a test picks another
        /// answer.
        /// </summary>
        public DialogResult Answer = DialogResult.Yes;
        /// <summary>
        /// Returned by every file dialog; null would act as a cancel.
        /// </summary>
        public string ChosenFile;

        public override void Message(string text) { Messages.Add(text); }

        public override DialogResult Question(string text, string caption)
        {
            AskedQuestion = text;
            return Answer;
        }

        protected override string ChooseFile(FileDialog dialog) { return ChosenFile; }
    }

    /// <summary>
    /// Tests share one database, which is why parallel runs are turned off for the whole assembly.
    /// </summary>
    public class ChannelImporterTests : IDisposable
    {
        // The login that stubs/start-mptvdb.sh makes.
        const string ConnectionString = "server=127.0.0.1;database=mptvdb;uid=channelimporter;password=channelimporter";

        readonly TestForm form = new TestForm();
        readonly string file = Path.GetTempFileName();

        public ChannelImporterTests()
        {
            // Reseeds the database before each test so that every test starts from the same rows.
            Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mptvdb.sql")));
            form.Show();
            // Show posts the Shown call instead of running it, so DoEvents is needed for OnShown
            // to create the controller.
            Application.DoEvents();
            form.ChosenFile = file;
        }

        public void Dispose()
        {
            form.Dispose();
            File.Delete(file);
        }

        /// <summary>
        /// Returns the first column of every row joined by commas, such as "1,2,3", and an empty
        /// string for statements that return no rows.
        /// </summary>
        static string Execute(string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                List<string> values = new List<string>();
                using (MySqlDataReader reader = new MySqlCommand(sql, connection).ExecuteReader())
                {
                    while (reader.Read())
                        values.Add(reader.GetString(0));
                }
                return string.Join(",", values);
            }
        }

        void Connect()
        {
            form.connectionTextBox.Text = ConnectionString;
            form.connectButton.PerformClick();
        }

        [Fact]
        public void Start_ShowsTheBuiltInConnectionsError_AndTheWindowStaysUsable()
        {
            // The built-in connection string is rejected, and the error goes through Message
            // rather than throwing.
            Assert.Contains("Access denied", Assert.Single(form.Messages));
            Assert.StartsWith("Userid=root;database=mptvdb", form.connectionTextBox.Text);
            Assert.Empty(form.cardComboBox.Items);
            // No cards means no selected index, so all three card buttons stay off while connect
            // stays usable.
            Assert.False(form.exportButton.Enabled);
            Assert.False(form.importButton.Enabled);
            Assert.False(form.importGroupsButton.Enabled);
            Assert.True(form.connectButton.Enabled);
        }

        [Fact]
        public void Connect_FillsTheCardList_AndAWrongPasswordShowsItsError()
        {
            Connect();
            Assert.Equal(new object[] { "DVB-S Karte", "DVB-T Karte" }, form.cardComboBox.Items.Cast<object>());
            Assert.Equal(0, form.cardComboBox.SelectedIndex);
            Assert.True(form.exportButton.Enabled);

            form.connectionTextBox.Text = ConnectionString.Replace("password=channelimporter", "password=wrong");
            form.connectButton.PerformClick();
            // A failed reconnect also reports its error through Message, which becomes the newest
            // entry.
            Assert.Contains("Access denied", form.Messages.Last());
        }

        [Fact]
        public void ChooseCard_ShowsItsChannelCount()
        {
            Connect();
            // The first card is selected right after connecting and has three channels; the second
            // has none.
            Assert.Equal("Anzahl Sender: 3", form.channelCountLabel.Text);
            form.cardComboBox.SelectedIndex = 1;
            Assert.Equal("Anzahl Sender: 0", form.channelCountLabel.Text);
        }

        [Fact]
        public void ExportChannels_WritesOneLinePerChannelWith31Fields()
        {
            Connect();
            form.exportButton.PerformClick();
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(new[] { "Bayern 3", "Das Erste HD", "ZDF HD" }, lines.Select(l => l.Split(';')[0]).OrderBy(n => n));
            Assert.All(lines, l => Assert.Equal(31, l.Split(';').Length));
            // The fields follow a fixed order, and the line starts with the channel name.
            Assert.StartsWith("ZDF HD;ZDF;3;11362000;0;0;1;1;1011;11110;6100;1;", lines.Single(l => l.StartsWith("ZDF")));
        }

        [Theory]
        [InlineData(DialogResult.Yes, "1,2,4")]
        [InlineData(DialogResult.No, "1,2,3,4")]
        [InlineData(DialogResult.Cancel, "1,2,3")]
        public void ImportChannels_InsertsTheNewOnes_AndUnmapsTheOldOnesOnlyOnYes(DialogResult answer, string mapped)
        {
            // Channel 3 is also mapped to card 2, so unmapping it from card 1 must leave that
            // mapping in place.
            Execute("insert into mptvdb.channelmap (idChannel, idCard) values (3, 2)");
            Connect();
            form.exportButton.PerformClick();
            // Leaves out Bayern 3 so that it counts as an old channel, and copies another line
            // under a new name and a changed field 9 so that it counts as new.
            List<string> lines = File.ReadAllLines(file).Where(l => !l.StartsWith("Bayern 3")).ToList();
            string[] fields = lines[0].Split(';');
            // The name holds a ';', so it is escaped to keep the field count at 31.
            fields[0] = Csv.Escape("3sat; HD");
            fields[9] = "28011";
            lines.Add(string.Join(";", fields));
            File.WriteAllLines(file, lines);

            form.Answer = answer;
            form.importButton.PerformClick();

            // Two lines match, one is new and one is missing, which gives the counts 1, 2 and 1 in
            // the question.
            Assert.Equal("Neue Channels           1\nIdentische Channels 2\n Alte Channels       1\n Sollen die Alten Channels gelöscht werden?", form.AskedQuestion);
            // Yes gives 1,2,4 because channel 3 is unmapped; No keeps it (1,2,3,4); Cancel stops
            // before the insert (1,2,3).
            Assert.Equal(mapped, Execute("select idChannel from mptvdb.channelmap where idCard = 1 order by idChannel"));
            Assert.Equal("3", Execute("select idChannel from mptvdb.channelmap where idCard = 2"));
            Assert.Equal("Anzahl Sender: " + mapped.Split(',').Length, form.channelCountLabel.Text);
            if (answer != DialogResult.Cancel)
            {
                Assert.Equal("Import erfolgreich durchgefuehrt", form.Messages.Last());
                Assert.Equal("3sat; HD", Execute("select displayName from mptvdb.channel where idChannel = 4"));
                // The new channel and its tuning detail both get id 4, with the unescaped name and
                // channel number 4.
                Assert.Equal("4,3sat; HD,4", Execute("select concat_ws(',', idChannel, name, channelNumber) from mptvdb.tuningdetail where idTuning = 4"));
            }
            else
            {
                Assert.Equal("3", Execute("select count(*) from mptvdb.channel"));
                Assert.DoesNotContain("Import erfolgreich durchgefuehrt", form.Messages);
            }
        }

        [Fact]
        public void ImportChannels_OfAnotherCard_MapsTheExistingChannelsWithoutCopies()
        {
            Connect();
            form.exportButton.PerformClick();
            form.cardComboBox.SelectedIndex = 1;
            // The second card has no channels, so every exported line is new to it.
            form.importButton.PerformClick();

            Assert.Equal("1,2,3", Execute("select idChannel from mptvdb.channelmap where idCard = 2 order by idChannel"));
            // The tuning detail count stays at 3, so the existing channels were mapped again
            // rather than copied.
            Assert.Equal("3", Execute("select count(*) from mptvdb.tuningdetail"));
        }

        [Fact]
        public void ExportGroups_WritesEveryMemberButAllChannels_InGroupThenMemberOrder()
        {
            Connect();
            form.exportGroupsButton.PerformClick();
            // Each line is group, member tuning values, group order and member order, sorted by
            // group order and then member order.
            Assert.Equal(new[] {
                "Nachrichten;ZDF HD;ZDF;3;11362000;1;1011;11110;6100;1;0",
                "Nachrichten;Das Erste HD;ARD;3;11494000;1;1019;10301;5100;1;1",
                "Favoriten;Das Erste HD;ARD;3;11494000;1;1019;10301;5100;2;0" }, File.ReadAllLines(file));
        }

        [Fact]
        public void ImportGroups_IntoACard_RestoresExportedGroupsOnce_AndSkipsChannelsTheCardLacks()
        {
            Connect();
            form.exportGroupsButton.PerformClick();
            string[] exported = File.ReadAllLines(file);
            // Keeps only group 1, so the import has to rebuild the other groups.
            Execute("delete from mptvdb.groupmap where idGroup != 1; delete from mptvdb.channelgroup where idGroup != 1");

            form.cardComboBox.SelectedIndex = 1;
            form.importGroupsButton.PerformClick();
            // The second card has none of the members' channels, so no group is created.
            Assert.Equal("1", Execute("select count(*) from mptvdb.channelgroup"));

            form.cardComboBox.SelectedIndex = 0;
            form.importGroupsButton.PerformClick();
            // Importing twice checks that groups and members already present are not added again.
            form.importGroupsButton.PerformClick();
            // The maps kept in group 1 plus the three restored members add up to 6, so the second
            // import added none.
            Assert.Equal("6", Execute("select count(*) from mptvdb.groupmap"));
            // Reconnecting reloads the data before the second export.
            form.connectButton.PerformClick();
            form.exportGroupsButton.PerformClick();
            Assert.Equal(exported, File.ReadAllLines(file));
            // Only the start-up error remains, so neither import nor the reconnect showed a
            // message.
            Assert.Single(form.Messages);
        }

        [Fact]
        public void Scripts_HideUngroupedChannelsFromTheGuide_ThenSetDisplayNamesFromTuningNames()
        {
            Connect();
            form.scriptComboBox.SelectedIndex = 0;
            form.runScriptButton.PerformClick();
            // Only channel 3, which belongs to none of the exported groups, is hidden; display
            // names are not touched yet.
            Assert.Equal("1,1,0", Execute("select visibleInGuide from mptvdb.channel order by idChannel"));
            Assert.Equal("Erstes,Zweites,Radio", Execute("select displayName from mptvdb.channel order by idChannel"));

            form.scriptComboBox.SelectedIndex = 1;
            form.runScriptButton.PerformClick();
            // The second script copies each channel's tuning name into its display name.
            Assert.Equal("Das Erste HD,ZDF HD,Bayern 3", Execute("select displayName from mptvdb.channel order by idChannel"));
        }

        [Fact]
        public void Csv_RoundTripsSeparatorsEscapesAndLineBreaksThroughAChannelLine()
        {
            // The values hold ';', '\', the text "\s", CR and LF, and every one of them has to
            // survive Escape and then Unescape.
            ChannelBean channel = new ChannelBean { name = "a;b\\s\\", provider = "x\r\ny\\n", url = ";" };
            string line = channel.ToString();
            Assert.DoesNotContain("\n", line);
            // A plain Split on ';' is enough because escaped fields hold no ';'.
            ChannelBean read = new ChannelBean(line.Split(';'));
            Assert.Equal(channel, read);
            Assert.Equal("a;b\\s\\", read.name);
            Assert.Equal("x\r\ny\\n", read.provider);
            Assert.Equal(";", read.url);
            // Fields that were never set read back as empty strings, since Escape writes null as
            // "".
            Assert.Equal("", read.frequency);
        }
    }
}
