// Stand-in for the Dalvivia AHU configurator (its web application and its REST API), a server of
// the maker that can't be had here. It runs on this machine, keeps in memory the projects and units
// the plug-in sends, shows a unit on a plain page whose Calculate button marks it calculated, and
// serves a project back as the AHU project XML the plug-in downloads (and, from the page's Save link, as the
// project file the plug-in imports). It designs a unit plainly from the airflows and pressure drops it was
// sent: a casing, its duct connections and its geometry model (see Design); it calculates nothing else.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Qdraw;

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
            if (request.Url.AbsolutePath.EndsWith("/save"))
            {
                // The page's Save link: the project file, as a browser saves it.
                response.AddHeader("Content-Disposition", "attachment; filename=" + project.Id + ".xml");
                contentType = "application/xml";
                return ProjectXml(project).ToString();
            }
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
                + "<input type=\"hidden\" name=\"ahuId\" value=\"" + unit.AhuId + "\"/><input type=\"submit\" value=\"Calculate\"/></form>"
                + "<p><a href=\"" + WebApplicationUrl + "save?projectId=" + project.Id + "&amp;ahuId=" + unit.AhuId + "\">Save</a></p></body></html>";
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
        /// (BelviLixAhu, part type "Dalvivia AHU"), with the values they were sent as properties and
        /// the unit designed from them.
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
                    new XElement("Vendor", Vendor),
                    Design(u),
                    new XElement("MagiPartType", Vendor + " AHU"))))));
        }

        private const string Vendor = "Dalvivia";

        // Design air velocities (m/s): in the duct connections and across a section of the casing.
        private const double DuctVelocity = 4, FaceVelocity = 2.5;

        private static readonly int[] RoundDuctSizes = { 100, 125, 160, 200, 250, 315, 400, 500, 630, 800, 1000, 1250, 1600 };

        private static double Value(Unit unit, string key)
        {
            double value;
            return double.TryParse(unit.Values.FirstOrDefault(v => v.Key == key).Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>The smallest round duct (mm) that carries the airflow (l/s) at the duct velocity.</summary>
        private static int DuctSize(double airflow)
        {
            double diameter = Math.Sqrt(4 * airflow / 1000 / (Math.PI * DuctVelocity)) * 1000;
            return RoundDuctSizes.Where(size => size >= diameter).DefaultIfEmpty((int)Math.Ceiling(diameter / 100) * 100).First();
        }

        /// <summary>
        /// The unit designed from what it was sent, in the unit XML of the plug-in's model (mm, the
        /// unit's own coordinates: x along its length, y across, z up). The supply airflow enters
        /// as outdoor air (211) and leaves as supply air (221), the extract airflow enters as
        /// extract air (241) and leaves as exhaust air (231): one round duct connection for each,
        /// sized for its airflow, carrying it and the pressure drop sent for it. The casing has a
        /// section for each side, side by side, as high and wide as the largest airflow needs at
        /// the face velocity (and room around its duct), and three sections long (filter, heat
        /// recovery, fan); the airflows run through it in opposite directions, their connections
        /// in the middle of its end faces. Its geometry model is the casing and the connections'
        /// faces.
        /// </summary>
        private static IEnumerable<XElement> Design(Unit unit)
        {
            var sides = new[] { new[] { "AirFlowSupply_ls", "211", "PressureDropOutdoor_Pa", "221", "PressureDropSupply_Pa" },
                new[] { "AirFlowExtract_ls", "241", "PressureDropExtract_Pa", "231", "PressureDropExhaust_Pa" } }.Where(side => Value(unit, side[0]) > 0).ToList();
            double largest = sides.Select(side => Value(unit, side[0])).DefaultIfEmpty(0).Max();
            double section = sides.Count == 0 ? 0 : Math.Ceiling(Math.Max(Math.Sqrt(largest / 1000 / FaceVelocity) * 1000, DuctSize(largest) + 200) / 100) * 100;
            double[] size = { 3 * section, sides.Count * section, section };
            var model = new C3dGmodel();
            model.addSurfaceColor(1, 190, 190, 190);
            for (int axis = 0; axis < 3; axis++)
                for (int end = 0; end < 2; end++)
                    model.addPolyFace(new[] { 0, 1, 3, 2 }.Select(corner => Point(axis, end * size[axis], (corner & 1) * size[(axis + 1) % 3], (corner >> 1) * size[(axis + 2) % 3])).ToArray(), 1);
            var connections = new List<XElement>();
            for (int i = 0; i < sides.Count; i++)
            {
                double airflow = Value(unit, sides[i][0]), inletX = i == 0 ? 0 : size[0];
                foreach (var end in new[] { new { Code = sides[i][1], PressureDrop = sides[i][2], X = inletX }, new { Code = sides[i][3], PressureDrop = sides[i][4], X = size[0] - inletX } })
                {
                    double direction = end.X > 0 ? 1 : -1, y = (i + 0.5) * section, z = section / 2;
                    model.addCircularFace(new C3dPoint { x = end.X, y = y, z = z }, new C3dVector { dx = direction }, DuctSize(airflow) / 2.0, DuctSize(airflow) / 2.0, 1);
                    connections.Add(new XElement("Connection", new XElement("ID", end.Code),
                        Property("Qv_ls", airflow), Property("Dp_Pa", Value(unit, end.PressureDrop)),
                        new XElement("SystemTypeID", end.Code), new XElement("ConnectionType", "duct"),
                        Vector("PositionInMainPartCS", end.X, y, z), Vector("DirectionInMainPartCS", direction, 0, 0), Vector("NormalInMainPartCS", 0, 0, 1),
                        new XElement("Dimension1", DuctSize(airflow)), new XElement("Dimension2", 0)));
                }
            }
            var stream = new MemoryStream();
            model.getGmModel(ref stream);
            return connections.Concat(new[] {
                new XElement("GmModel", new XAttribute("nNodes", model.nmbOfNodes()), Convert.ToBase64String(stream.ToArray())),
                new XElement("Width", size[1]), new XElement("Height", size[2]), new XElement("Length", size[0]),
                new XElement("PressureRiseSupply", Value(unit, "PressureDropOutdoor_Pa") + Value(unit, "PressureDropSupply_Pa")),
                new XElement("PressureRiseExtract", Value(unit, "PressureDropExtract_Pa") + Value(unit, "PressureDropExhaust_Pa")) });
        }

        /// <summary>A point with the coordinate along the axis and those along the next two axes.</summary>
        private static C3dPoint Point(int axis, double along, double next, double nextButOne)
        {
            var p = new double[3];
            p[axis] = along;
            p[(axis + 1) % 3] = next;
            p[(axis + 2) % 3] = nextButOne;
            return new C3dPoint { x = p[0], y = p[1], z = p[2] };
        }

        private static XElement Property(string key, double value)
        {
            return new XElement("prop", new XAttribute("id", key), new XAttribute("d", key), new XAttribute("v", value), new XAttribute("u", MeasurementUnit(key)), new XAttribute("visibility", "true"));
        }

        private static XElement Vector(string name, double x, double y, double z)
        {
            return new XElement(name, new XElement("X", x), new XElement("Y", y), new XElement("Z", z));
        }
    }
}
