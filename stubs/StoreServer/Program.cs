// Stand-in for the store service the app signs in to: a small working replacement on
// http://localhost:5080 (Constants.Production) that answers every path of API.cs. Its accounts
// and print jobs come from the JSON file named on the command line (sample.json beside it by
// default); the jobs' states are kept in memory, and every printer-info and status report is
// written to standard output.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

// The salt text of the app's User.SecuredPassword.
const string Salt = "YOUR_SECURITY_SALT";

var path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "sample.json");
var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })!;

var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

// Answers {"result":0} when the three form fields match no account, else what the path gives
// (null also answers {"result":0}).
async Task<IResult> Answer(HttpRequest request, Func<Account, IFormCollection, object?> answer)
{
    var form = await request.ReadFormAsync();
    var account = store.Accounts.FirstOrDefault(a => a.StoreUrl == form["store_url"] && a.UserId == form["user_id"]
        && Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Salt + a.Password))).ToLowerInvariant() == form["user_pw"]);
    object? result;
    lock (store)
        result = account == null ? null : answer(account, form);
    return Results.Json(result ?? new { result = 0 });
}

Job? Find(Account account, int id) => store.Jobs.FirstOrDefault(job => job.Id == id && job.StoreUrl == account.StoreUrl);

app.MapPost("/services/loginCheck", (HttpRequest request) => Answer(request, (account, form) => new { result = 1 }));

app.MapPost("/services/setPrinterInfo", (HttpRequest request) => Answer(request, (account, form) =>
{
    Console.WriteLine($"Printer info from {account.StoreUrl}: machine {form["machine"]}, version {form["version"]}");
    return new { result = 1 };
}));

app.MapPost("/services/getPrintList/{type}/{machine}", (HttpRequest request, string type) => Answer(request, (account, form) =>
    new { result = 1, data = store.Jobs.Where(job => job.StoreUrl == account.StoreUrl && job.Type == type && job.Status != 200).Select(job => job.Id).ToList() }));

app.MapPost("/services/getPrintData/{type}/{id}", (HttpRequest request, string type, int id) => Answer(request, (account, form) =>
    Find(account, id) is Job job && job.Type == type ? new { result = 1, data = new { job.Header, job.Body, job.Footer } } : null));

// The IP segment may be empty, so the rest of the path is split here: ip/machine/version.
app.MapPost("/services/setPrintData/{id}/{status}/{**rest}", (HttpRequest request, int id, int status, string rest) => Answer(request, (account, form) =>
{
    if (Find(account, id) is not Job job)
        return null;
    job.Status = status;
    var segments = rest.Split('/');
    Console.WriteLine($"Report: job {id} ({job.Type}) {status}, ip {string.Join("/", segments[..^2])}, machine {segments[^2]}, version {segments[^1]}");
    return new { result = 1 };
}));

app.Urls.Add("http://localhost:5080");
await app.StartAsync();
Console.WriteLine($"Store service stand-in on http://localhost:5080 with {path}");
await app.WaitForShutdownAsync();

class Store
{
    public List<Account> Accounts { get; set; } = new();
    public List<Job> Jobs { get; set; } = new();
}

class Account
{
    public string StoreUrl { get; set; } = "";
    public string UserId { get; set; } = "";
    public string Password { get; set; } = "";
}

class Job
{
    public int Id { get; set; }
    public string StoreUrl { get; set; } = "";
    public string Type { get; set; } = "";
    public string Header { get; set; } = "";
    public string Body { get; set; } = "";
    public string Footer { get; set; } = "";
    public int Status { get; set; }
}
