using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Keeps serializable data in PlayerPrefs as XML text (YSSaveData holds int[][], which
/// JsonUtility cannot keep).
/// </summary>
public static class SaveKanri {

	public static void Save<T>(string key, T data) {
		var writer = new StringWriter();
		new XmlSerializer(typeof(T)).Serialize(writer, data);
		PlayerPrefs.SetString(key, writer.ToString());
	}

	/// <summary>
	/// null when nothing is saved under key.
	/// </summary>
	public static T Load<T>(string key) where T : class {
		if (!PlayerPrefs.HasKey(key)) {
			return null;
		}
		return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(PlayerPrefs.GetString(key)));
	}
}
