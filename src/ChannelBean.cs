/*
 * Holds one channel record as thirty-one text values, built from an array of fields and written
 * back out as one semicolon-separated line. The array constructor reads positions 0 to 30 through
 * Csv.Unescape. ToString writes the same fields in the same order through Csv.Escape, so the two
 * share one column layout. Equality and hashing both go through ToString, so two records match
 * exactly when their written lines match.
 */
using System;
using System.Windows.Forms;

namespace ChannelImporter
{
    /// <summary>
    /// A mutable record with no validation: every setter stores its value exactly as given, and any
    /// property may hold null.
    /// </summary>
    public class ChannelBean
    {
        /// <summary>
        /// Every field is a plain string, even numeric-looking ones such as frequency or
        /// symbolrate. Nothing in this class parses or checks them, so callers convert them as
        /// needed.
        /// </summary>
        private string _name;
        private string _provider;

        private string _channelType;

        private string _frequency;
        private string _countryId;

        private string _isRadio;

        private string _isTv;
        private string _networkId;

        private string _transportId;
        private string _serviceId;
        private string _pmtPid;
        private string _freeToAir;

        private string _modulation;

        private string _polarisation;

        private string _symbolrate;

        private string _diseqc;

        private string _switchingFrequency;

        private string _bandwidth;

        private string _majorChannel;

        private string _minorChannel;

        private string _videoSource;

        private string _tuningSource;

        private string _band;

        private string _satIndex;

        private string _innerFecRate;

        private string _pilot;

        private string _rollOff;

        private string _url;

        private string _bitrate;

        private string _audioSource;

        private string _isVCRSignal;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string provider
        {
            get { return _provider; }
            set { _provider = value; }
        }

        public string channelType
        {
            get { return _channelType; }
            set { _channelType = value; }
        }

        public string frequency
        {
            get { return _frequency; }
            set { _frequency = value; }
        }

        public string countryId
        {
            get { return _countryId; }
            set { _countryId = value; }
        }

        public string isRadio
        {
            get { return _isRadio; }
            set { _isRadio = value; }
        }

        public string isTv
        {
            get { return _isTv; }
            set { _isTv = value; }
        }

        public string networkId
        {
            get { return _networkId; }
            set { _networkId = value; }
        }

        public string transportId
        {
            get { return _transportId; }
            set { _transportId = value; }
        }

        public string serviceId
        {
            get { return _serviceId; }
            set { _serviceId = value; }
        }

        public string pmtPid
        {
            get { return _pmtPid; }
            set { _pmtPid = value; }
        }

        public string freeToAir
        {
            get { return _freeToAir; }
            set { _freeToAir = value; }
        }

        public string modulation
        {
            get { return _modulation; }
            set { _modulation = value; }
        }

        public string polarisation
        {
            get { return _polarisation; }
            set { _polarisation = value; }
        }

        public string symbolrate
        {
            get { return _symbolrate; }
            set { _symbolrate = value; }
        }

        public string diseqc
        {
            get { return _diseqc; }
            set { _diseqc = value; }
        }

        public string switchingFrequency
        {
            get { return _switchingFrequency; }
            set { _switchingFrequency = value; }
        }

        public string bandwidth
        {
            get { return _bandwidth; }
            set { _bandwidth = value; }
        }

        public string majorChannel
        {
            get { return _majorChannel; }
            set { _majorChannel = value; }
        }

        public string minorChannel
        {
            get { return _minorChannel; }
            set { _minorChannel = value; }
        }

        public string videoSource
        {
            get { return _videoSource; }
            set { _videoSource = value; }
        }

        public string tuningSource
        {
            get { return _tuningSource; }
            set { _tuningSource = value; }
        }

        public string band
        {
            get { return _band; }
            set { _band = value; }
        }

        public string satIndex
        {
            get { return _satIndex; }
            set { _satIndex = value; }
        }

        public string innerFecRate
        {
            get { return _innerFecRate; }
            set { _innerFecRate = value; }
        }

        public string pilot
        {
            get { return _pilot; }
            set { _pilot = value; }
        }

        public string rollOff
        {
            get { return _rollOff; }
            set { _rollOff = value; }
        }

        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        public string bitrate
        {
            get { return _bitrate; }
            set { _bitrate = value; }
        }

        public string audioSource
        {
            get { return _audioSource; }
            set { _audioSource = value; }
        }

        public string isVCRSignal
        {
            get { return _isVCRSignal; }
            set { _isVCRSignal = value; }
        }

        /// <summary>
        /// Expects at least 31 elements, because index 30 is read. A shorter array throws
        /// IndexOutOfRangeException, and a null array throws NullReferenceException. Elements past
        /// index 30 are ignored.
        /// </summary>
        public ChannelBean(String[] str)
        {
            // The array index is the column number. Inserting a new column means shifting every
            // later index here and adding the field at the same place in ToString.
            this.name = Csv.Unescape(str[0]);
            this.provider = Csv.Unescape(str[1]);
            this.channelType = Csv.Unescape(str[2]);
            this.frequency = Csv.Unescape(str[3]);
            this.countryId = Csv.Unescape(str[4]);
            this.isRadio = Csv.Unescape(str[5]);
            this.isTv = Csv.Unescape(str[6]);
            this.networkId = Csv.Unescape(str[7]);
            this.transportId = Csv.Unescape(str[8]);
            this.serviceId = Csv.Unescape(str[9]);
            this.pmtPid = Csv.Unescape(str[10]);
            this.freeToAir = Csv.Unescape(str[11]);
            this.modulation = Csv.Unescape(str[12]);
            this.polarisation = Csv.Unescape(str[13]);
            this.symbolrate = Csv.Unescape(str[14]);
            this.diseqc = Csv.Unescape(str[15]);
            this.switchingFrequency = Csv.Unescape(str[16]);
            this.bandwidth = Csv.Unescape(str[17]);
            this.majorChannel = Csv.Unescape(str[18]);
            this.minorChannel = Csv.Unescape(str[19]);
            this.videoSource = Csv.Unescape(str[20]);
            this.tuningSource = Csv.Unescape(str[21]);
            this.band = Csv.Unescape(str[22]);
            this.satIndex = Csv.Unescape(str[23]);
            this.innerFecRate = Csv.Unescape(str[24]);
            this.pilot = Csv.Unescape(str[25]);
            this.rollOff = Csv.Unescape(str[26]);
            this.url = Csv.Unescape(str[27]);
            this.bitrate = Csv.Unescape(str[28]);
            this.audioSource = Csv.Unescape(str[29]);
            this.isVCRSignal = Csv.Unescape(str[30]);
        }

        /// <summary>
        /// Leaves every field null so callers can fill the properties one by one.
        /// </summary>
        public ChannelBean() { }

        public override string ToString()
        {
            // Joins the fields with ';' and adds no trailing separator, so 31 fields give 30
            // separators. Each value passes through Csv.Escape first. The field order must match
            // the array constructor exactly, or a written line would be read back into the wrong
            // columns.
            return Csv.Escape(this.name) + ";" + Csv.Escape(this.provider) + ";"
                    + Csv.Escape(this.channelType) + ";" + Csv.Escape(this.frequency) + ";"
                    + Csv.Escape(this.countryId) + ";" + Csv.Escape(this.isRadio) + ";"
                    + Csv.Escape(this.isTv) + ";" + Csv.Escape(this.networkId) + ";"
                    + Csv.Escape(this.transportId) + ";" + Csv.Escape(this.serviceId) + ";"
                    + Csv.Escape(this.pmtPid) + ";" + Csv.Escape(this.freeToAir) + ";"
                    + Csv.Escape(this.modulation) + ";" + Csv.Escape(this.polarisation) + ";"
                    + Csv.Escape(this.symbolrate) + ";" + Csv.Escape(this.diseqc) + ";"
                    + Csv.Escape(this.switchingFrequency) + ";" + Csv.Escape(this.bandwidth) + ";"
                    + Csv.Escape(this.majorChannel) + ";" + Csv.Escape(this.minorChannel) + ";"
                    + Csv.Escape(this.videoSource) + ";" + Csv.Escape(this.tuningSource) + ";"
                    + Csv.Escape(this.band) + ";" + Csv.Escape(this.satIndex) + ";"
                    + Csv.Escape(this.innerFecRate) + ";" + Csv.Escape(this.pilot) + ";"
                    + Csv.Escape(this.rollOff) + ";" + Csv.Escape(this.url) + ";"
                    + Csv.Escape(this.bitrate) + ";" + Csv.Escape(this.audioSource) + ";"
                    + Csv.Escape(this.isVCRSignal);
        }

        /// <summary>
        /// Compares the written forms rather than the fields one at a time. Any difference in any
        /// of the 31 values makes two records unequal, and the default string comparison also
        /// counts a difference in letter case.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Rejects anything that is not a ChannelBean before any ToString call. Another type
            // whose text happens to match therefore never compares equal.
            if(obj == null || !(obj is ChannelBean))
                return false;
            // Builds both strings on every call, so each comparison costs time in proportion to
            // the total length of all fields.
            return this.ToString().Equals(obj.ToString());
        }

        public override int GetHashCode()
        {
            // Hashes the same string that Equals compares, so equal records always get equal hash
            // codes and land together in a Dictionary or HashSet. Because the setters are public,
            // changing a property after a record is stored in such a collection changes its hash,
            // and the collection may then fail to find it.
            return this.ToString().GetHashCode();
        }
    }
}
