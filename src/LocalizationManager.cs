using UnityEngine;

/// <summary>
/// Loads an asset for the device's language from the resource folder named after that language.
/// </summary>
public class LocalizationManager {
	public static readonly LocalizationManager Instance = new LocalizationManager();

	public Object LoadResource(string name) {
		return Resources.Load(Application.systemLanguage + "/" + name);
	}
}
