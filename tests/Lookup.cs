using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

// The site tests move the database away for a moment, so no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MFSchemeLookup.Tests
{
    /// <summary>
    /// What a browser does with the lookup page: it holds the last HTML and posts the form back.
    /// </summary>
    public class Lookup
    {
        public static readonly string AppData = FindAppData(AppDomain.CurrentDomain.BaseDirectory);
        private readonly HttpClient client = new HttpClient();
        private readonly string url;
        public string Html;

        public Lookup(string query = "")
        {
            url = (Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8090") + "/MF/frmMFSchemeLookup.aspx" + query;
            Html = client.GetStringAsync(url).Result;
        }

        /// <summary>Posts the form as it stands, with the given name and value pairs changed.</summary>
        public Lookup Post(params string[] nameValues)
        {
            var fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input [^>]*>"))
            {
                string type = Attr(m.Value, "type"), name = Attr(m.Value, "name");
                bool radio = type == "radio" || type == "checkbox";
                if (name != null && type != "submit" && type != "image" && !m.Value.Contains("disabled") && (!radio || m.Value.Contains("checked")))
                {
                    fields[name] = Attr(m.Value, "value") ?? "";
                }
            }
            foreach (Match m in Regex.Matches(Html, "<select name=\"(\\w+)\""))
            {
                fields[m.Groups[1].Value] = Selected(m.Groups[1].Value);
            }
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                fields[nameValues[i]] = nameValues[i + 1];
            }
            HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(fields)).Result;
            Html = response.Content.ReadAsStringAsync().Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return this;
        }

        public string[] Options(string select)
        {
            return Regex.Matches(SelectHtml(select), "value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        public string Selected(string select)
        {
            Match m = Regex.Match(SelectHtml(select), "selected=\"selected\" value=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : Options(select).FirstOrDefault();
        }

        /// <summary>The schemes of the grid's rows, by the text of their links.</summary>
        public string[] Schemes
        {
            get { return Regex.Matches(Html, "class=\"mwSymTxt\"[^>]*>([^<]*)<").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray(); }
        }

        /// <summary>The HTML of the grid row that holds the text.</summary>
        public string Row(string text)
        {
            return Regex.Split(Html, "<tr").Single(r => r.Contains(text));
        }

        private string SelectHtml(string select)
        {
            return Regex.Match(Html, "<select name=\"" + select + "\".*?</select>", RegexOptions.Singleline).Value;
        }

        private static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        private static string FindAppData(string dir)
        {
            string appData = Path.Combine(dir, "src", "App_Data");
            return Directory.Exists(appData) ? appData : FindAppData(Path.GetDirectoryName(dir.TrimEnd('/')));
        }
    }
}
