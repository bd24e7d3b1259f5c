/*
 * Builds a channel of feed items, either by downloading an RSS document over HTTP or, for other
 * addresses, by building one item from the tips prompts. A disabled service returns null, and so
 * does a download that fails for any reason. The channel title in Channel is filled as a side
 * effect of each fetch. The proxy credentials are static and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Net;

namespace ControlLibrary
{
    /// <summary>
    /// Url left null marks an item as plain text rather than a link.
    /// </summary>
    public class AstFeedData
    {
        public string Title { get; set; }
        public string Data { get; set; }
        public string Url { get; set; }
    }

    public class AstRssFeedService
    {
        public bool IsEnabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public string Channel
        {
            get { return FeedCategory; }
            set { FeedCategory = value; }
        }

        public string FeedUrl
        {
            get { return FeedAdress; }
            set { FeedAdress = value; }
        }

        public static string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public static string Password
        {
            get { return password; }
            set { password = value; }
        }
        
        #region Private Variables

        private string FeedCategory;
        private string FeedAdress;
        private bool Enabled;
        private static string userName;
        private static string password;
        #endregion

        public AstRssFeedService(string strFeedUrl)
        {
            FeedAdress = strFeedUrl;        
        }

        #region Private Methods
        /// <summary>
        /// Returns up to five items from the feed, or null when the service is disabled or any step
        /// throws.
        /// </summary>
        private List<AstFeedData> DownloadFeedData()
        {
            if (!this.IsEnabled)
            {
                return null;
            }
             // Download and process feed from RSS url
            try
            {                                
                WebRequest wbReq = WebRequest.Create(FeedAdress);

                // Credentials and a 5000 ms (5 second) timeout are applied only when the system
                // default proxy has an address. Otherwise the request keeps its default proxy and
                // timeout.
                WebProxy proxy = WebProxy.GetDefaultProxy();
                if (proxy.Address != null)
                {                    
                    NetworkCredential credentials = new NetworkCredential(userName, password);

                    proxy.Credentials = credentials;
                    wbReq.Proxy = proxy;
                    wbReq.Timeout = 5000;
                }
                
                XDocument doc;
                using (HttpWebResponse wbRes = (HttpWebResponse)wbReq.GetResponse())
                using (var feedResponse = wbRes.GetResponseStream())
                using (var feedReader = System.Xml.XmlReader.Create(feedResponse))
                {
                    doc = XDocument.Load(feedReader);
                }
                var channel = 
                    from channelItem in doc.Descendants("channel")
                    select new AstFeedData
                    {
                        Title = channelItem.Element("title").Value,
                        Data = channelItem.Element("description").Value,
                        Url = channelItem.Element("link").Value                        
                    };

                // Takes the title of the first channel element. A feed without one throws here,
                // and the catch below handles it.
                Channel = channel.Take(1).ToList()[0].Title;

                // Keeps the first five items in document order. An item missing pubDate, title,
                // description or link makes Element return null, so Value throws and the whole
                // feed becomes null.
                var feedlist =
                    (from item in doc.Descendants("item")
                     select new AstFeedData
                     {
                         Title = FormatTitle(item.Element("pubDate").Value, item.Element("title").Value),
                         Data = item.Element("description").Value,
                         Url = item.Element("link").Value
                     }).Take(5).ToList();

                return feedlist;
            }
            catch (Exception exKey)
            {
                Utilities.LogException(exKey);                
                // On failure Channel holds the exception message instead of a feed title.
                Channel = exKey.Message;
                return null;
            }
        }
        private string FormatTitle(string date, string titleValue) 
        {
            // DateTime.Parse and ToShortDateString both use the current culture. The title becomes
            // "• [", the short date, "]  ", then the item title. An unparsable date throws into
            // DownloadFeedData's catch.
            string dataString = "• [" + DateTime.Parse(date).ToShortDateString() + "]  ";
            return dataString + titleValue;
        }

        /// <summary>
        /// Builds one item from prompts keyed by the address. For address "1" the keys are
        /// "IDS_TIP_CATEGORY_1" and "IDS_TIP_TITLE_1".
        /// </summary>
        private List<AstFeedData> ReadLocalFeedData()
        {
            if (!this.IsEnabled)
            {
                return null;
            }
            List<AstFeedData> tReturnList = new List<AstFeedData>();

            this.FeedCategory = OleDbReader.ReadPrompt("IDS_TIP_CATEGORY_" + this.FeedAdress, OleDbReader.PromptClass.BridetraTips);
            AstFeedData newFeed = new AstFeedData();
            newFeed.Title = OleDbReader.ReadPrompt("IDS_TIP_TITLE_" + this.FeedAdress, OleDbReader.PromptClass.BridetraTips);
            // No data and no link, so the control renders this tip as plain text.
            newFeed.Data = newFeed.Url = null;
            
            tReturnList.Add(newFeed);

            return tReturnList;
        }
        #endregion

        #region Public Methods
        public List<AstFeedData> GetLatest()
        {
            // Any address beginning with "http", including "https", is downloaded.
            if (this.FeedAdress.StartsWith("http"))
            {
                return DownloadFeedData();
            }
            else
            {
                return ReadLocalFeedData();
            }
        }
        #endregion
    }
}
