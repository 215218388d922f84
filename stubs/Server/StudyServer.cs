// Stand-in for the app's PHP server: the endpoints under /app/ that the scripts call, answering from
// data.json and from what learners do since it started (kept in memory), and the files of media/.
// Every value in its JSON answers is a string, as the PHP server sends them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public class StudyServer
{
    class Result
    {
        public int Id;
        public string Member, Score;
        public JsonNode Book, Day, Lesson;
        public List<byte[]> Recordings = new List<byte[]>();
    }

    static readonly string Folder = AppContext.BaseDirectory;
    readonly JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(Folder, "data.json")));
    readonly Dictionary<string, List<(JsonNode book, string start, string end)>> registered = new Dictionary<string, List<(JsonNode, string, string)>>();
    readonly List<Result> results = new List<Result>();

    // Starts on 127.0.0.1 at that port (0: a free one) and answers its address.
    public static string Start(int port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        var app = builder.Build();
        new StudyServer().Map(app);
        app.StartAsync().Wait();
        return app.Urls.First();
    }

    StudyServer()
    {
        foreach (var member in Members)
            foreach (var id in member["Books"].AsArray())
                Register(Str(member, "MemberID"), Books.First(b => Str(b, "BookID") == id.ToString()));
    }

    IEnumerable<JsonNode> Members => data["Members"].AsArray();
    IEnumerable<JsonNode> Books => data["Books"].AsArray();
    static string Str(JsonNode node, string key) => node[key]?.ToString();
    static JsonObject Error(string num, string message) => new JsonObject { ["ErrNum"] = num, ["ErrMsg"] = message };

    void Register(string member, JsonNode book)
    {
        var today = DateTime.Today;
        if (!registered.ContainsKey(member)) registered[member] = new List<(JsonNode, string, string)>();
        registered[member].Add((book, today.ToString("yyyy-MM-dd"), today.AddDays(int.Parse(Str(book, "ValidDays"))).ToString("yyyy-MM-dd")));
    }

    void Map(WebApplication app)
    {
        Answer(app, "set_login.php", q =>
        {
            var member = Members.FirstOrDefault(m => Str(m, "MemberID") == q("MemberID") && Str(m, "MemberPW") == q("MemberPW"));
            if (member == null) return Error("1", "아이디 또는 비밀번호가 일치하지 않습니다.");
            return new JsonObject { ["ErrNum"] = "0", ["MemberID"] = Str(member, "MemberID"), ["MemberName"] = Str(member, "MemberName"), ["CampusName"] = Str(member, "CampusName") };
        });
        Answer(app, "set_book_code.php", q =>
        {
            var book = Books.FirstOrDefault(b => Str(b, "BookCode") == q("BookCode"));
            if (!Members.Any(m => Str(m, "MemberID") == q("MemberID")) || book == null) return Error("1", "존재하지 않는 코드입니다.");
            if (registered.TryGetValue(q("MemberID"), out var books) && books.Any(b => b.book == book)) return Error("1", "이미 등록된 교재입니다.");
            Register(q("MemberID"), book);
            return new JsonObject { ["ErrNum"] = "0" };
        });
        Answer(app, "get_result_list.php", q => BookList(q("MemberID")));
        Answer(app, "get_content.php", Content);
        Answer(app, "get_rap_sound_v2.php", q =>
        {
            var sounds = Books.FirstOrDefault(b => Str(b, "BookID") == q("BookID"))?["Sounds"]?.AsArray();
            if (sounds == null || sounds.Count == 0) return Error("1", "등록된 랩 음원이 없습니다.");
            return new JsonObject { ["ErrNum"] = "0", ["Sounds"] = sounds.DeepClone() };
        });
        app.MapGet("/media/{file}", (string file) =>
            File.Exists(Path.Combine(Folder, "media", file)) ? Results.File(File.ReadAllBytes(Path.Combine(Folder, "media", file))) : Results.NotFound());
    }

    // One PHP script: its query and form fields read alike, its answer JSON.
    void Answer(WebApplication app, string script, Func<Func<string, string>, JsonObject> answer)
    {
        var options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        app.MapMethods("/app/" + script, new[] { "GET", "POST" }, async (HttpRequest request) =>
        {
            var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
            lock (app)
            {
                string Field(string key) => form != null && form.ContainsKey(key) ? form[key].ToString() : request.Query.ContainsKey(key) ? request.Query[key].ToString() : null;
                var json = form?.Files.Count > 0 ? Recorded(Field, form.Files) : answer(Field);
                return Results.Text(json.ToJsonString(options), "application/json; charset=utf-8");
            }
        });
    }

    JsonObject Recorded(Func<string, string> q, IFormFileCollection files)
    {
        var result = results.FirstOrDefault(r => r.Id.ToString() == q("StudyResultID"));
        foreach (var file in files)
        {
            var bytes = new MemoryStream();
            file.CopyTo(bytes);
            result?.Recordings.Add(bytes.ToArray());
        }
        return Content(q);
    }

    static IEnumerable<(JsonNode day, JsonNode lesson)> Lessons(JsonNode book) =>
        book["Days"].AsArray().SelectMany(d => d["Lessons"].AsArray().Select(l => (d, l)));

    Result Find(string member, JsonNode book, (JsonNode day, JsonNode lesson) at) =>
        results.FirstOrDefault(r => r.Member == member && r.Book == book && r.Lesson == at.lesson);

    Result Make(string member, JsonNode book, (JsonNode day, JsonNode lesson) at)
    {
        var result = Find(member, book, at);
        if (result == null) results.Add(result = new Result { Id = results.Count + 1, Member = member, Book = book, Day = at.day, Lesson = at.lesson });
        return result;
    }

    JsonObject BookList(string member)
    {
        if (!Members.Any(m => Str(m, "MemberID") == member)) return Error("1", "회원 정보가 없습니다.");
        if (!registered.TryGetValue(member, out var books) || books.Count == 0) return Error("2", "등록된 교재가 없습니다. 학습코드를 입력하세요.");
        var list = new JsonArray();
        foreach (var (book, start, end) in books)
        {
            var days = new JsonArray();
            foreach (var day in book["Days"].AsArray())
            {
                var mine = results.Where(r => r.Member == member && r.Book == book && r.Day == day).ToList();
                int lessons = day["Lessons"].AsArray().Count;
                var entry = new JsonObject { ["DayID"] = Str(day, "DayID"), ["DayProgress"] = (100 * mine.Count(r => r.Score != null) / lessons).ToString() };
                if (mine.Count > 0)
                    entry["StudyResults"] = new JsonArray(mine.Select(r => (JsonNode)new JsonObject { ["StudyResultID"] = r.Id.ToString(), ["SectionID"] = Str(r.Lesson, "SectionID"), ["StepID"] = Str(r.Lesson, "StepID") }).ToArray());
                days.Add(entry);
            }
            list.Add(new JsonObject { ["BookID"] = Str(book, "BookID"), ["BookName"] = Str(book, "BookName"), ["StartDateTime"] = start, ["EndDateTime"] = end, ["BookImage"] = Str(book, "BookImage"), ["Days"] = days });
        }
        return new JsonObject { ["ErrNum"] = "0", ["Books"] = list };
    }

    // get_content.php: the current lesson (MemberID), a review (ReStudy), or a score (StudyResultID, Score).
    JsonObject Content(Func<string, string> q)
    {
        if (q("MemberID") != null)
        {
            if (!registered.TryGetValue(q("MemberID"), out var books) || books.Count == 0) return Error("1", "등록된 교재가 없습니다.");
            var book = books.Last().book;
            var next = Lessons(book).Where(at => Find(q("MemberID"), book, at)?.Score == null).ToList();
            if (next.Count == 0) return Error("1", "모든 학습을 마쳤습니다.");
            return Lesson(Make(q("MemberID"), book, next[0]));
        }
        var result = results.FirstOrDefault(r => r.Id.ToString() == q("StudyResultID"));
        if (result == null) return Error("1", "학습 정보가 없습니다.");
        if (q("ReStudy") == "1") return Lesson(result);
        result.Score = q("Score") ?? string.Empty;
        var lessons = Lessons(result.Book).ToList();
        int at = lessons.FindIndex(l => l.lesson == result.Lesson) + 1;
        if (at == lessons.Count) return new JsonObject { ["ErrNum"] = "0", ["DayID"] = "0", ["SectionID"] = "", ["StepID"] = "" };
        var made = Make(result.Member, result.Book, lessons[at]);
        return new JsonObject { ["ErrNum"] = "0", ["DayID"] = Str(made.Day, "DayID"), ["SectionID"] = Str(made.Lesson, "SectionID"), ["StepID"] = Str(made.Lesson, "StepID") };
    }

    static JsonObject Lesson(Result r)
    {
        var contents = new JsonArray();
        foreach (var content in r.Lesson["Contents"].AsArray())
        {
            var elements = new JsonObject();
            for (int i = 1; i <= 10; i++) elements["Element_" + i.ToString("00")] = content["Element_" + i.ToString("00")]?.DeepClone();
            contents.Add(elements);
        }
        var scores = string.IsNullOrEmpty(r.Score) ? new string[0] : r.Score.Split('|');
        return new JsonObject
        {
            ["ErrNum"] = "0", ["StudyResultID"] = r.Id.ToString(), ["BookID"] = Str(r.Book, "BookID"), ["BookName"] = Str(r.Book, "BookName"),
            ["DayID"] = Str(r.Day, "DayID"), ["SectionID"] = Str(r.Lesson, "SectionID"), ["StepID"] = Str(r.Lesson, "StepID"), ["UnitName"] = Str(r.Lesson, "UnitName"),
            ["Intervals"] = r.Lesson["Intervals"].DeepClone(), ["Contents"] = contents, ["AnswerScores"] = new JsonArray(scores.Select(s => (JsonNode)s).ToArray()),
        };
    }
}
