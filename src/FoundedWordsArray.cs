/*
 * Keeps a list of found words in PlayerPrefs. The key is built from the localized language term,
 * the literal Level_foundedWords and a suffix for non-normal level types. Stored words are loaded,
 * and changes saved, only when the wrapped level is the one LevelHolder reports as the last level;
 * other levels start empty and are never written. Every mutating IList member writes the whole
 * list back right after the change.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using I2.Loc;
using System.Collections;

using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;



public class FoundedWordsArray : System.ICloneable, IList<string>
{
	[System.NonSerialized]
	List<string> array;

	/// <summary>
	/// A normal level type adds no suffix; any other type appends an underscore and the enum name,
	/// so each type keeps its own saved list.
	/// </summary>
	static string FoundedWords_keyName {
		get {
			string levelTypeText = "";
			if (LevelHolder.levelType!= LevelType.normal) {
				levelTypeText = "_" + LevelHolder.levelType.ToString();
			}

			return I2Helper.SavePrefTerm + "Level_foundedWords"+ levelTypeText;
		}
	}

	Level level;

	public FoundedWordsArray(Level level) {
		this.level = level;
		if (PlayerPrefs.HasKey(FoundedWords_keyName) && level.levelNumber == LevelHolder.levelNum_last ) {

			
			array = new List<string>(PlayerPrefsX.GetStringArray(FoundedWords_keyName));

		}
		else {
			array = new List<string>();
		}
	}

	public static void ClearPrefs() {
		if (PlayerPrefs.HasKey(FoundedWords_keyName)) {
			PlayerPrefs.DeleteKey(FoundedWords_keyName);
		}
	}
	public void saveArray() {
		if (level.levelNumber == LevelHolder.levelNum_last) {
			PlayerPrefsX.SetStringArray(FoundedWords_keyName, array.ToArray());
		}
	}

	#region IArray
	public string this[int index] { get => array[index]; set => array[index] = value; }
	public int Length => array.Count;

	public bool IsReadOnly => false;

	public int Count => array.Count;

	/// <summary>
	/// Returns a plain List&lt;string&gt; copy rather than a FoundedWordsArray, so the clone has no
	/// persistence.
	/// </summary>
	public object Clone() {
		return new List<string>(array);
	}
	public void CopyFrom(IEnumerable<string> value) {
		array.Clear();
		array.AddRange(value);

		saveArray();
	}

	public bool Contains(string value) {
		return array.Contains(value);
	}
	public int IndexOf(string value) {
		return (array.IndexOf(value));
	}
	public int FindIndex(System.Predicate<string> match) {
		return array.FindIndex(match);

	}
	public string Find(System.Predicate<string> match) {
		return array.Find(match);
	}
	public int FindLastIndex(System.Predicate<string> match) {
		return array.FindLastIndex(match);
	}
	public void Insert(int index, string item) {
		array.Insert(index, item);

		saveArray();
	}

	public void RemoveAt(int index) {
		array.RemoveAt(index);

		saveArray();
	}

	public void Add(string item) {
		array.Add(item);

		saveArray();
	}

	public void Clear() {
		array.Clear();

		saveArray();
	}

	public void CopyTo(string[] array, int arrayIndex) {
		this.array.CopyTo(array, arrayIndex);
	}

	/// <summary>
	/// Saves even when nothing was removed.
	/// </summary>
	public bool Remove(string item) {
		bool output = array.Remove(item);


		saveArray();

		return output;
	}

	public string[] ToArray() {
		return array.ToArray();
	}

	public IEnumerator<string> GetEnumerator() {
		return array.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return array.GetEnumerator();
	}

	#endregion
}
