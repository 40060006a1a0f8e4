using System;
using System.Data;
using System.Linq;

namespace ChannelImporter
{
    /// <summary>
    /// One member of a channel group: the group, the member's tuning values and both sort orders.
    /// Like ChannelBean, every value is kept as the string that was read.
    /// </summary>
    public class ChannelGroupBean
    {
        public string groupName { get; set; }
        public string name { get; set; }
        public string provider { get; set; }
        public string channelType { get; set; }
        public string frequency { get; set; }
        public string networkId { get; set; }
        public string transportId { get; set; }
        public string serviceId { get; set; }
        public string pmtPid { get; set; }
        public string groupSortOrder { get; set; }
        public string sortOrder { get; set; }

        /// <summary>
        /// Reads the 11 columns of the group query in LoadData.
        /// </summary>
        public ChannelGroupBean(IDataRecord reader)
        {
            String[] values = new String[11];
            for (int i = 0; i < values.Length; i++)
                values[i] = reader.GetString(i);
            Set(values);
        }

        /// <summary>
        /// Reads one split line in the order that ToString writes; like ChannelBean it needs at
        /// least 11 elements.
        /// </summary>
        public ChannelGroupBean(String[] str)
        {
            Set(str.Take(11).Select(Csv.Unescape).ToArray());
        }

        private void Set(String[] values)
        {
            this.groupName = values[0];
            this.name = values[1];
            this.provider = values[2];
            this.channelType = values[3];
            this.frequency = values[4];
            this.networkId = values[5];
            this.transportId = values[6];
            this.serviceId = values[7];
            this.pmtPid = values[8];
            this.groupSortOrder = values[9];
            this.sortOrder = values[10];
        }

        public override string ToString()
        {
            return Csv.Escape(this.groupName) + ";" + Csv.Escape(this.name) + ";"
                    + Csv.Escape(this.provider) + ";" + Csv.Escape(this.channelType) + ";"
                    + Csv.Escape(this.frequency) + ";" + Csv.Escape(this.networkId) + ";"
                    + Csv.Escape(this.transportId) + ";" + Csv.Escape(this.serviceId) + ";"
                    + Csv.Escape(this.pmtPid) + ";" + Csv.Escape(this.groupSortOrder) + ";"
                    + Csv.Escape(this.sortOrder);
        }
    }
}
