// Stand-in for NGUI Localization: English texts read from Resources/Localization.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Localization
{
	private const string English = "English [EN]";

	private static Dictionary<string, string> texts;

	public static string language { get; set; } = English;

	static Localization()
	{
		Engine.Resetting += delegate { language = English; };
	}

	public static string Get(string key)
	{
		if (texts == null)
		{
			Load();
		}
		string value;
		return texts.TryGetValue(key, out value) ? value : key;
	}

	private static void Load()
	{
		texts = new Dictionary<string, string>();
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv");
		if (!File.Exists(path))
		{
			return;
		}
		string[] lines = File.ReadAllLines(path);
		for (int i = 1; i < lines.Length; i++)
		{
			List<string> cells = Split(lines[i]);
			if (cells.Count >= 2 && cells[0].Length > 0)
			{
				// Only the second column is ever kept, so setting language has no effect on what
				// Get returns, unlike NGUI, where the language picks the column.
				texts[cells[0]] = cells[1];
			}
		}
	}

	// One CSV line: quoted cells may hold commas, and "" stands for a quote.
	private static List<string> Split(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c != '"')
				{
					cell.Append(c);
				}
				else if (i + 1 < line.Length && line[i + 1] == '"')
				{
					cell.Append('"');
					i++;
				}
				else
				{
					quoted = false;
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				cells.Add(cell.ToString());
				cell.Length = 0;
			}
			else
			{
				cell.Append(c);
			}
		}
		cells.Add(cell.ToString());
		return cells;
	}
}
