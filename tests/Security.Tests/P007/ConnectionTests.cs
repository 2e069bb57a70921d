/*
 * Serves fixed bodies from a loopback HTTP server, so the web view models' post data, their
 * download command and the download assistant can run without a window. A shell script stands as
 * the desktop program whose exit code and output file are checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BelviLix.Plugins;
using BelviLix.Plugins.Application.Download;
using BelviLix.Plugins.Application.Models;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using Security.Tests.P005Models;
using Xunit;

namespace Security.Tests.P007
{
    /// <summary>
    /// The web windows are WPF and do not run here: their part, the Continue button's Download
    /// command and the download assistant, is run against a local server.
    /// </summary>
    public class ConnectionTests
    {
        /// <summary>Serves one body for every request and records the requested paths.</summary>
        internal sealed class LocalServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly List<string> Paths = new List<string>();
            public readonly string Url;

            public LocalServer(string body)
            {
                // Binding port 0 lets the system pick a free port; it is read and released so the
                // HTTP listener can take it.
                var socket = new TcpListener(IPAddress.Loopback, 0);
                socket.Start();
                int port = ((IPEndPoint)socket.LocalEndpoint).Port;
                socket.Stop();
                Url = "http://localhost:" + port + "/";
                listener.Prefixes.Add(Url);
                listener.Start();
                new Thread(() =>
                {
                    try
                    {
                        // Each request gets the same body. When Dispose closes the listener,
                        // GetContext throws, and the empty catch ends the thread.
                        while (true)
                        {
                            var context = listener.GetContext();
                            // Paths is written on the server thread and read on the test thread,
                            // hence the lock.
                            lock (Paths) Paths.Add(context.Request.Url.AbsolutePath);
                            byte[] bytes = Encoding.UTF8.GetBytes(body);
                            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                            context.Response.Close();
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() { listener.Close(); }
        }

        [P005Models.WpfFact]
        public void DownloadedAhuProjectIsReadBackAndItsFileFetchedForTheServer()
        {
            var sent = new AhuProject();
            sent.Ahus.Add(new PluginAhu { ID = "A1", Name = "Unit 7" });
            using (var server = new LocalServer(XmlSerializeUtils.SerializeObject(sent)))
            {
                var vm = new WebApplicationViewModel("App", true)
                {
                    SessionID = "S1", AirFlowSupply_ls = "120", PressureDropExhaust_Pa = "80", PostAction = "new",
                    DownloadUri = server.Url + "S1.xml"
                };
                string version = InstallationInfo.GetInstance().GetApplicationVersion().ToString();
                // Fields are posted as short keys in a fixed order, and CID carries the platform
                // name directly followed by the application version.
                Assert.Equal("SID=S1&ASUP=120&PEXH=80&ACT=new&CID=Revit" + version, Encoding.UTF8.GetString(vm.GetPostData()));
                // Execute fetches DownloadUri and puts the response body in DownloadingResults.
                vm.Download.Execute(null);
                var project = AhuProject.DeserializeAhusAndComponents(vm.DownloadingResults, AhuProject.GetKnownTypes());
                Assert.Equal("Unit 7", project.Ahus[0].Name);

                project.ID = Path.Combine(Path.GetTempPath(), "proj.xml");
                // The assistant asks the server for the file named by the project ID and writes
                // the answer to that path.
                new DownLoadingAssistant { DownloadUri = server.Url, DownloadPath = Path.GetTempPath(), Project = project }.RunDownload();
                // The second path, because the first request was the view model's download of
                // S1.xml.
                Assert.Equal("/proj.xml", server.Paths[1]);
                Assert.Contains("Unit 7", File.ReadAllText(project.ID));
            }
        }

        [Fact]
        public void DeviceWebViewModelPostsDuctAndSoundDataAndItsDownloadCommandFetchesTheResult()
        {
            using (var server = new LocalServer("<DeviceProject><ProductCode>SIL-100</ProductCode></DeviceProject>"))
            {
                var vm = new DeviceWebApplicationViewModel("App", false)
                {
                    ShapeID = "1", Diameter_mm = "250", AirFlow_ls = "120", Sound_dB = "50 x  60", SessionID = "S2",
                    DownloadUri = server.Url + "S2.xml"
                };
                string version = InstallationInfo.GetInstance().GetApplicationVersion().ToString();
                // The sound text is split on whitespace into LW63, LW125 and LW500; the double
                // space adds no empty value, and "x" is posted as it stands.
                Assert.Equal("CON=1&DMM=250&AF=120&LW63=50&LW125=x&LW500=60&SID=S2&CID=AutoCAD" + version, Encoding.UTF8.GetString(vm.GetPostData()));

                Assert.True(vm.Download.CanExecute(null));
                // No Execute call comes before this check.
                Assert.Contains("SIL-100", vm.DownloadingResults);
            }
        }

        [Fact]
        public void DesktopProgramRunsWithTheArgumentsAndItsExitCodeIsReturned()
        {
            string result = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            string program = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sh");
            // The script writes an empty project to the path in its first argument and exits with
            // 3.
            File.WriteAllText(program, "#!/bin/sh\necho \"<AhuProject />\" > \"$1\"\nexit 3\n");
            Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();

            // Run returns the program's exit code, and the quoted path reaches the script as one
            // argument.
            Assert.Equal(3, new Win32Application(program).Run("\"" + result + "\""));
            Assert.Equal("<AhuProject />", File.ReadAllText(result).Trim());
            // An empty program path returns -1 instead of throwing.
            Assert.Equal(-1, new Win32Application(string.Empty).Run(string.Empty));
        }
    }
}
