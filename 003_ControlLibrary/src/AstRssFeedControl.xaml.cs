/*
 * Shows feed items from several AstRssFeedService channels, one channel at a time, with next and
 * previous buttons that skip channels that have no data. The constructor builds one service per
 * address, enables each from settings, and starts a BackgroundWorker that fetches every channel
 * into LoadedDataCache. On completion the cache is swapped into RssDataCache and a starting
 * channel is chosen, either at random or from the first channel. ResetFeeder re-reads the settings
 * and repeats the load on the same services. ChannelId, RssServices and RssDataCache share one
 * index, so list order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for RssFeedControl.xaml
    /// </summary>
    public partial class AstRssFeedControl : UserControl
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("AstRssFeedIconSource", typeof(ImageSource), typeof(AstRssFeedControl));

        public static AstRssFeedControl InstancedRssControl = null;

        /// <summary>
        /// Index of the channel on show, used for both RssServices and RssDataCache.
        /// </summary>
        private int ChannelId;
        

        public ImageSource FeederIconSource
        {
            get { return (ImageSource)this.GetValue(IconProperty); }
            set { this.SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Stays true only while none of the first three services is enabled; when true the first
        /// channel shown is chosen at random.
        /// </summary>
        private bool RandomizeTips = true;

        private List<AstRssFeedService> RssServices = new List<AstRssFeedService>();

        /// <summary>
        /// Holds one entry per service in RssServices order. A null entry means the service was
        /// disabled or its fetch failed, and navigation skips it.
        /// </summary>
        private List<List<AstFeedData>> RssDataCache = new List<List<AstFeedData>>();

        /// <summary>
        /// Written by the worker thread in GetLatestFeeds and read on the UI thread when the work
        /// completes.
        /// </summary>
        private List<List<AstFeedData>> LoadedDataCache = new List<List<AstFeedData>>();

        private List<string> RssAdresses = new List<string>();

        /// <summary>
        /// Prompt keys for Rss Adresses
        /// </summary>
        private void InitializeRSSAdresses() 
        {
            // Each prompt yields a feed address. GetLatest downloads the address when it starts
            // with "http" and otherwise reads local prompts.
            string keyNews = OleDbReader.ReadPrompt("IDS_RSS_NEWS_LINK", OleDbReader.PromptClass.BridetraControl);
            string keyRef = OleDbReader.ReadPrompt("IDS_RSS_REF_LINK", OleDbReader.PromptClass.BridetraControl);
            string keyFaq = OleDbReader.ReadPrompt("IDS_RSS_FAQ_LINK", OleDbReader.PromptClass.BridetraControl);

            RssAdresses.Add(keyNews);
            RssAdresses.Add(keyRef);
            RssAdresses.Add(keyFaq);
            // The fourth entry "1" does not start with "http", so its service builds one item from
            // the tips prompts keyed with the suffix "1".
            RssAdresses.Add("1");
        }

        private void OnNextFeed(object sender, RoutedEventArgs e)
        {
            // Moves forward with wrap-around until RefreshFeedPanel returns true, skipping
            // channels whose data is null. Example with four services: ChannelId 3 becomes 4 % 4 =
            // 0.
            do 
            {
                ChannelId++;
                ChannelId %= RssServices.Count;
            } while (!RefreshFeedPanel());
        }

        private void OnPrevFeed(object sender, RoutedEventArgs e)
        {
            do
            {
                // Steps backward, wrapping from index 0 to the last service, and repeats while the
                // channel has no data.
                ChannelId--;
                if (ChannelId < 0)
                {
                    ChannelId = RssServices.Count-1;
                }
            } while (!RefreshFeedPanel());
        }

        /// <summary>
        /// Rebuilds the panel for ChannelId and returns true when the navigation loops may stop. It
        /// returns false only when the channel's data is null.
        /// </summary>
        private bool RefreshFeedPanel()
        {
            STACKPANEL_INFO.Children.Clear();
            // If the cache is empty or shorter than ChannelId, nothing is shown but true is
            // returned, so the navigation loops end. A partial cache after a failed load is one
            // way this happens.
            if ((RssDataCache.Count == 0) || (RssDataCache.Count <= ChannelId))
            {
                return true;
            }
            // The navigation buttons become enabled only once a channel is within the cache.
            BN_NEXT_FEED.IsEnabled = BN_PREV_FEED.IsEnabled = true;

            if (RssDataCache[ChannelId] != null)
            {
                foreach (AstFeedData tFeedData in RssDataCache[ChannelId])
                {
                    TextBlock innerText = new TextBlock();
                    // Items without a link are shown as wrapped plain text that ends in an
                    // ellipsis when trimmed.
                    innerText.Text = tFeedData.Title + " ";
                    innerText.TextTrimming = TextTrimming.WordEllipsis;
                    innerText.TextWrapping = TextWrapping.Wrap;
                    
                    innerText.Margin = new Thickness(0.0, 2.0, 0.0, 0.0);
                    innerText.Foreground = this.FindResource("DarkBrush") as Brush;
                    if (tFeedData.Url != null)
                    {
                        // With a link, the plain text is cleared and the title is placed inside a
                        // hyperlink inline instead. System.Uri throws on a malformed address, and
                        // nothing here catches it.
                        innerText.Text = null;
                        ExternalHyperlink hyperLink = new ExternalHyperlink();
                        Run hyperRun = new Run(tFeedData.Title);
                        hyperLink.Inlines.Add(hyperRun);
                        hyperLink.NavigateUri = new System.Uri(tFeedData.Url);
                        innerText.Inlines.Add(hyperLink);
                    }

                    STACKPANEL_INFO.Children.Add(innerText);
                }
                // Channel is filled during the fetch, from the feed's own title or from the tip
                // category prompt.
                LBL_CHANNEL.Text = RssServices[ChannelId].Channel;
                return true;
            }
            return false;
        }
        
        public AstRssFeedControl()
        {
            try
            {
                InitializeComponent();                
                // The label shows a wait prompt until BackgroundWorkCompleted shows the first
                // channel.
                LBL_CHANNEL.Text = OleDbReader.ReadPrompt("IDS_PROGRESS_WAIT", OleDbReader.PromptClass.BridetraApplications);

                InitializeRSSAdresses();

                // The proxy credentials are static on AstRssFeedService, so every service uses the
                // same pair.
                AstRssFeedService.UserName = Utilities.ReadSettings(Properties.Settings.Default._Filer_ProxyName);
                AstRssFeedService.Password = Utilities.ReadSettings(Properties.Settings.Default._Filer_ProxyPass);

                for (int i = 0; i < RssAdresses.Count; i++)
                {
                    string stringFor = RssAdresses[i];
                    AstRssFeedService tService = new AstRssFeedService(stringFor);
                    // The position decides the enabling setting: 0 news, 1 reference, 2 FAQ. Later
                    // services start disabled. Convert.ToBoolean returns false for a null string
                    // and throws FormatException for text other than true or false; that exception
                    // is caught below, and the loader never starts.
                    switch(i)
                    {
                        case 0: { 
                            tService.IsEnabled = Convert.ToBoolean(Utilities.ReadSettings(Properties.Settings.Default._Filer_RSSNews));
                            if (tService.IsEnabled) 
                            {
                                // Any enabled configured feed turns off the random starting
                                // channel.
                                RandomizeTips = false;
                            }
                            break;
                        }
                        case 1:
                            {
                                tService.IsEnabled = Convert.ToBoolean(Utilities.ReadSettings(Properties.Settings.Default._Filer_RSSRef));
                                if (tService.IsEnabled)
                                {
                                    RandomizeTips = false;
                                }
                                break;
                            }
                        case 2:
                            {
                                tService.IsEnabled = Convert.ToBoolean(Utilities.ReadSettings(Properties.Settings.Default._Filer_RSSFaq));
                                if (tService.IsEnabled)
                                {
                                    RandomizeTips = false;
                                }
                                break;
                            }
                        default:
                            {
                                tService.IsEnabled = false;
                                break;
                            }
                    }
                    RssServices.Add(tService);
                }

                // GetLatestFeeds runs off the UI thread. The completion handler runs on the thread
                // that started the worker, which is why it may touch controls.
                BackgroundWorker backgndRSSLoader = new BackgroundWorker();
                backgndRSSLoader.DoWork += new DoWorkEventHandler(BackgroundDoWork);
                backgndRSSLoader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorkCompleted);   
                backgndRSSLoader.RunWorkerAsync();
                
            }
            catch (SystemException exKey)
            {
                Utilities.LogException(exKey);
            }   
        }

        public void ResetFeeder()
        {
            // The flag is reset first so it ends up false only if a feed is still enabled under
            // the current settings.
            RandomizeTips = true;

            AstRssFeedService.UserName = Utilities.ReadSettings(Properties.Settings.Default._Filer_ProxyName);
            AstRssFeedService.Password = Utilities.ReadSettings(Properties.Settings.Default._Filer_ProxyPass);

            for (int i = 0; i < RssServices.Count; i++)
            {
                // The existing services are reused. Addresses are not re-read, and any later
                // service that GetLatestFeeds enabled is switched back off here.
                AstRssFeedService tService = RssServices[i] as AstRssFeedService;
                switch (i)
                {
                    case 0:
                        {
                            tService.IsEnabled = Convert.ToBoolean(Utilities.ReadSettings(Properties.Settings.Default._Filer_RSSNews));
                            if (tService.IsEnabled)
                            {
                                RandomizeTips = false;
                            }
                            break;
                        }
                    case 1:
                        {
                            tService.IsEnabled = Convert.ToBoolean(Utilities.ReadSettings(Properties.Settings.Default._Filer_RSSRef));
                            if (tService.IsEnabled)
                            {
                                RandomizeTips = false;
                            }
                            break;
                        }
                    case 2:
                        {
                            tService.IsEnabled = Convert.ToBoolean(Utilities.ReadSettings(Properties.Settings.Default._Filer_RSSFaq));
                            if (tService.IsEnabled)
                            {
                                RandomizeTips = false;
                            }
                            break;
                        }
                    default:
                        {
                            tService.IsEnabled = false;
                            break;
                        }
                }
            }
            // The wait cursor set here is restored to an arrow in BackgroundWorkCompleted.
            Application.Current.MainWindow.Cursor = Cursors.Wait;   
            BackgroundWorker backgndRSSLoader = new BackgroundWorker();
            backgndRSSLoader.DoWork += new DoWorkEventHandler(BackgroundDoWork);
            backgndRSSLoader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorkCompleted);
            backgndRSSLoader.RunWorkerAsync();
        }

        void BackgroundDoWork(object sender, DoWorkEventArgs e)
        {
                GetLatestFeeds();
        }

        void BackgroundWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The freshly built cache replaces the old one in a single assignment on the UI
            // thread.
            RssDataCache = LoadedDataCache;
            if (RandomizeTips)
            {
                System.Random rRandom = new Random();
                // Next(128) gives 0 to 127, and the decrement gives -1 to 126. OnNextFeed then
                // adds one and takes the value modulo the service count. Example: 57 becomes 56,
                // then 57 % 4 = 1.
                ChannelId = rRandom.Next(128);
                ChannelId--;
            }
            else
            {
                // -1 makes OnNextFeed land on index 0 and move forward past channels that have no
                // data.
                ChannelId = -1;
            }
            OnNextFeed(null, null);                        
            Application.Current.MainWindow.Cursor = Cursors.Arrow;            
        }

        private void GetLatestFeeds()
        {
            // A new list is filled and published only at the end, so the UI thread never sees it
            // half-filled through LoadedDataCache.
            List<List<AstFeedData>> tDataCache = new List<List<AstFeedData>>();
            try
            {
                for (int i = 0; i < RssServices.Count; i++)
                {
                    AstRssFeedService tService = RssServices[i] as AstRssFeedService;
                    // From the fourth service on, the service is forced on when the first three
                    // all returned null, so tips appear only as a fallback. The index check runs
                    // after three entries already exist, so reading [0] to [2] is in range.
                    if (i > 2 && tDataCache[0] == null && tDataCache[1] == null && tDataCache[2] == null)
                    {
                        tService.IsEnabled = true;
                    }
                    tDataCache.Add(tService.GetLatest());
                }         
            }
            catch (Exception exKey)
            {
                Utilities.LogException(exKey);
            }
            // After an exception, the entries collected so far are still published, which can
            // leave the cache shorter than RssServices.
            LoadedDataCache = tDataCache;
        }
    }
}
