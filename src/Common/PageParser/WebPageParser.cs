/*
 * Base for page parsers that drive a Selenium browser. LoadPage navigates, waits through the
 * subclass's WaitAllThingsLoaded, then snapshots the page source into an HtmlAgilityPack tree in
 * PageResult for Parse to read.
 */
using HtmlAgilityPack;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using System;
using System.Text.RegularExpressions;
using Common.SharedObject;

namespace Common.PageParser
{
    public abstract class WebPageParser
    {
        protected HtmlNode PageResult;
        protected ContributionMoviesProvider Provider;
        public abstract void Parse();

        protected abstract void WaitAllThingsLoaded(IWebDriver driver);

        protected virtual void LoadPage(IWebDriver driver,string ulr)
        {
            driver.Url = ulr;
            WaitAllThingsLoaded(driver);
            SetPageResult(driver);
        }

        protected void SetPageResult(IWebDriver driver)
        {
            HtmlDocument hap = new HtmlDocument();
            // Appends a closing tr tag to each row whose content runs into the next tr, tbody end
            // or table end without one, so unclosed rows parse as separate nodes.
            string contentPage = Regex.Replace(driver.PageSource
                                            , "<tr[^>]*>(?:(?!</?tr>|</tbody>|</table>).)*?(?=<tr[^>]*>|</tbody>|</table>)"
                                            , "$&</tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            hap.LoadHtml(contentPage);

            if (!(hap.DocumentNode is null))
            {
                PageResult = hap.DocumentNode;
            }
        }

        protected void WaitAllThingsLoaded(IWebDriver driver, string xpath)
        {
            By lookFor = By.XPath(xpath);
            try
            {
                // A timeout is only written to the console, so the snapshot is still taken even if
                // the element never appeared within 20 seconds.
                new WebDriverWait(driver, TimeSpan.FromSeconds(20)).Until(ExpectedConditions.ElementExists(lookFor));
            }
            catch (OpenQA.Selenium.WebDriverTimeoutException ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
