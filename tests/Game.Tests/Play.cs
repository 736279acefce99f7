using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;

/// <summary>Test helper: starts the host on a fresh save folder and drives it with its own commands.</summary>
public static class Play
{
	public static readonly List<string> Printed = new List<string>();

	public static string Start(string scene, string dataDir = null)
	{
		if (dataDir == null)
		{
			dataDir = Path.Combine(Path.GetTempPath(), "gametest-" + System.Guid.NewGuid().ToString("N"));
			GlobalClass.GameDataAccess = null;
		}
		Printed.Clear();
		Engine.Errors.Clear();
		Engine.Output = Printed.Add;
		Scenes.Start(dataDir, scene);
		return dataDir;
	}

	/// <summary>Runs host commands, one a line, and returns what they print.</summary>
	public static string Do(params string[] lines)
	{
		return string.Join("\n", lines.Select(Commands.Run).Where(s => s.Length > 0));
	}

	public static string Scene { get { return Engine.LoadedLevelName; } }

	/// <summary>The GUI point at the middle of the first thing drawn last frame whose content is the name.</summary>
	public static string TapOn(string content)
	{
		GUIRecord r = GUI.Drawn.First(d => d.Content == content);
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", r.ScreenRect.x + r.ScreenRect.width / 2, r.ScreenRect.y + r.ScreenRect.height / 2);
	}
}
