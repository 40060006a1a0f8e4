/*
 * Loads TV cards, the tuning details of their channels, and channel group memberships from a MySQL
 * database into Cards and Groups, then passes them to the form. Export methods write these lists
 * to text files, one ToString line per entry. The import methods read ';'-separated lines back. A
 * channel import compares the file with a card's loaded channels by set operations, writes
 * channel, tuningdetail and channelmap rows, and then reruns LoadData. A group import attaches
 * channels already mapped to a card to named groups without reloading. The remaining methods
 * switch connections or run fixed updates over every channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using MySql.Data.MySqlClient;

namespace ChannelImporter
{
    /// <summary>
    /// Keeps the state the form shows and runs every database step. Each method opens its own
    /// connection from myConnectionString. Any method taking a card index reads Cards by position,
    /// so the index must fit the list from the latest LoadData.
    /// </summary>
    public class ChannelController
    {
        /// <summary>
        /// Holds one entry per joined row of group, membership and tuning detail, not one per
        /// group. A group with five member channels gives at least five entries. Each LoadData
        /// replaces this list with a new instance.
        /// </summary>
        public List<ChannelGroupBean> Groups;
        /// <summary>
        /// The cardindex and index parameters below are positions in this list. The list is in the
        /// order the card query returns rows, so a reload that changes the card rows can shift
        /// those positions.
        /// </summary>
        public List<CardBean> Cards;
        /// <summary>
        /// Receives loaded cards, counts, questions and every error message. The constructor sets
        /// it before the first load, because LoadData's callers report through it.
        /// </summary>
        public ChannelImporterForm MyForm { get; set; }

        /// <summary>
        /// Read each time a connection is opened. Reconnect replaces it, and connections opened
        /// afterwards use the new value.
        /// </summary>
        public string myConnectionString = @"Userid=root;database=mptvdb;server=127.0.0.1;password=<password>";

        /// <summary>
        /// Loads at once and shows any failure as a message instead of throwing. After a failure,
        /// Cards and Groups may still be null or only partly filled, and LoadComplete has not been
        /// called.
        /// </summary>
        public ChannelController(ChannelImporterForm form)
        {
            MyForm = form;
            try
            { LoadData();
            MyForm.LoadComplete(Cards);
            }
            catch (Exception e)
            {
                MyForm.Message(e.Message);
            }
        }      

        /// <summary>
        /// Rebuilds Cards and then Groups, each as a new list, so references taken earlier keep the
        /// old contents. If Open throws, neither list changes. A failure during the card loop
        /// leaves a partial Cards and the previous Groups. The connection is closed in finally, and
        /// the caller handles exceptions.
        /// </summary>
        public void LoadData()
        {
            MySqlConnection connection = new MySqlConnection(myConnectionString);
            connection.Open();
            try
            {
                MySqlCommand command = connection.CreateCommand();

                command.CommandText = "Select idCard, name from mptvdb.card";

                MySqlDataReader dataReader = command.ExecuteReader();

                Cards = new List<CardBean>();
                while (dataReader.Read())
                {
                    // Both columns are read as strings. The Id kept here is passed to GetChannels
                    // and later bound as @idCard or joined into channelmap inserts.
                    String cardId = dataReader.GetString(0);
                    String cardName = dataReader.GetString(1);

                    // GetChannels opens a second connection per card because this connection's
                    // card reader is still open, and a MySqlConnection allows only one open reader
                    // at a time.
                    Cards.Add(new CardBean()
                    {
                        Id = cardId,
                        Name = cardName,
                        Channels = GetChannels(cardId)
                    });

                }
                // The reader must be closed before the same command and connection run the group
                // query.
                dataReader.Close();


                Groups = new List<ChannelGroupBean>();

                // Joins each group to its member channels and their tuning rows, and leaves out
                // the group named 'All Channels'. The ordering sorts by group sortOrder and then
                // by member SortOrder, and ExportChannelGroups2File writes in that same order.
                command.CommandText = "Select "
                            + "cg.groupName, "
                            + "td.name, "
                            + "td.provider, "
                            + "td.channelType, "
                            + "td.frequency, "
                            + "td.networkId, "
                            + "transportId, "
                            + "serviceId, "
                            + "pmtPid, "
                            + "cg.sortOrder, "
                            + "gm.SortOrder "

                            + " from mptvdb.channelgroup cg, "
                            + "mptvdb.groupmap gm, "
                            + "mptvdb.tuningdetail td "

                            + " where "
                            + "cg.idGroup = gm.idGroup "
                            + " and gm.idChannel = td.idChannel "
                            + " and groupName != 'All Channels' "

                            + " order by cg.sortOrder, gm.SortOrder";

                dataReader = command.ExecuteReader();

                while (dataReader.Read())
                {
                    // The ChannelGroupBean constructor reads the current row. The column order of
                    // the query above is what it receives.
                    Groups.Add(new ChannelGroupBean(dataReader));
                }
                dataReader.Close();
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Returns the DISTINCT tuning rows of every channel mapped to card id, joined through
        /// channelmap and channel. Each row becomes one ChannelBean, and identical rows collapse
        /// into one. An id with no mappings gives an empty list. The connection is closed in
        /// finally, even when a read throws.
        /// </summary>
        private List<ChannelBean> GetChannels(String id)
        {
            MySqlConnection connection = new MySqlConnection(myConnectionString);
            connection.Open();
            try
            {
                List<ChannelBean> chan = new List<ChannelBean>();

                MySqlCommand command = connection.CreateCommand();
                command.CommandText =
          "SELECT distinct  tun.name ,   "
        + "tun.provider ,   "
        + "tun.channelType ,   "
        + "tun.channelNumber ,      "
        + "tun.frequency ,   "
        + "tun.countryId ,   "
        + "tun.isRadio,   "
        + "tun.isTv ,   "
        + "tun.networkId ,    "
        + "tun.transportId ,   "
        + "tun.serviceId ,   "
        + "tun.pmtPid ,   "
        + "tun.freeToAir ,               "
        + "tun.modulation ,   "
        + "tun.polarisation ,   "
        + "tun.symbolrate ,   "
        + "tun.diseqc ,            "
        + "tun.switchingFrequency ,   "
        + "tun.bandwidth ,   "
        + "tun.majorChannel ,                    "
        + "tun.minorChannel ,   "
        + "tun.videoSource ,   "
        + "tun.tuningSource ,   "
        + "tun.band ,           "
        + "tun.satIndex ,   "
        + "tun.innerFecRate ,   "
        + "tun.pilot ,   "
        + "tun.rollOff ,   "
        + "tun.url ,      "
        + "tun.bitrate ,   "
        + "tun.audioSource ,   "
        + "tun.isVCRSignal                                "
        + "FROM mptvdb.channelmap card2cha,                                                     "
        + "mptvdb.channel cha,                                                                "
        + "mptvdb.tuningdetail tun                                                          "
        + "WHERE card2cha.idCard  =  @idCard AND card2cha.idChannel = cha.idChannel                                             "
        + "AND cha.idChannel      = tun.idChannel                                            ";
                // The card id is bound as a parameter instead of being joined into the SQL text.
                command.Parameters.AddWithValue("@idCard", id);

                MySqlDataReader dataReader = command.ExecuteReader();

                while (dataReader.Read())
                {
                    // Fields are copied by column position, so each index must follow the SELECT
                    // list above. Adding a column there shifts every later index by one.
                    ChannelBean actChannel = new ChannelBean();
                    actChannel.name = dataReader.GetString(0);
                    actChannel.provider = dataReader.GetString(1);
                    actChannel.channelType = dataReader.GetString(2);
                    actChannel.frequency = dataReader.GetString(4);
                    actChannel.countryId = dataReader.GetString(5);
                    actChannel.isRadio = dataReader.GetString(6);
                    actChannel.isTv = dataReader.GetString(7);
                    actChannel.networkId = dataReader.GetString(8);
                    actChannel.transportId = dataReader.GetString(9);
                    actChannel.serviceId = dataReader.GetString(10);
                    actChannel.pmtPid = dataReader.GetString(11);
                    actChannel.freeToAir = dataReader.GetString(12);
                    actChannel.modulation = dataReader.GetString(13);
                    actChannel.polarisation = dataReader.GetString(14);
                    actChannel.symbolrate = dataReader.GetString(15);
                    actChannel.diseqc = dataReader.GetString(16);
                    actChannel.switchingFrequency = dataReader.GetString(17);
                    actChannel.bandwidth = dataReader.GetString(18);
                    actChannel.majorChannel = dataReader.GetString(19);
                    actChannel.minorChannel = dataReader.GetString(20);
                    actChannel.videoSource = dataReader.GetString(21);
                    actChannel.tuningSource = dataReader.GetString(22);
                    actChannel.band = dataReader.GetString(23);
                    actChannel.satIndex = dataReader.GetString(24);
                    actChannel.innerFecRate = dataReader.GetString(25);
                    actChannel.pilot = dataReader.GetString(26);
                    actChannel.rollOff = dataReader.GetString(27);
                    actChannel.url = dataReader.GetString(28);
                    actChannel.bitrate = dataReader.GetString(29);
                    actChannel.audioSource = dataReader.GetString(30);
                    actChannel.isVCRSignal = dataReader.GetString(31);

                    chan.Add(actChannel);
                }
                return chan;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Reports the number of channels from the last load, not a fresh count. An index outside
        /// Cards throws ArgumentOutOfRangeException.
        /// </summary>
        internal void LoadChannelDataCount(int index)
        {           
            MyForm.displayAnzahlSender(Cards[index].Channels.Count);          
        }


        /// <summary>
        /// Writes one ChannelBean.ToString line for each channel of Cards[cardindex] as last
        /// loaded, and overwrites any existing file. ImportFile reads such lines back by splitting
        /// them on ';'.
        /// </summary>
        internal void Export2File(int cardindex, String FileName)
        {
            TextWriter tw = new StreamWriter(FileName);
            foreach (ChannelBean act in Cards[cardindex].Channels)
            {
                tw.WriteLine(act.ToString());
            }

            tw.Close();
        }

        /// <summary>
        /// Writes Groups in load order, one line per membership row, without the 'All Channels'
        /// group. ImportChannelGroupFile reads such lines back by splitting them on ';'.
        /// </summary>
        internal void ExportChannelGroups2File(string FileName)
        {
            TextWriter tw = new StreamWriter(FileName);
            foreach (ChannelGroupBean act in Groups)
            {
                tw.WriteLine(act.ToString());
            }
            tw.Flush();
            tw.Close();
        }

        /// <summary>
        /// Reads the file, splits it into new, identical and old channel sets against the chosen
        /// card, and asks the user what to write. It then inserts, and optionally deletes, card
        /// mappings and reloads. For example, with file {A,B,C} and card {B,D}, the dialog shows
        /// new 2, identical 1 and old 1.
        /// </summary>
        internal void ImportFile(int cardindex, string FileName)
        {
            FileStream aFile = null;
            try
            {
                aFile = new FileStream(FileName, FileMode.Open);
            }
            catch (FileNotFoundException fnfe)
            {
                // A missing file is shown on the form and then rethrown, so the caller also sees
                // it. Other open errors propagate without a message.
                MyForm.Message(fnfe.Message + "Cannot open file.");
                throw fnfe;
            }
            StreamReader reader = new StreamReader(aFile);
            String line;
            List<ChannelBean> fileChannel = new List<ChannelBean>();
            while ((line = reader.ReadLine()) != null)
            {
                // Every line, including an empty one, becomes one ChannelBean built from its ';'
                // pieces.
                string[] eintrag = line.Split(';');

                fileChannel.Add(new ChannelBean(eintrag));
            }
            reader.Close();

            // All three sets compare against Cards[cardindex].Channels from the last load, not a
            // fresh query. They use ChannelBean's Equals and GetHashCode.
            List<ChannelBean> neueChannels = GetNewChannels(fileChannel, Cards[cardindex].Channels);
            List<ChannelBean> alteChannels = GetOldChannels(fileChannel, Cards[cardindex].Channels);
            List<ChannelBean> gleicheChannels = GetIntersectChannels(fileChannel, Cards[cardindex].Channels);

            DialogResult confirm = MyForm.Question("Neue Channels           " + neueChannels.Count
                + "\nIdentische Channels " + gleicheChannels.Count
                + "\n Alte Channels       " + alteChannels.Count
                + "\n Sollen die Alten Channels gelöscht werden?"
                ,"Sollen die Alten Channels gelöscht werden?");
            // Cancel writes nothing. Yes inserts the new channels and deletes the old mappings.
            // Any other answer, such as No, only inserts.
            if (confirm != DialogResult.Cancel)
            {
                // Insert failures are caught per channel inside InsertChannels. An exception from
                // DeleteChannels is not caught in this method, so it leaves ImportFile before the
                // reload below.
                InsertChannels(neueChannels,Cards[cardindex]);
                if(confirm == DialogResult.Yes)
                    DeleteChannels(alteChannels,Cards[cardindex]);
            }
            
            // The reload runs even after Cancel, so the form is refreshed either way. Only the
            // success message depends on the answer.
            try
            {
                LoadData();
                MyForm.LoadComplete(Cards);

                if (confirm != DialogResult.Cancel)
                    MyForm.Message("Import erfolgreich durchgefuehrt");
            }
            catch (Exception e)
            {
                MyForm.Message(e.Message);
            }
            
          
        }

        /// <summary>
        /// Runs every deletion on one connection. There is no per-channel catch here, so the first
        /// failure stops the loop and propagates to the caller.
        /// </summary>
        private void DeleteChannels(List<ChannelBean> oldChannels, CardBean cardBean)
        {
            MySqlConnection connection = new MySqlConnection(myConnectionString);
            connection.Open();
            foreach (ChannelBean cha in oldChannels)
            {
                deleteChannel(cha, cardBean.Id, connection);
            }

            connection.Close();
        }

        /// <summary>
        /// Binds the 31 tuning values as parameters named after their columns. Both lookup queries
        /// and the tuningdetail insert use these exact names, so a renamed placeholder must be
        /// changed in all three. channelNumber is not among them.
        /// </summary>
        private static void AddTuningParameters(MySqlCommand command, ChannelBean cha)
        {
            command.Parameters.AddWithValue("@name", cha.name);
            command.Parameters.AddWithValue("@provider", cha.provider);
            command.Parameters.AddWithValue("@channelType", cha.channelType);
            command.Parameters.AddWithValue("@frequency", cha.frequency);
            command.Parameters.AddWithValue("@countryId", cha.countryId);
            command.Parameters.AddWithValue("@isRadio", cha.isRadio);
            command.Parameters.AddWithValue("@isTv", cha.isTv);
            command.Parameters.AddWithValue("@networkId", cha.networkId);
            command.Parameters.AddWithValue("@transportId", cha.transportId);
            command.Parameters.AddWithValue("@serviceId", cha.serviceId);
            command.Parameters.AddWithValue("@pmtPid", cha.pmtPid);
            command.Parameters.AddWithValue("@freeToAir", cha.freeToAir);
            command.Parameters.AddWithValue("@modulation", cha.modulation);
            command.Parameters.AddWithValue("@polarisation", cha.polarisation);
            command.Parameters.AddWithValue("@symbolrate", cha.symbolrate);
            command.Parameters.AddWithValue("@diseqc", cha.diseqc);
            command.Parameters.AddWithValue("@switchingFrequency", cha.switchingFrequency);
            command.Parameters.AddWithValue("@bandwidth", cha.bandwidth);
            command.Parameters.AddWithValue("@majorChannel", cha.majorChannel);
            command.Parameters.AddWithValue("@minorChannel", cha.minorChannel);
            command.Parameters.AddWithValue("@videoSource", cha.videoSource);
            command.Parameters.AddWithValue("@tuningSource", cha.tuningSource);
            command.Parameters.AddWithValue("@band", cha.band);
            command.Parameters.AddWithValue("@satIndex", cha.satIndex);
            command.Parameters.AddWithValue("@innerFecRate", cha.innerFecRate);
            command.Parameters.AddWithValue("@pilot", cha.pilot);
            command.Parameters.AddWithValue("@rollOff", cha.rollOff);
            command.Parameters.AddWithValue("@url", cha.url);
            command.Parameters.AddWithValue("@bitrate", cha.bitrate);
            command.Parameters.AddWithValue("@audioSource", cha.audioSource);
            command.Parameters.AddWithValue("@isVCRSignal", cha.isVCRSignal);
        }

        /// <summary>
        /// Finds a channel by all 31 tuning values, then removes that channel's mapping to cardId
        /// only.
        /// </summary>
        private void deleteChannel(ChannelBean cha, String cardId, MySqlConnection connection)
        {            
            MySqlCommand command = connection.CreateCommand();
            command.CommandText = "Select idChannel from mptvdb.tuningdetail tun "
            + " where  name = @name"
            + " and provider = @provider"
            + " and channelType = @channelType"
            + " and frequency = @frequency"
            + " and countryId = @countryId"
            + " and isRadio = @isRadio"
            + " and isTv = @isTv"
            + " and networkId = @networkId"
            + " and transportId = @transportId"
            + " and serviceId = @serviceId"
            + " and pmtPid = @pmtPid"
            + " and freeToAir = @freeToAir"
            + " and modulation = @modulation"
            + " and polarisation = @polarisation"
            + " and symbolrate = @symbolrate"
            + " and diseqc = @diseqc"
            + " and switchingFrequency = @switchingFrequency"
            + " and bandwidth = @bandwidth"
            + " and majorChannel = @majorChannel"
            + " and minorChannel = @minorChannel"
            + " and videoSource = @videoSource"
            + " and tuningSource = @tuningSource"
            + " and band = @band"
            + " and satIndex = @satIndex"
            + " and innerFecRate = @innerFecRate"
            + " and pilot = @pilot"
            + " and rollOff = @rollOff"
            + " and url = @url"
            + " and bitrate = @bitrate"
            + " and audioSource = @audioSource"
            + " and isVCRSignal = @isVCRSignal";
            // Binding by name lets the same parameter set fit this query, the insert lookup and
            // the tuningdetail insert.
            AddTuningParameters(command, cha);

            MySqlDataReader dataReader = command.ExecuteReader();
            String idChannel = null;
            // Only the first matching row's channel id is used. If no row matches, nothing is
            // deleted and no error is raised.
            if (dataReader.Read())
            {
                idChannel = dataReader.GetString(0);
            }
            dataReader.Close();

            if (idChannel != null)
            {
                command = connection.CreateCommand();
                // This removes only the channel's mapping to the chosen card. The channel and tuning
                // rows and its mappings to other cards stay in place.
                command.CommandText = "DELETE FROM mptvdb.channelmap where idChannel = @idChannel and idCard = @idCard";
                command.Parameters.AddWithValue("@idChannel", idChannel);
                command.Parameters.AddWithValue("@idCard", cardId);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Uses one shared connection. Each channel's failure is shown on the form and the loop
        /// goes on, so one bad line does not stop the remaining inserts.
        /// </summary>
        private void InsertChannels(List<ChannelBean> newChannels,CardBean cardBean)
        {
            MySqlConnection connection = new MySqlConnection(myConnectionString);
            connection.Open();
            foreach (ChannelBean cha in newChannels)
            {
                try
                {
                    importChannel(cha, cardBean.Id, connection);
                }
                catch (Exception e)
                {
                    MyForm.Message(e.Message);
                }
            }
            
            connection.Close();           
        }

        /// <summary>
        /// Maps a channel to cardId. An existing tuning row with the same 31 values is reused.
        /// Otherwise a new channel row and tuning row are created first. Either way, one channelmap
        /// row is added at the end.
        /// </summary>
        private void importChannel(ChannelBean cha, String cardId, MySqlConnection connection)
        {
            MySqlCommand command = connection.CreateCommand();
            command.CommandText = "Select idChannel from mptvdb.tuningdetail tun "
            + " where  name = @name"
            + " and provider = @provider"
            + " and channelType = @channelType"
            + " and frequency = @frequency"
            + " and countryId = @countryId"
            + " and isRadio = @isRadio"
            + " and isTv = @isTv"
            + " and networkId = @networkId"
            + " and transportId = @transportId"
            + " and serviceId = @serviceId"
            + " and pmtPid = @pmtPid"
            + " and freeToAir = @freeToAir"
            + " and modulation = @modulation"
            + " and polarisation = @polarisation"
            + " and symbolrate = @symbolrate"
            + " and diseqc = @diseqc"
            + " and switchingFrequency = @switchingFrequency"
            + " and bandwidth = @bandwidth"
            + " and majorChannel = @majorChannel"
            + " and minorChannel = @minorChannel"
            + " and videoSource = @videoSource"
            + " and tuningSource = @tuningSource"
            + " and band = @band"
            + " and satIndex = @satIndex"
            + " and innerFecRate = @innerFecRate"
            + " and pilot = @pilot"
            + " and rollOff = @rollOff"
            + " and url = @url"
            + " and bitrate = @bitrate"
            + " and audioSource = @audioSource"
            + " and isVCRSignal = @isVCRSignal";
            AddTuningParameters(command, cha);

            // Writes the SQL text, without parameter values, to the debug listeners. Calls to
            // Debug.WriteLine are compiled only in builds that define DEBUG.
            Debug.WriteLine(command.CommandText);

            MySqlDataReader dataReader = command.ExecuteReader();
            String channelId = null;
            if (dataReader.Read())
            {
                channelId = dataReader.GetString(0);
            }
            dataReader.Close();

            // No channel has these tuning values yet, so a channel row and a tuningdetail row are
            // created with ids one above the current maximum.
            if (channelId == null)
            {
                command = connection.CreateCommand();

                // The new id is the maximum plus one. For example, a maximum of 41 gives "42". An
                // empty table makes MAX return NULL, which IsDBNull catches, and the id falls back
                // to "1".
                command.CommandText = "Select max(idChannel) from mptvdb.channel";
                dataReader = command.ExecuteReader();
                if (dataReader.Read() && !dataReader.IsDBNull(0))
                {
                    channelId = "" + (dataReader.GetInt32(0) + 1);
                }
                else
                {
                    channelId = "1";
                }
                dataReader.Close();

                // Chosen the same way as the channel id. A maximum idTuning of 99 gives "100".
                String tuningId = "1";
                command = connection.CreateCommand();

                command.CommandText = "Select max(idTuning) from mptvdb.tuningdetail";
                dataReader = command.ExecuteReader();
                if (dataReader.Read() && !dataReader.IsDBNull(0))
                {
                    tuningId = "" + (dataReader.GetInt32(0) + 1);
                }
                else
                {
                    tuningId = "1";
                }
                dataReader.Close();


                command = connection.CreateCommand();
                // channelId is written as both idChannel and sortOrder. isRadio, isTv and
                // displayName come from the bean, with displayName taken from its name. The other
                // columns get fixed literals.
                command.CommandText = "Insert into mptvdb.channel "
                    + "(idChannel,"
                    + "isRadio,"
                    + "isTv,"
                    + "timesWatched,"
                    + "totalTimeWatched,"
                    + "grabEpg,"
                    + "lastGrabTime,"
                    + "sortOrder,"
                    + "visibleInGuide,"
                    + "externalId,"
                    + "displayName,"
                    + "epgHasGaps)"
                    + " values ("
                    + channelId + ","
                    + "@isRadio,"
                    + "@isTv,"
                    + "0,"
                    + "'2000-01-01 00:00:00',"
                    + "true,"
                    + "'2011-01-01 00:00:00',"
                    + channelId + ","
                    + "true,"
                    + "'',"
                    + "@displayName,"
                    + "false)";
                command.Parameters.AddWithValue("@isRadio", cha.isRadio);
                command.Parameters.AddWithValue("@isTv", cha.isTv);
                command.Parameters.AddWithValue("@displayName", cha.name);
                command.ExecuteNonQuery();

                command = connection.CreateCommand();
                // The channelNumber column is filled with channelId. AddTuningParameters supplies
                // the other 31 values under the same names as the lookup query.
                command.CommandText = "Insert into mptvdb.tuningdetail "
                   + "(idTuning, "
                   + "idChannel, "
                   + "name, "
                   + "provider, "
                   + "channelType, "
                   + "channelNumber, "
                   + "frequency, "
                   + "countryId, "
                   + "isRadio, "
                   + "isTv, "
                   + "networkId, "
                   + "transportId, "
                   + "serviceId, "
                   + "pmtPid, "
                   + "freeToAir, "
                   + "modulation, "
                   + "polarisation, "
                   + "symbolrate, "
                   + "diseqc, "
                   + "switchingFrequency, "
                   + "bandwidth, "
                   + "majorChannel, "
                   + "minorChannel, "
                   + "videoSource, "
                   + "tuningSource, "
                   + "band, "
                   + "satIndex, "
                   + "innerFecRate, "
                   + "pilot, "
                   + "rollOff, "
                   + "url, "
                   + "bitrate, "
                   + "audioSource, "
                   + "isVCRSignal)"
                   + " values ("
                   + tuningId + ","
                   + channelId + ","
                   + "@name,"
                   + "@provider,"
                   + "@channelType,"
                   + channelId
                   + ", @frequency"
                   + ", @countryId"
                   + ", @isRadio"
                   + ", @isTv"
                   + ", @networkId"
                   + ", @transportId"
                   + ", @serviceId"
                   + ", @pmtPid"
                   + ", @freeToAir"
                   + ", @modulation"
                   + ", @polarisation"
                   + ", @symbolrate"
                   + ", @diseqc"
                   + ", @switchingFrequency"
                   + ", @bandwidth"
                   + ", @majorChannel"
                   + ", @minorChannel"
                   + ", @videoSource"
                   + ", @tuningSource"
                   + ", @band"
                   + ", @satIndex"
                   + ", @innerFecRate"
                   + ", @pilot"
                   + ", @rollOff"
                   + ", @url"
                   + ", @bitrate"
                   + ", @audioSource"
                   + ", @isVCRSignal"
                   + ")";
                AddTuningParameters(command, cha);

                command.ExecuteNonQuery();

            }

            // This runs for found and new channels alike. If the match belongs to another card's
            // channel, that existing channel becomes shared with this card instead of being
            // duplicated.
            String mapId = "1";


            command = connection.CreateCommand();

            command.CommandText = "Select max(idChannelMap) from mptvdb.channelmap";
            dataReader = command.ExecuteReader();
            if (dataReader.Read() && !dataReader.IsDBNull(0))
            {
                mapId = "" + (dataReader.GetInt32(0) + 1);
            }
            else
            {
                mapId = "1";
            }
            dataReader.Close();

            command = connection.CreateCommand();
            // The three ids are numbers read from or computed against the database and joined into
            // the text. epgOnly is always written as false.
            command.CommandText = "Insert into mptvdb.channelmap (idChannelMap,idChannel,idCard,epgOnly) values (" + mapId + "," + channelId + "," + cardId + ",false) ";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns file channels missing from the card. For file {A,B,C} and card {B,D}, this gives
        /// {A,C}. Except also drops duplicates within the file.
        /// </summary>
        private List<ChannelBean> GetNewChannels(List<ChannelBean> channelsNew, List<ChannelBean> channelsOld)
        {
            return new List<ChannelBean>(channelsNew.Except(channelsOld));
        }

        /// <summary>
        /// Returns card channels missing from the file. For file {A,B,C} and card {B,D}, this gives
        /// {D}.
        /// </summary>
        private List<ChannelBean> GetOldChannels(List<ChannelBean> channelsNew, List<ChannelBean> channelsOld)
        {
            return new List<ChannelBean>(channelsOld.Except(channelsNew));
        }

        /// <summary>
        /// Returns channels present on both sides. For file {A,B,C} and card {B,D}, this gives {B}.
        /// </summary>
        private List<ChannelBean> GetIntersectChannels(List<ChannelBean> channelsNew, List<ChannelBean> channelsOld)
        {
            return new List<ChannelBean>(channelsNew.Intersect(channelsOld));
        }

        /// <summary>
        /// The new string is kept even if loading fails. If its connection cannot open, Cards and
        /// Groups stay from the previous database, and the form gets only the error message.
        /// </summary>
        internal void Reconnect(string connectionString)
        {
            myConnectionString = connectionString;
            try
            {
                
                LoadData();
                MyForm.LoadComplete(Cards);
            }
            catch (Exception e)
            {
                MyForm.Message(e.Message);
            }
            
        }

        /// <summary>
        /// Index 0 changes guide visibility and 1 copies tuning names into display names. Any other
        /// index only writes to the console and changes nothing.
        /// </summary>
        internal void ExecuteScript(int scriptIndex)
        {
            switch (scriptIndex)
            {
                case 0: 
                    deaktiviereChannels();
                    break;
                case 1:
                    renameChannels();
                    break;
                default:
                    Console.WriteLine("Standard Fall");
                    break;
            }
        }

        /// <summary>
        /// Sets each channel's displayName to the name of its joined tuning row. Channels without
        /// tuning rows keep their display name. When a channel has several tuning rows, this
        /// statement does not fix which name is applied.
        /// </summary>
        private void renameChannels()
        {
            MySqlConnection connection = new MySqlConnection(myConnectionString);
            connection.Open();
            MySqlCommand command = connection.CreateCommand();

            command.CommandText = "update mptvdb.channel ch join mptvdb.tuningdetail tn "
                + "on ch.idchannel = tn.idchannel set ch.displayName = tn.name ";

            command.ExecuteNonQuery();
            connection.Close();
        
        }

        /// <summary>
        /// Makes guide visibility follow group membership, using two updates on one connection.
        /// </summary>
        private void deaktiviereChannels()
        {
            MySqlConnection connection = new MySqlConnection(myConnectionString);
            connection.Open();
            MySqlCommand command = connection.CreateCommand();

            // Everything is hidden first and then re-shown. In the reverse order the second update
            // would hide every channel again.
            command.CommandText = "update mptvdb.channel ch Set visibleInGuide = false";

            command.ExecuteNonQuery();

            command = connection.CreateCommand();
            // A channel becomes visible if it is in any group whose idGroup is not 1. Membership
            // only in group 1 leaves it hidden.
            command.CommandText = "update mptvdb.channel ch join mptvdb.groupmap cm on ch.idchannel = cm.idchannel and idGroup != 1 Set visibleInGuide = true ";
            command.ExecuteNonQuery();

            connection.Close();
        
        }

        /// <summary>
        /// Adds the group memberships listed in the file for channels mapped to Cards[cardindex].
        /// Unlike ImportFile, it does not reload afterwards, so Groups keeps its earlier contents
        /// until the next LoadData.
        /// </summary>
        internal void ImportChannelGroupFile(string FileName, int cardindex)
        {
            FileStream aFile = null;
            try
            {
                aFile = new FileStream(FileName, FileMode.Open);
            }
            catch (FileNotFoundException fnfe)
            {
                MyForm.Message(fnfe.Message + "Cannot open file.");
                throw fnfe;
            }
            StreamReader reader = new StreamReader(aFile);
            String line;
            List<ChannelGroupBean> fileChannel = new List<ChannelGroupBean>();
            while ((line = reader.ReadLine()) != null)
            {
                string[] eintrag = line.Split(';');

                // Each line, empty ones included, becomes one ChannelGroupBean built from its ';'
                // pieces.
                fileChannel.Add(new ChannelGroupBean(eintrag));
            }
            reader.Close();

            // One connection serves every line. A failing line is reported and skipped, and the
            // remaining lines are still imported.
            MySqlConnection connection = new MySqlConnection(myConnectionString);
            connection.Open();

            foreach (ChannelGroupBean cha in fileChannel)
            {
                try
                {
                    importGroupChannel(cha, connection, Cards[cardindex]);
                }
                catch (Exception e)
                {
                    MyForm.Message(e.Message);
                }
            }

            connection.Close(); 
        }

        /// <summary>
        /// Performs three dependent statements on the caller's connection: find the channel, find
        /// or create the group, then add the membership.
        /// </summary>
        private void importGroupChannel(ChannelGroupBean cha, MySqlConnection connection, CardBean cardBean)
        {
            // The line's channel is looked up by its tuning values among the channels mapped to
            // the chosen card. If the card lacks it, the line is skipped.
            MySqlCommand command = connection.CreateCommand();
            command.CommandText = "Select tun.idChannel from mptvdb.channelmap card2cha, mptvdb.tuningdetail tun "
            + " where card2cha.idCard = @idCard and card2cha.idChannel = tun.idChannel"
            + " and tun.name = @name"
            + " and tun.provider = @provider"
            + " and tun.channelType = @channelType"
            + " and tun.frequency = @frequency"
            + " and tun.networkId = @networkId"
            + " and tun.transportId = @transportId"
            + " and tun.serviceId = @serviceId"
            + " and tun.pmtPid = @pmtPid";
            command.Parameters.AddWithValue("@idCard", cardBean.Id);
            command.Parameters.AddWithValue("@name", cha.name);
            command.Parameters.AddWithValue("@provider", cha.provider);
            command.Parameters.AddWithValue("@channelType", cha.channelType);
            command.Parameters.AddWithValue("@frequency", cha.frequency);
            command.Parameters.AddWithValue("@networkId", cha.networkId);
            command.Parameters.AddWithValue("@transportId", cha.transportId);
            command.Parameters.AddWithValue("@serviceId", cha.serviceId);
            command.Parameters.AddWithValue("@pmtPid", cha.pmtPid);
            // ExecuteScalar returns null when there are no rows. Only eight of the tuning values
            // are compared here, and if several channels match, the first row's id is used.
            object idChannel = command.ExecuteScalar();
            if (idChannel == null)
                return;

            // A group the database lacks is created with the line's group sortOrder.
            command = connection.CreateCommand();
            command.CommandText = "Select idGroup from mptvdb.channelgroup where groupName = @groupName";
            command.Parameters.AddWithValue("@groupName", cha.groupName);
            object idGroup = command.ExecuteScalar();
            if (idGroup == null)
            {
                // Reuses the command, so the @groupName parameter bound for the lookup is still
                // attached to this insert. The file's group sort order is applied only when the
                // group is new.
                command.CommandText = "Insert into mptvdb.channelgroup (groupName, sortOrder) values (@groupName, @sortOrder)";
                command.Parameters.AddWithValue("@sortOrder", cha.groupSortOrder);
                command.ExecuteNonQuery();
                // LastInsertedId gives the id MySQL generated for this insert. The membership
                // insert below then links to it.
                idGroup = command.LastInsertedId;
            }

            // The channel joins the group with the line's SortOrder, unless it is a member already.
            command = connection.CreateCommand();
            // The NOT EXISTS guard makes rerunning the same file add nothing twice. A channel that
            // is already a member keeps its previous SortOrder.
            command.CommandText = "Insert into mptvdb.groupmap (idGroup, idChannel, SortOrder) "
                + "select @idGroup, @idChannel, @sortOrder from dual where not exists "
                + "(select 1 from mptvdb.groupmap where idGroup = @idGroup and idChannel = @idChannel)";
            command.Parameters.AddWithValue("@idGroup", idGroup);
            command.Parameters.AddWithValue("@idChannel", idChannel);
            command.Parameters.AddWithValue("@sortOrder", cha.sortOrder);
            command.ExecuteNonQuery();
        }




    }
}
