/*
 * Runs CalraNor for the tests and drives it over HTTP. Server copies the site's sources into a
 * temporary folder, starts run.sh on a free loopback port and polls until the site answers;
 * Dispose stops the process and deletes the copy. ServerCollection makes xUnit build one Server
 * and share it among all test classes in the "server" collection, so they all use one database.
 * Browser wraps an HttpClient with its own cookie jar and adds the form helpers and the sign-up,
 * application and admin sign-in steps the tests repeat.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace CalraNor.Tests;

// Starts CalraNor the README's way (run.sh) on a free loopback port, serving a copy of src/CalraNor with a
// database of its own, and stops what it started at the end.
public sealed class Server : IDisposable
{
    private readonly Process process;
    public string App { get; }
    public Uri Address { get; }

    public Server()
    {
        // Climbs five levels from the test output folder, as in
        // tests/CalraNor.Tests/bin/<configuration>/<framework>, to reach the repository root.
        var root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
        var src = Path.Combine(root, "src", "CalraNor");
        App = Directory.CreateTempSubdirectory("calranor").FullName;
        foreach (var file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
        {
            var rel = Path.GetRelativePath(src, file);
            // Build output, the database folder and uploaded files are left out, so each run
            // starts with no data and no uploads.
            if (new[] { "obj/", "App_Data/", "files/" }.Any(rel.StartsWith)) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(App, rel))!);
            File.Copy(file, Path.Combine(App, rel));
        }
        // Port 0 makes the system choose a free port; the listener is stopped so the site can bind
        // that port itself.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Address = new Uri($"http://127.0.0.1:{port}/");
        var start = new ProcessStartInfo("bash", Path.Combine(root, "run.sh"));
        start.Environment["PORT"] = port.ToString();
        start.Environment["CALRANOR_APP"] = App;
        process = Process.Start(start)!;
        // Polls every 500 ms for up to two minutes, and gives up early if run.sh has exited.
        var until = DateTime.Now.AddMinutes(2);
        while (!Answers())
        {
            if (DateTime.Now > until || process.HasExited)
            {
                // A constructor that throws yields no object, so nothing else would call Dispose;
                // it runs here to stop the process and remove the copy.
                Dispose();
                throw new InvalidOperationException("CalraNor did not start");
            }
            Thread.Sleep(500);
        }
    }

    private bool Answers()
    {
        try
        {
            // A refused connection comes out of Result as an AggregateException; a non-success
            // status also counts as not yet answering.
            return new HttpClient().GetAsync(Address).Result.IsSuccessStatusCode;
        }
        catch (AggregateException)
        {
            return false;
        }
    }

    public void Dispose()
    {
        // kill sends SIGTERM so that run.sh can stop what it started; if the process outlives 20
        // seconds, Kill(true) ends its whole tree.
        Process.Start("kill", process.Id.ToString()).WaitForExit();
        if (!process.WaitForExit(20000)) process.Kill(true);
        Directory.Delete(App, true);
    }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<Server>
{
}

// One visitor of CalraNor, with a session of its own.
public sealed class Browser(Server server)
{
    /// <summary>
    /// The cookie container keeps this visitor's session cookie across requests; relative paths
    /// such as "Home/About" resolve against the root address.
    /// </summary>
    private readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = server.Address };

    /// <summary>
    /// GetStringAsync throws on a non-success status, so error pages fail the test.
    /// </summary>
    public string Get(string path) => http.GetStringAsync(path).Result;

    public byte[] GetBytes(string path) => http.GetByteArrayAsync(path).Result;

    /// <summary>
    /// Fields alternate name and value, e.g. ("cnic", "x", "password", "y") gives two pairs.
    /// </summary>
    public string Post(string path, params string[] fields) =>
        Send(path, new FormUrlEncodedContent(fields.Chunk(2).Select(f => KeyValuePair.Create(f[0], f[1]))));

    public string Send(string path, HttpContent content)
    {
        var response = http.PostAsync(path, content).Result;
        response.EnsureSuccessStatusCode();
        return response.Content.ReadAsStringAsync().Result;
    }

    // The name and value of every input of a page's form, in the form's order.
    public static List<string> Form(string page) =>
        Regex.Matches(page, "<input[^>]* name=\"([^\"]*)\"(?: value=\"([^\"]*)\")?").SelectMany(m => new[] { m.Groups[1].Value, m.Groups[2].Value }).ToList();

    /// <summary>
    /// Changes the value after the first input with that name in place, and returns the same list
    /// so calls can be chained.
    /// </summary>
    public static List<string> With(List<string> form, string name, string value)
    {
        form[form.IndexOf(name) + 1] = value;
        return form;
    }

    public string SignUp()
    {
        // Thirteen hex characters of a new Guid give each sign-up its own CNIC in the shared
        // database; the password is always "pw-" plus the CNIC, which the tests rely on.
        var cnic = Guid.NewGuid().ToString("N")[..13];
        Post("Home/Add", "name", "Student " + cnic, "cnic", cnic, "password", "pw-" + cnic);
        return cnic;
    }

    public string ApplyForHostel(string cnic, string photo = "photo.png")
    {
        var form = new MultipartFormDataContent();
        foreach (var (name, value) in new[] { ("name", "Student " + cnic), ("department", "Physics"), ("degree", "BS"), ("contact", "0300"), ("city", "Quetta"), ("year", "2"), ("cnic", cnic) })
        {
            form.Add(new StringContent(value), name);
        }
        // The photo's bytes are the CNIC itself, so tests can find the stored file by its content;
        // the file name's extension decides the upload's type.
        form.Add(new ByteArrayContent(System.Text.Encoding.ASCII.GetBytes(cnic)), "photo", photo);
        return Send("Home/HostelApplicationSave", form);
    }

    public string ApplyForCoc(string cnic) =>
        Post("Home/CocApplicationSave", "name", "Student " + cnic, "department", "Physics", "degree", "BS", "contact", "0300", "city", "Quetta", "year", "2", "category", "Good", "cnic", cnic);

    public static Browser Admin(Server server)
    {
        var admin = new Browser(server);
        // The sign-in response is not checked here; a failed sign-in shows up later as the admin
        // sign-in form.
        admin.Post("Admin/AdminPanal", "cnic", "hostel_admin", "password", "<ADMIN_PASSWORD>");
        return admin;
    }
}
