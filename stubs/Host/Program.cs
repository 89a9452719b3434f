// Stand-in for the Windows platform host: the console program. Reads one command a line from standard input
// (show, tap TEXT, type LABEL = VALUE, slide VALUE, menu ROW = ITEM, drag ROW = ROW2, back, action ID, quit)
// and prints the page in front after each; alerts and prompts take the next line as their answer.
using Torvovex.Host;

var home = Environment.GetEnvironmentVariable("TORVOVEX_HOME") is { Length: > 0 } folder
    ? folder : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".torvovex");
var session = HostSession.Start(args, home, Console.In, Console.Out);
session.EchoInput = Console.IsInputRedirected;
while (!session.Ended && Console.ReadLine() is string line)
{
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    session.Run(line);
}
if (!session.Ended) session.Run("quit");
