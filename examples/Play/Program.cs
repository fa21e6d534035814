// The host's part of Unity, kept small: loads the scene named on the command line, then reads
// commands from standard input, feeds input and frames to the game, and prints what happens.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		// Called outside any frame, so Host builds the named scene at once instead of queueing it;
		// with no argument the Home scene is loaded.
		Application.LoadLevel(args.Length > 0 ? args[0] : "Home");
		string line;
		while ((line = Console.ReadLine()) != null) Run(line.Trim());
	}

	/// <summary>
	/// Runs one command line: blank lines and lines beginning with # are skipped without an echo,
	/// and every other line is echoed after "&gt; " before it runs.
	/// </summary>
	static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		Console.WriteLine("> " + line);
		// The third word, when it is an integer, counts the frames a key or d-pad direction is
		// held, and otherwise one frame is used: "key Space 10" holds Space for ten frames, "key
		// Space" for one.
		int frames = words.Length > 2 && int.TryParse(words[2], out int n) ? n : 1;
		// The words after the command are joined again with single spaces, because the split
		// dropped empty entries: "type  a   b" gives "a b".
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0])
		{
			case "key":
				// Case is ignored, so "key space" works; a missing second word gives null, which
				// TryParse rejects.
				if (!Enum.TryParse(words.ElementAtOrDefault(1), true, out KeyCode key)) { Console.WriteLine("unknown key: " + rest); return; }
				// Press marks the key both held and newly down. The down set is cleared at the end
				// of the first frame, so GetKeyDown is true for that frame only, while GetKey
				// stays true until Release.
				Host.Press(key);
				Host.Step(frames);
				Host.Release(key);
				break;
			case "dpad":
				VCDPadBase pad = VCDPadBase.GetInstance("dpad");
				// The direction word becomes a field name, so "LEFT" gives "Left"; a missing word
				// gives an empty name, which matches no field.
				var field = typeof(VCDPadBase).GetField(Capitalised(words.ElementAtOrDefault(1)));
				if (pad == null || field == null) { Console.WriteLine("no d-pad " + rest); return; }
				field.SetValue(pad, true);
				Host.Step(frames);
				field.SetValue(pad, false);
				break;
			case "click":
				// Needs an object name and a message name. The object is found even if it is
				// inactive, and the optional fourth word becomes the message's argument.
				GameObject target = words.Length > 2 ? Host.Find(words[1]) : null;
				if (target == null) { Console.WriteLine("unknown object: " + rest); return; }
				// No frame is stepped, so anything that waits for Update shows only after a later
				// wait or key.
				target.SendMessage(words[2], words.ElementAtOrDefault(3));
				break;
			case "type":
				UIInput input = UnityEngine.Object.FindObjectOfType<UIInput>();
				if (input == null) { Console.WriteLine("no input in this scene"); return; }
				input.value = rest;
				break;
			case "toggle":
				UIToggle toggle = UnityEngine.Object.FindObjectOfType<UIToggle>();
				if (toggle == null) { Console.WriteLine("no toggle in this scene"); return; }
				toggle.value = !toggle.value;
				Console.WriteLine("toggle " + toggle.value);
				break;
			case "wait":
				Host.Step(int.TryParse(words.ElementAtOrDefault(1), out int wait) ? wait : 1);
				break;
			case "load":
				Application.LoadLevel(rest);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}

	static string Capitalised(string word)
	{
		return string.IsNullOrEmpty(word) ? "" : char.ToUpper(word[0]) + word.Substring(1).ToLower();
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		string widgets = string.Join(" ", UnityEngine.Object.FindObjectsOfType<UISprite>().Select(w => w.name + "=" + w.spriteName)
			.Concat(UnityEngine.Object.FindObjectsOfType<UILabel>().Select(w => w.name + "=" + w.text)));
		if (widgets.Length > 0) Console.WriteLine("ui " + widgets);
		Player player = UnityEngine.Object.FindObjectOfType<Player>();
		if (player != null)
		{
			tk2dSpriteAnimationClip clip = player.animator != null ? player.animator.CurrentClip : null;
			Console.WriteLine("player " + player.transform.position + " state " + player.State + " body " + player.bodyState
				+ " star " + player.IsStarBonus + " flower " + player.IsFlowerBonus + " shots " + player.maxShotCount
				+ " animation " + (clip != null ? clip.name : "none") + " swimming " + player.isSwimEnable);
		}
		if (Camera.main != null) Console.WriteLine("camera " + Camera.main.transform.position + " background " + Camera.main.backgroundColor);
		HudManager hud = UnityEngine.Object.FindObjectOfType<HudManager>();
		if (hud != null)
			Console.WriteLine("hud world " + hud.world.text + " coins " + hud.coin.text + " score " + hud.marioScore.text
				+ " time " + hud.time.text + " message " + hud.message.text + " fire button " + hud.buttonFire.activeSelf);
		int level = PrefManager.GetCurrentLevel();
		Console.WriteLine("saved mode " + PrefManager.GetGameMode() + " level " + level + " (" + PrefManager.LevelToSceneName(level)
			+ ") lives " + PrefManager.CurrentLife() + " coins " + PrefManager.CurrentCoin() + " score " + PrefManager.CurrentScore()
			+ " checkpoint " + PrefManager.GetCurrentCheckPoint() + " last level's high score " + PrefManager.GetLevelHighScore(level - 1)
			+ " paused " + (Time.timeScale == 0));
	}
}
