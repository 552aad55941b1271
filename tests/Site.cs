using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace AcademicsTests;

/// <summary>A browser on the running site: its own cookies (session), form posts with the page's hidden fields.</summary>
public class Site
{
    public static readonly string Url = (Environment.GetEnvironmentVariable("ACADEMICS_URL") ?? "http://127.0.0.1:8080").TrimEnd('/');
    public static readonly string Db = Environment.GetEnvironmentVariable("ACADEMICS_DB")
        ?? "Server=127.0.0.1;Database=academics;User ID=academics;Password=academics";
    readonly HttpClient client;

    public Site()
    {
        client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
    }

    public async Task<string> Get(string path) => await client.GetStringAsync(Url + path);

    /// <summary>Posts the page's form back: its hidden fields, plus the given fields.</summary>
    public async Task<string> PostBack(string path, string html, Dictionary<string, string> fields)
    {
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        foreach (var f in fields) form[f.Key] = f.Value;
        var response = await client.PostAsync(Url + path, new FormUrlEncodedContent(form));
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>Posts the page's form back as multipart/form-data with a file, as a browser does for an upload; returns the response.</summary>
    public async Task<HttpResponseMessage> PostFile(string path, string html, Dictionary<string, string> fields, string fileField, string fileName, string content)
    {
        var form = new MultipartFormDataContent();
        foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
            if (!fields.ContainsKey(m.Groups[1].Value))
                form.Add(new StringContent(WebUtility.HtmlDecode(m.Groups[2].Value)), m.Groups[1].Value);
        foreach (var f in fields) form.Add(new StringContent(f.Value), f.Key);
        form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(content)), fileField, fileName);
        return await client.PostAsync(Url + path, form);
    }

    /// <summary>Calls an [AjaxMethod] of a page's class through the Ajax handler, as the page's script does; returns value, or throws with error.</summary>
    public async Task<JsonElement> Ajax(string type, string method, params object[] args)
    {
        // A body with a Content-Length, as browsers send: mod_mono does not read chunked bodies.
        var content = new StringContent(JsonSerializer.Serialize(new { type, method, args }), System.Text.Encoding.UTF8, "application/json");
        var response = await client.PostAsync(Url + "/ajax/call", content);
        string body = await response.Content.ReadAsStringAsync();
        if (!body.StartsWith("{")) throw new HttpRequestException($"{response.StatusCode}: {body}");
        var answer = JsonSerializer.Deserialize<JsonElement>(body);
        if (answer.GetProperty("error").ValueKind != JsonValueKind.Null)
            throw new InvalidOperationException(answer.GetProperty("error").GetString());
        return answer.GetProperty("value");
    }

    public async Task<string> AjaxText(string type, string method, params object[] args) => (await Ajax(type, method, args)).GetString();

    /// <summary>Logs in through Default.aspx and returns the page it lands on.</summary>
    public async Task<string> Login(string code, string password)
    {
        string page = await Get("/Default.aspx");
        return await PostBack("/Default.aspx", page, new() { ["txtUserCode"] = code, ["txtPassword"] = password, ["btnLogin"] = "Login" });
    }

    public static void Sql(string sql, params (string, object)[] args) => Scalar(sql, args);

    public static object Scalar(string sql, params (string, object)[] args)
    {
        using var con = new MySqlConnection(Db);
        con.Open();
        using var cmd = new MySqlCommand(sql, con);
        foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value);
        return cmd.ExecuteScalar();
    }

    /// <summary>A new department's id.</summary>
    public static int Department(string name) =>
        Convert.ToInt32(Scalar("INSERT INTO departments (DepartmentName) VALUES (@n); SELECT LAST_INSERT_ID();", ("@n", name)));

    public static int Id(string insertSql, params (string, object)[] args) => Convert.ToInt32(Scalar(insertSql + "; SELECT LAST_INSERT_ID();", args));

    /// <summary>A new class: course, branch (of the department) and semester with two subjects.</summary>
    public static Class NewClass(int departmentId, int batch = 2026)
    {
        int course = Id("INSERT INTO courses (CourseName) VALUES ('B.Tech')");
        int branch = Id("INSERT INTO branches (CourseId, BranchName, DepartmentId) VALUES (@c, 'CSE', @d)", ("@c", course), ("@d", departmentId));
        int semester = Id("INSERT INTO semesters (CourseId, SemesterName, Batch) VALUES (@c, 'I Sem', @b)", ("@c", course), ("@b", batch));
        int subject1 = Id("INSERT INTO subjects (SubjectCode, SubjectName, CourseId, BranchId, SemesterId) VALUES ('CS101', 'Programming', @c, @b, @s)", ("@c", course), ("@b", branch), ("@s", semester));
        int subject2 = Id("INSERT INTO subjects (SubjectCode, SubjectName, CourseId, BranchId, SemesterId) VALUES ('MA101', 'Maths', @c, @b, @s)", ("@c", course), ("@b", branch), ("@s", semester));
        return new Class(course, branch, semester, subject1, subject2);
    }

    /// <summary>A timetable period of the class (section 1); returns its id.</summary>
    public static int Period(Class c, int dayId, int period, int subjectId, int employeeId) =>
        Id("INSERT INTO timetable (CourseId, BranchId, SemesterId, SectionId, DayId, Period, SubjectId, EmployeeId) VALUES (@c, @b, @s, 1, @d, @p, @sub, @e)",
            ("@c", c.Course), ("@b", c.Branch), ("@s", c.Semester), ("@d", dayId), ("@p", period), ("@sub", subjectId), ("@e", employeeId));

    /// <summary>A new staff member with a unique code (password "pw"); returns (id, code).</summary>
    public static (int Id, string Code) Employee(int departmentId, int levelId = 2, string name = "Staff")
    {
        string code = "E" + Guid.NewGuid().ToString("N")[..10];
        int id = Convert.ToInt32(Scalar("INSERT INTO employees (EmployeeCode, EmployeeName, Password, LevelId, DepartmentId) VALUES (@c, @n, 'pw', @l, @d); SELECT LAST_INSERT_ID();",
            ("@c", code), ("@n", name), ("@l", levelId), ("@d", departmentId)));
        return (id, code);
    }

    /// <summary>A new student with a unique roll number (password "pw"), in section 1 of the class if given; returns (id, roll number).</summary>
    public static (int Id, string RollNo) Student(string name = "Student", Class c = null)
    {
        string roll = "R" + Guid.NewGuid().ToString("N")[..10];
        int id = Id("INSERT INTO students (RollNo, StudentName, Password, CourseId, BranchId, SemesterId, SectionId, Batch) VALUES (@r, @n, 'pw', @c, @b, @s, 1, 2026)",
            ("@r", roll), ("@n", name), ("@c", c?.Course), ("@b", c?.Branch), ("@s", c?.Semester));
        return (id, roll);
    }

    /// <summary>A date n days from today (India time) as dd/MM/yyyy.</summary>
    public static string Day(int n) => DateTime.UtcNow.AddMinutes(330).AddDays(n).ToString("dd/MM/yyyy");
}

public record Class(int Course, int Branch, int Semester, int Subject1, int Subject2);
