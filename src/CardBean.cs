using System;
using System.Collections.Generic;

namespace ChannelImporter
{
    /// <summary>
    /// One tuner card from mptvdb.card with the channels mapped to it.
    /// </summary>
    public class CardBean
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<ChannelBean> Channels { get; set; }
    }
}
