/*
 * Holds card data made of two card numbers, a list of Episode records and an error code, and gives
 * Episodes a deep Clone and an XML round trip. CardData.Clone rebuilds the episode list by cloning
 * each Episode, so a caller can change the copy's list or bin arrays without touching the
 * original. ToXml and FromXmlStream both run XmlSerializer on the Episode type, so its public
 * settable properties define the XML shape.
 */
using System;
using System.Collections.Generic;


using System.Json;



using Telerik.Windows;


using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Dramevan.CPRCardData
{
    public class CardData
    {
        public string        CardNo1 { get; set; }
        public string        CardNo2 { get; set; }
        public List<Episode> Episodes { get; set; }
        public ErrorCode     ErrorCode { get; set; }
        public CardData()
        {
        }

        public CardData Clone()
        {
            CardData cardData = new CardData();
            cardData.CardNo1 = CardNo1;
            cardData.CardNo2 = CardNo2;
            // A null Episodes list stays null in the copy rather than becoming an empty list.
            if (Episodes != null)
            {
                cardData.Episodes = new List<Episode>();
                foreach (Episode e in Episodes)
                {
                    cardData.Episodes.Add(e.Clone());
                }
            }
            return cardData;
        }

    }

    public class Episode
    {
        public int      AvgDepth { get; set; }
        public int      AvgRate { get; set; }
        public int      AdqDepth { get; set; }
        public int      AdqRate { get; set; }
        public int      FlowTime { get; set; }
        public string   TimeStamp { get; set; }
        public int      SeriesTot { get; set; }
        public int      Compressions { get; set; }
        public int      Duration { get; set; }
        public int[]    DepthBins { get; set; }
        public int[]    RateBins { get; set; }
        public int[]    PauseBins { get; set; }
        public Episode()
        {
        }

        /// <summary>
        /// Value fields and the string are copied directly; each bin array gets a new array of the
        /// same length, so the copy shares no array with the source.
        /// </summary>
        public Episode Clone()
        {

            Episode episode = new Episode();
            episode.AvgDepth = AvgDepth;
            episode.AvgRate = AvgRate;
            episode.AdqDepth = AdqDepth;
            episode.AdqRate = AdqRate;
            episode.FlowTime = FlowTime;
            episode.TimeStamp = TimeStamp;
            episode.SeriesTot = SeriesTot;
            episode.Compressions = Compressions;
            episode.Duration = Duration;
            if (DepthBins != null) 
            {
                episode.DepthBins = new int[DepthBins.Length];
                Array.Copy(DepthBins, episode.DepthBins, DepthBins.Length);
            }
            if (RateBins != null) 
            {
                episode.RateBins = new int[RateBins.Length];
                Array.Copy(RateBins, episode.RateBins, RateBins.Length);
            }
            if (PauseBins != null)
            {
                episode.PauseBins = new int[PauseBins.Length];
                Array.Copy(PauseBins, episode.PauseBins, PauseBins.Length);
            }
            return episode;

        }


        /// <summary>
        /// Writes an indented XML fragment with no declaration into a new MemoryStream. Disposing
        /// the XmlWriter flushes it but leaves the stream open, and the stream comes back
        /// positioned at the end of the written data.
        /// </summary>
        public System.IO.Stream ToXml()
        {

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            settings.NewLineHandling = System.Xml.NewLineHandling.Replace;
            XmlSerializer serializer = new XmlSerializer(typeof(Episode));
            System.IO.MemoryStream episodeStream = new System.IO.MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(episodeStream, settings))
            {
                serializer.Serialize(writer, this);
            }
            return episodeStream;
        }

        /// <summary>
        /// Reads from the stream's current position. Any exception during deserialization is
        /// swallowed and null is returned, so null means the input could not be read as an Episode.
        /// </summary>
        public static Episode FromXmlStream(System.IO.Stream stream)
        {
            Episode episode = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Episode));
                episode = serializer.Deserialize(stream) as Episode;
            }
            catch (Exception )
            {

            }
            return episode;
        }



    }


}
