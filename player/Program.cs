// The start: a console host that does the engine's part. It builds the scenes, runs the frames
// and turns typed commands (one a line, '#' starts a comment) into a user's taps and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Parse;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "save");
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			Execute(line);
		}
	}

	/// <summary>Sets the save folder, registers the scenes and loads the first one.</summary>
	public static void Start(string saveFolder)
	{
		Directory.CreateDirectory(saveFolder);
		Engine.Reset();
		Engine.SaveFolder = Path.GetFullPath(saveFolder);
		Scenes.Register();
		Engine.LoadScene("top");
		Engine.RunFrame();
	}

	/// <summary>Does what one command line says, then runs a frame.</summary>
	public static void Execute(string line)
	{
		string text = line.Split('#')[0].Trim();
		if (text.Length == 0) { return; }
		Console.WriteLine("> " + text);
		string[] parts = text.Split(' ', 2);
		string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		string[] words = rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		switch (parts[0])
		{
			case "tap":
				if (rest.Length == 0) { Engine.Tap(); }
				else if (!Engine.Click(rest)) { Console.WriteLine("(no active, interactable button: " + rest + ")"); }
				break;
			case "back": Engine.Back(); break;
			case "drag":
				if (words.Length < 2 || !Engine.Drag(words[0], float.Parse(words[1], CultureInfo.InvariantCulture))) { Console.WriteLine("(no scroll list: " + rest + ")"); }
				break;
			case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return;
			case "pause": Engine.Pause(true); break;
			case "resume": Engine.Pause(false); break;
			case "send":
				GameObject target = words.Length < 2 ? null : GameObject.Find(words[0]);
				if (target == null) { Console.WriteLine("(no active object: " + rest + ")"); }
				else { target.SendMessage(words[1], words.Length > 2 ? words[2] : null); }
				break;
			case "push": ParsePush.Receive(rest); break;
			case "show": Console.Write(Show()); return;
			case "quit": Engine.Quit(); return;
			default: Console.WriteLine("(unknown command: " + parts[0] + ")"); return;
		}
		Engine.RunFrame();
	}

	/// <summary>The screen: the active objects, indented, with their texts, buttons, images and sounds.</summary>
	public static string Show()
	{
		StringBuilder screen = new StringBuilder();
		screen.AppendLine("[scene " + Engine.SceneName + "]");
		foreach (GameObject o in Engine.Roots) { Show(screen, o.transform, 0); }
		return screen.ToString();
	}

	private static void Show(StringBuilder screen, Transform t, int depth)
	{
		if (!t.gameObject.activeSelf) { return; }
		screen.Append(' ', depth * 2).Append(t.name).Append(Describe(t));
		List<Transform> children = Enumerable.Range(0, t.childCount).Select(t.GetChild).ToList();
		// A button's label (a leaf with a Text only) is shown on the button's line.
		Func<Transform, bool> isLabel = c => t.GetComponent<Button>() != null && c.childCount == 0 && c.GetComponents<Component>().Length == 2 && c.GetComponent<Text>() != null;
		foreach (Transform label in children.Where(c => c.gameObject.activeSelf && isLabel(c))) { screen.Append(Describe(label)); }
		screen.AppendLine();
		foreach (Transform child in children.Where(c => !isLabel(c))) { Show(screen, child, depth + 1); }
	}

	private static string Describe(Transform t)
	{
		StringBuilder line = new StringBuilder();
		foreach (Component c in t.GetComponents<Component>())
		{
			if (c is Text text) { line.Append(" \"").Append(text.text).Append('"'); }
			if (c is Button button) { line.Append(button.interactable ? " [button]" : " [button: disabled]"); }
			if (c is Image image) { line.AppendFormat(" (image {0:0.##},{1:0.##},{2:0.##},{3:0.##})", image.color.r, image.color.g, image.color.b, image.color.a); }
			if (c is ScrollRect scroll) { line.AppendFormat(" (scrolled to {0:0})", scroll.content.anchoredPosition.y); }
			if (c is AudioSource audio && audio.isPlaying) { line.AppendFormat(" (playing {0}, volume {1:0.00})", audio.clip.name, audio.volume); }
		}
		return line.ToString();
	}
}
