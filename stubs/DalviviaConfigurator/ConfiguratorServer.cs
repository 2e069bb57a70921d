// Stand-in for the Dalvivia AHU configurator (its web application and its REST API), a server of
// the maker that can't be had here. It runs on this machine, keeps in memory the projects and units
// the plug-in sends, shows a unit on a plain page whose Calculate button marks it calculated, and
// serves a project back as the AHU project XML the plug-in downloads. It calculates nothing itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalviviaConfigurator
{
    public class ConfiguratorServer : IDisposable
    {
        private class Unit
        {
            public string AhuId;
            public string AhuType;
            public int State;
            public List<KeyValuePair<string, string>> Values = new List<KeyValuePair<string, string>>();
        }

        private class ConfiguratorProject
        {
            public string Id;
            public JToken Groups = new JArray();
            public List<Unit> Units = new List<Unit>();
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, ConfiguratorProject> projects = new Dictionary<string, ConfiguratorProject>();
        private int lastId;

        /// <param name="prefix">Address the server listens on, e.g. http://localhost:8071/</param>
        public ConfiguratorServer(string prefix)
        {
            WebApplicationUrl = prefix + "configurator/";
            ApiUrl = WebApplicationUrl + "Api/";
            listener.Prefixes.Add(prefix);
        }

        public string WebApplicationUrl { get; }
        public string ApiUrl { get; }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var path = context.Request.Url.AbsolutePath;
                string contentType = "application/json";
                string reply;
                lock (projects)
                {
                    if (path.StartsWith(new Uri(ApiUrl).AbsolutePath, StringComparison.OrdinalIgnoreCase))
                        reply = HandleApi(context.Request.HttpMethod, path.Substring(new Uri(ApiUrl).AbsolutePath.Length).Trim('/').Split('/'), body, ref contentType);
                    else
                        reply = HandlePage(context.Request, body, response, ref contentType);
                }
                if (reply == null)
                {
                    response.StatusCode = 404;
                    reply = string.Empty;
                }
                Write(response, reply, contentType);
            }
            catch (Exception ex)
            {
                response.StatusCode = 400;
                Write(response, ex.Message, "text/plain");
            }
        }

        private static void Write(HttpListenerResponse response, string reply, string contentType)
        {
            var bytes = Encoding.UTF8.GetBytes(reply);
            response.ContentType = contentType + "; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private string HandleApi(string method, string[] path, string body, ref string contentType)
        {
            ConfiguratorProject project;
            Unit unit;
            if (path[0] == "projects")
            {
                if (method == "POST" && path.Length == 1)
                {
                    project = new ConfiguratorProject { Id = NewId("P") };
                    project.Groups = JObject.Parse(body)["Groups"] ?? new JArray();
                    projects[project.Id] = project;
                    return RootProject(project).ToString();
                }
                if (path.Length < 2 || !projects.TryGetValue(path[1], out project))
                    return null;
                if (method == "DELETE")
                {
                    projects.Remove(project.Id);
                    return "{}";
                }
                if (path.Length == 3 && path[2] == "xml")
                {
                    contentType = "application/xml";
                    return ProjectXml(project).ToString();
                }
                return RootProject(project).ToString();
            }
            if (path[0] != "ahus")
                return null;
            if (method == "POST" && path.Length == 1)
            {
                var newAhu = JObject.Parse(body);
                if (!projects.TryGetValue((string)newAhu["ProjectId"] ?? string.Empty, out project))
                    return null;
                unit = new Unit { AhuId = NewId("A"), AhuType = (string)newAhu["AhuType"] };
                project.Units.Add(unit);
                return RootAhu(unit).ToString();
            }
            unit = path.Length > 1 ? projects.Values.SelectMany(p => p.Units).FirstOrDefault(u => u.AhuId == path[1]) : null;
            if (unit == null)
                return null;
            if (method == "PUT" && path.Length == 3 && path[2] == "properties")
            {
                // New input values make the unit uncalculated again.
                foreach (var property in JArray.Parse(body).SelectMany(g => g["Properties"]))
                    SetValue(unit, (string)property["Key"], (string)property["Value"]);
                unit.State = 0;
            }
            else if (method == "PUT")
            {
                var ahu = JObject.Parse(body)["Ahu"];
                unit.State = (int)ahu["State"];
                unit.Values.Clear();
                foreach (var property in ahu["Groups"].SelectMany(g => g["Properties"]))
                    SetValue(unit, (string)property["Key"], (string)property["Value"]);
            }
            return RootAhu(unit).ToString();
        }

        private string HandlePage(HttpListenerRequest request, string body, HttpListenerResponse response, ref string contentType)
        {
            var query = request.HttpMethod == "POST" ? HttpUtility.ParseQueryString(body) : request.QueryString;
            ConfiguratorProject project;
            if (!projects.TryGetValue(query["projectId"] ?? string.Empty, out project))
                return null;
            var unit = project.Units.FirstOrDefault(u => u.AhuId == query["ahuId"]);
            if (unit == null)
                return null;
            if (request.HttpMethod == "POST")
            {
                unit.State = 1;
                response.StatusCode = 303;
                response.RedirectLocation = WebApplicationUrl + "?projectId=" + project.Id + "&ahuId=" + unit.AhuId;
                return string.Empty;
            }
            contentType = "text/html";
            var rows = string.Concat(unit.Values.Select(v => "<tr><td>" + HttpUtility.HtmlEncode(v.Key) + "</td><td>" + HttpUtility.HtmlEncode(v.Value) + "</td></tr>"));
            return "<html><head><title>Dalvivia configurator</title></head><body><h1>Unit " + unit.AhuId + "</h1><table>" + rows + "</table>"
                + "<p>" + (unit.State == 0 ? "Not calculated" : "Calculated") + "</p>"
                + "<form method=\"post\" action=\"" + WebApplicationUrl + "calculate\"><input type=\"hidden\" name=\"projectId\" value=\"" + project.Id + "\"/>"
                + "<input type=\"hidden\" name=\"ahuId\" value=\"" + unit.AhuId + "\"/><input type=\"submit\" value=\"Calculate\"/></form></body></html>";
        }

        private string NewId(string prefix)
        {
            return prefix + Interlocked.Increment(ref lastId);
        }

        private static void SetValue(Unit unit, string key, string value)
        {
            unit.Values.RemoveAll(v => v.Key == key);
            unit.Values.Add(new KeyValuePair<string, string>(key, value));
        }

        private static string MeasurementUnit(string key)
        {
            return key.EndsWith("_ls") ? "l/s" : key.EndsWith("_Pa") ? "Pa" : string.Empty;
        }

        private static JObject RootAhu(Unit unit)
        {
            return new JObject { ["Ahu"] = Ahu(unit) };
        }

        private static JObject Ahu(Unit unit)
        {
            var properties = new JArray(unit.Values.Select(v => new JObject { ["Key"] = v.Key, ["MeasurementUnit"] = MeasurementUnit(v.Key), ["Value"] = v.Value }));
            return new JObject { ["AhuId"] = unit.AhuId, ["State"] = unit.State, ["Groups"] = new JArray(new JObject { ["Properties"] = properties }) };
        }

        private static JObject RootProject(ConfiguratorProject project)
        {
            return new JObject
            {
                ["ProjectId"] = project.Id,
                ["AhuId"] = project.Units.Select(u => u.AhuId).LastOrDefault(),
                ["Project"] = new JObject { ["Id"] = project.Id, ["Groups"] = project.Groups },
                ["Ahus"] = new JArray(project.Units.Select(Ahu))
            };
        }

        /// <summary>
        /// The project as the plug-in reads it: its units as the plug-in's Dalvivia unit type
        /// (BelviLixAhu), with the values they were sent as properties.
        /// </summary>
        private static XDocument ProjectXml(ConfiguratorProject project)
        {
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            return new XDocument(new XElement("AhuProject", new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                new XElement("ID", project.Id),
                new XElement("Ahus", project.Units.Select(u => new XElement("PluginAhu", new XAttribute(xsi + "type", "BelviLixAhu"),
                    new XElement("ID", u.AhuId),
                    new XElement("Name", u.AhuType + " " + u.AhuId),
                    u.Values.Select(v => new XElement("prop", new XAttribute("id", v.Key), new XAttribute("d", v.Key), new XAttribute("v", v.Value), new XAttribute("u", MeasurementUnit(v.Key)), new XAttribute("visibility", "true"))),
                    new XElement("ProductCode", u.AhuType),
                    new XElement("ParentID", project.Id),
                    new XElement("Vendor", "Dalvivia"))))));
        }
    }
}
