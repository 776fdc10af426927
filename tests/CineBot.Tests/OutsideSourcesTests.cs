/*
 * Tests two parts that rely on things outside the process. One is the critic-sentence mapper,
 * which reads its word lists from a folder named by an environment variable. The other is the
 * Selenium-based page parser, run in headless Chromium against a local HTML file. The first test
 * points the variable at the critics folder copied beside the test binaries before it touches the
 * mapper singleton. The second writes a temporary page, loads it through a minimal parser
 * subclass, and deletes the file in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using Common.PageParser;
using Common.SharedObject;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using Xunit;

namespace CineBot.Tests
{
    public class OutsideSourcesTests
    {
        [Fact]
        public void CriticSentenceRatingFromTheShippedFiles()
        {
            // Set before the first read of FilesOpinionMapper.Instance, so the mapper is built
            // while the variable points at the shipped critics folder.
            Environment.SetEnvironmentVariable("CINEBOT_CRITICS_DIR", Path.Combine(AppContext.BaseDirectory, "critics"));
            var mapper = FilesOpinionMapper.Instance;

            // The first sentence holds a strong phrase and the weaker "pas mal" together, and the
            // test requires Excellent for it.
            Assert.Equal(MovieOpinionEnum.Excellent, mapper.GetOpinion("Un vrai Chef-d'oeuvre, pas mal du tout"));
            Assert.Equal(MovieOpinionEnum.JustGood, mapper.GetOpinion("Pas mal, sans plus"));
            Assert.Equal(MovieOpinionEnum.Bad, mapper.GetOpinion("Franchement décevant"));
            // A sentence matching nothing, and holding an unbalanced parenthesis, must come back
            // as None without throwing.
            Assert.Equal(MovieOpinionEnum.None, mapper.GetOpinion("Vu hier (avec des amis"));
        }

        /// <summary>
        /// Exposes the protected page load and the parsed HtmlAgilityPack node of WebPageParser;
        /// Parse stays empty so only loading and waiting are exercised.
        /// </summary>
        private class TableParser : WebPageParser
        {
            private readonly string _xpath;
            public TableParser(string xpath) { _xpath = xpath; }
            public HtmlAgilityPack.HtmlNode Result => PageResult;

            public override void Parse()
            {
            }

            protected override void WaitAllThingsLoaded(IWebDriver driver)
            {
                // Hands the XPath given at construction to the base wait, so each instance waits
                // for its own element.
                WaitAllThingsLoaded(driver, _xpath);
            }

            public void Open(IWebDriver driver, string url)
            {
                LoadPage(driver, url);
            }
        }

        [Fact]
        public void ParserWaitsForALateElementAndClosesTableRows()
        {
            // A Guid in the file name keeps repeated or parallel runs from sharing one page.
            var page = Path.Combine(Path.GetTempPath(), "cinebot-page-" + Guid.NewGuid() + ".html");
            // The rows are left unclosed, and the div is added by script after 800 ms, so the test
            // checks both that the parser waited for the script and how rows are parsed.
            File.WriteAllText(page, "<html><head><meta charset='utf-8'></head><body><table id='seances'><tr><td>14:00<tr><td>18:30<tr><td>21:00</table>" +
                                    "<script>setTimeout(function () { var d = document.createElement('div'); d.id = 'late'; d.textContent = 'prêt'; document.body.appendChild(d); }, 800);</script>" +
                                    "</body></html>");
            // Expects chromedriver and chromium at fixed /usr/bin paths; the headless and
            // no-sandbox flags let the browser run without a display.
            var service = ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver");
            service.HideCommandPromptWindow = true;
            var options = new ChromeOptions { BinaryLocation = "/usr/bin/chromium" };
            options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--no-first-run");
            try
            {
                using (var driver = new ChromeDriver(service, options))
                {
                    var parser = new TableParser("//div[@id='late']");
                    // The local path is turned into a file URI for the driver.
                    parser.Open(driver, new Uri(page).AbsoluteUri);

                    Assert.Equal("prêt", parser.Result.SelectSingleNode("//div[@id='late']").InnerText);
                    var rows = parser.Result.SelectNodes("//table[@id='seances']//tr");
                    Assert.Equal(new[] { "14:00", "18:30", "21:00" }, rows.Select(a => a.InnerText.Trim()));
                    // Every row must share the first row's parent, meaning the unclosed tr tags
                    // were not nested inside each other.
                    Assert.All(rows, row => Assert.Same(rows[0].ParentNode, row.ParentNode));

                    // An element that never comes: after the 20 s wait the page is read as it is.
                    var waiting = new TableParser("//div[@id='jamais']");
                    waiting.Open(driver, new Uri(page).AbsoluteUri);
                    // Three rows show the page content is still parsed although the awaited
                    // element never appeared.
                    Assert.Equal(3, waiting.Result.SelectNodes("//table[@id='seances']//tr").Count);
                }
            }
            finally
            {
                // Runs even when driver start-up or an assertion fails, so no temporary page is
                // left behind.
                File.Delete(page);
            }
        }
    }
}
