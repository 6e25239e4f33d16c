// Stand-in for the high-score server, on 127.0.0.1: addscore.php keeps each device's best score and latest name,
// display.php answers "name score" lines, highest first. It takes a proxy's absolute address too.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

var best = new Dictionary<string, (string name, int score)>();
var server = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 8080);
server.Start();
while (true) {
	using var client = server.AcceptTcpClient();
	var reader = new StreamReader(client.GetStream());
	if (reader.ReadLine()?.Split(' ') is not [_, var target, ..]) continue;
	while (reader.ReadLine() is { Length: > 0 }) { }
	var url = new Uri(new Uri("http://scoreboard"), target);
	var q = HttpUtility.ParseQueryString(url.Query);
	if (url.AbsolutePath == "/addscore.php" && int.TryParse(q["score"], out var score) && q["deviceid"] is string id)
		best[id] = (q["name"], Math.Max(score, best.GetValueOrDefault(id).score));
	var body = url.AbsolutePath == "/display.php" ? string.Concat(best.Values.OrderByDescending(e => e.score).Select(e => $"{e.name} {e.score}\n")) : "";
	client.GetStream().Write(Encoding.UTF8.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {Encoding.UTF8.GetByteCount(body)}\r\n\r\n{body}"));
}
