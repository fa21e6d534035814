/*
 * Fills GameConfig's public fields from a Key=Value text resource and passes the result, or null,
 * to a callback. GameConfigLoader is a singleton created on first use and kept across scene loads.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class GameConfig
{
	public float InitNormalize;
	public float AccelerationDown;
	public float AccelerationRatio;
	public float AccelerationSlide;
	public string UpdateUrl;
	public string UpdateMsg;
	public string GameVersion;
}

public class GameConfigLoader : MonoBehaviour
{
	public const string GAME_VERSION = "1.0";
	public const string PACKAGE_NAME = "com.obvitia.bros";
	static GameConfigLoader instance;
	public GameConfig gameConfig;

	public static GameConfigLoader Instance {
		get {
			if (instance == null) {
				instance = Utils.CreateKept<GameConfigLoader>();
			}
			return instance;
		}
	}

	// Resources/GameConfig.txt, one Key=Value a line; null where the file is missing
	public void LoadConfig(Action<GameConfig> callback) {
		TextAsset file = Resources.Load<TextAsset>("GameConfig");
		// Reset first, so a missing file yields null even after an earlier successful load.
		gameConfig = null;
		if (file != null) {
			gameConfig = new GameConfig();
			foreach (string line in file.text.Split('\n')) {
				int equal = line.IndexOf('=');
				// Lines without '=' and keys that match no field name exactly are skipped; the
				// value is everything after the first '=', so "UpdateUrl=a=b" keeps "a=b".
				FieldInfo field = equal < 0 ? null : typeof(GameConfig).GetField(line.Substring(0, equal).Trim());
				if (field != null) {
					// Trim also drops the '\r' of CRLF lines. The invariant culture reads "0.5" as
					// one half whatever the locale, and a value that cannot convert throws, so the
					// callback is never reached.
					field.SetValue(gameConfig, Convert.ChangeType(line.Substring(equal + 1).Trim(), field.FieldType, CultureInfo.InvariantCulture));
				}
			}
		}
		callback(gameConfig);
	}
}
