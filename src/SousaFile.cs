using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads scripts, pictures, CSV tables and sounds. Files are read at the working directory +
/// path (paths start with "/"); resources through Resources.Load.
/// </summary>
public class SousaFile {

	/// <summary>
	/// The lines of a text file, without their \r.
	/// </summary>
	public string[] readOutText(string path) {
		return Coms.RemoveCarriageReturn(File.ReadAllText(Directory.GetCurrentDirectory() + path)).Split('\n');
	}

	/// <summary>
	/// Replaces in every line each "from＝to" pair of kasutamu.
	/// </summary>
	public string[] ReplaceStrings(string[] text, string[] kasutamu) {
		string[] outs = (string[])text.Clone();
		foreach (string pair in kasutamu) {
			string[] para = Coms.getPara(pair);
			if (para.Length == 2 && para[0] != "") {
				for (int i = 0; i < outs.Length; i++) {
					outs[i] = outs[i].Replace(para[0], para[1]);
				}
			}
		}
		return outs;
	}

	/// <summary>
	/// The picture at path, named after its file; from Resources when isNaibu. A missing file
	/// throws.
	/// </summary>
	public Texture2D readOutImage(string path, bool isNaibu) {
		Texture2D texture;
		if (isNaibu) {
			texture = Resources.Load<Texture2D>(Path.ChangeExtension(path.TrimStart('/'), null));
			if (texture == null) {
				throw new FileNotFoundException(path);
			}
		} else {
			texture = new Texture2D(2, 2);
			texture.LoadImage(File.ReadAllBytes(Directory.GetCurrentDirectory() + path));
		}
		texture.name = Path.GetFileNameWithoutExtension(path);
		return texture;
	}

	/// <summary>
	/// A CSV TextAsset from Resources as rows × columns.
	/// </summary>
	public string[,] readCsv(string name) {
		return ToTable(Resources.Load<TextAsset>(name).text);
	}

	/// <summary>
	/// The CSV file at the working directory + path as rows × columns.
	/// </summary>
	public string[,] readCsvExternal(string path) {
		return ToTable(File.ReadAllText(Directory.GetCurrentDirectory() + path));
	}

	string[,] ToTable(string csv) {
		string[][] rows = Coms.RemoveCarriageReturn(csv).Split('\n').Where(l => l != "").Select(l => l.Split(',')).ToArray();
		string[,] table = new string[rows.Length, rows.Length == 0 ? 0 : rows.Max(r => r.Length)];
		for (int i = 0; i < rows.Length; i++) {
			for (int j = 0; j < table.GetLength(1); j++) {
				table[i, j] = j < rows[i].Length ? rows[i][j] : "";
			}
		}
		return table;
	}

	public AudioClip readMp3(string name) {
		return Resources.Load<AudioClip>(name);
	}

	/// <summary>
	/// The valueColumn of the first row whose keyColumn is key; "" when no row matches.
	/// </summary>
	public string lookup(string key, string[,] table, int keyColumn, int valueColumn) {
		for (int i = 0; i < table.GetLength(0); i++) {
			if (table[i, keyColumn] == key) {
				return table[i, valueColumn];
			}
		}
		return "";
	}

	/// <summary>
	/// A random row.
	/// </summary>
	public string[] randup(string[,] table) {
		int row = Random.Range(0, table.GetLength(0));
		return Enumerable.Range(0, table.GetLength(1)).Select(j => table[row, j]).ToArray();
	}
}
