using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

// A run of the start program as a player runs it: typed commands in, the screens that `look` prints, the log and
// the records file out.
public class Session {
	public string[] Screens;
	public string Log, Prefs;

	public string Screen { get { return Screens.Last (); } }

	public static Session Play (string prefs, params string[] commands) {
		string file = Path.GetTempFileName ();
		File.WriteAllText (file, prefs);
		ProcessStartInfo info = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "Play.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
		};
		info.Environment["PLAYER_PREFS"] = file;
		using (Process process = Process.Start (info)) {
			var output = process.StandardOutput.ReadToEndAsync ();
			var log = process.StandardError.ReadToEndAsync ();
			process.StandardInput.Write (string.Join ("\n", commands) + "\n");
			process.StandardInput.Close ();
			process.WaitForExit ();
			Session session = new Session { Log = log.Result, Prefs = File.ReadAllText (file) };
			session.Screens = output.Result.Split ("\n\n").Where (s => s.Trim () != "").ToArray ();
			File.Delete (file);
			Xunit.Assert.DoesNotContain ("Exception in ", session.Log);
			return session;
		}
	}

	// records in which the friend's first stages have a score
	public static string Scored (int friend, int stages, int score) {
		return string.Join ("\n", Enumerable.Range (0, stages).Select (stage => "stageScore" + friend + stage + "=" + score));
	}
}
