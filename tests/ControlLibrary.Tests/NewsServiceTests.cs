/*
 * Drives AstRssFeedService through each kind of outcome. A number reads a tip from the prompts,
 * and a URL is fetched over HTTP from a one-shot HttpListener on a free loopback port. A disabled
 * service or an unreachable URL gives null. The prompts are read first because the tip and its
 * channel name come from them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>The news strip's feed service: a local tip from the prompts, or an RSS feed read over HTTP.</summary>
    public class NewsServiceTests
    {
        public NewsServiceTests()
        {
            TestData.InitializePrompts();
        }

        [Fact]
        public void ALocalFeedGivesTheTipOfItsNumber()
        {
            var service = new AstRssFeedService("1") { IsEnabled = true };
            AstFeedData tip = Assert.Single(service.GetLatest());
            Assert.Equal("Tip of the day", service.Channel);
            Assert.StartsWith("Open a recent project", tip.Title);
            Assert.Null(tip.Url);
        }

        [Fact]
        public void ADisabledFeedGivesNothing()
        {
            // IsEnabled is left unset, so a tip number and a URL both give null rather than a
            // list.
            Assert.Null(new AstRssFeedService("1").GetLatest());
            Assert.Null(new AstRssFeedService("http://127.0.0.1:1/feed.xml").GetLatest());
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose an unused loopback port. The listener is stopped at
            // once so that the number can be reused or left with nobody listening.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public async Task AnRssFeedGivesItsChannelAndFiveNewestItemsWithTheirDates()
        {
            var items = new StringBuilder();
            // Six items, dated 1 to 6 December at 10:00, so there is one more item than the five
            // the service returns.
            for (int i = 1; i <= 6; i++)
                items.Append("<item><title>News " + i + "</title><description>Text " + i + "</description><link>http://example.org/" + i +
                    "</link><pubDate>" + new DateTime(2026, 12, i, 10, 0, 0).ToString("r") + "</pubDate></item>");
            string feed = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Manager news</title><description>d</description>" +
                "<link>http://example.org/</link>" + items + "</channel></rss>";
            string url = "http://127.0.0.1:" + FreePort() + "/feed/";
            using (var server = new HttpListener())
            {
                server.Prefixes.Add(url);
                server.Start();
                // Answers exactly one request and closes the response. It is a background thread
                // so it cannot keep the process alive if no request arrives.
                var serve = new Thread(() =>
                {
                    HttpListenerContext context = server.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(feed);
                    context.Response.ContentType = "application/rss+xml";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }) { IsBackground = true };
                serve.Start();

                var service = new AstRssFeedService(url) { IsEnabled = true };
                // The fetch runs on a task so a hung request fails the test after 10 s instead of
                // blocking the run.
                var fetch = Task.Run(() => service.GetLatest());
                // The feed must be read within 10 seconds.
                Assert.Same(fetch, await Task.WhenAny(fetch, Task.Delay(TimeSpan.FromSeconds(10))));
                var latest = await fetch;
                serve.Join(5000);

                Assert.Equal("Manager news", service.Channel);
                Assert.Equal(5, latest.Count);
                // DateTime.Parse turns the GMT text into local time, so the expected date follows
                // the machine's time zone rather than being fixed.
                string date = DateTime.Parse(new DateTime(2026, 12, 1, 10, 0, 0).ToString("r")).ToShortDateString();
                Assert.Equal("• [" + date + "]  News 1", latest[0].Title);
                Assert.Equal("Text 1", latest[0].Data);
                Assert.Equal("http://example.org/1", latest[0].Url);
            }
        }

        [Fact]
        public void AFeedThatCannotBeReadGivesNothingAndShowsWhy()
        {
            // Nothing listens on this port, so the request fails and Channel holds a non-empty
            // text instead of a feed title.
            var service = new AstRssFeedService("http://127.0.0.1:" + FreePort() + "/none/") { IsEnabled = true };
            Assert.Null(service.GetLatest());
            Assert.False(string.IsNullOrEmpty(service.Channel));
        }
    }
}
