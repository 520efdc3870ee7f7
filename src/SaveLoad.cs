/*
 * Saves quests, journal, items, entities, the current location id and the player's x and y into a
 * binary file under Application.persistentDataPath, and reads them back. Load deserializes through
 * a binder that admits only a fixed set of types, then starts LevelLoader and replaces the
 * Database lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class PlayerData {

	public int saveLevel;
	public float player_x;
	public float player_y;

	public List<items> items {get; set;}
	public List<entities> entities {get; set;}
	public List<journal> journal {get; set;}
	public List<quests> quests {get; set;}
}

public class SaveLoad : MonoBehaviour {

	private sealed class SaveDataBinder : SerializationBinder {
		/// <summary>
		/// Resolves the named type and throws unless isAllowed accepts it, so deserialization stops
		/// at the first refused type.
		/// </summary>
		public override System.Type BindToType(string assemblyName, string typeName) {
			System.Type type = System.Type.GetType (typeName + ", " + assemblyName);

			if (type == null || !isAllowed (type)) {
				throw new SerializationException ("Unexpected type in save file: " + typeName);
			}

			return type;
		}

		/// <summary>
		/// Accepts arrays of allowed elements, primitives, enums, string and decimal, List&lt;&gt;
		/// or this assembly's generics with allowed arguments, and other types from PlayerData's
		/// assembly; delegates are refused. For example List&lt;int&gt; passes, while
		/// Dictionary&lt;string,int&gt; fails because its definition lies in another assembly.
		/// </summary>
		private static bool isAllowed(System.Type type) {
			if (type.IsArray) {
				return isAllowed (type.GetElementType ());
			}

			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) {
				return true;
			}

			if (typeof(System.Delegate).IsAssignableFrom (type)) {
				return false;
			}

			if (type.IsGenericType) {
				System.Type definition = type.GetGenericTypeDefinition ();

				if (definition != typeof(List<>) && definition.Assembly != typeof(PlayerData).Assembly) {
					return false;
				}

				foreach (System.Type argument in type.GetGenericArguments ()) {
					if (!isAllowed (argument)) {
						return false;
					}
				}

				return true;
			}

			return type.Assembly == typeof(PlayerData).Assembly;
		}
	}

	public void Load(string savename) {
		savename = "/" + savename;

		if (File.Exists(Application.persistentDataPath + savename)) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open (Application.persistentDataPath + savename, FileMode.Open);

			// A corrupt file or a refused type throws here; the file is closed either way.
			PlayerData data;
			try {
				data = (PlayerData)bf.Deserialize(file);
			} finally {
				file.Close ();
			}

			// StartCoroutine runs the fader up to its first yield, inside the first fade loop, so
			// the Database lists below are replaced before the scene loads; a saved id of -1 only
			// logs, and the lists are still replaced.
			LevelLoader.core.load (data.saveLevel, true, data);

			//journal
			Database.core.quests = data.quests;
			Database.core.journal = data.journal;

			//inventory data assign
			Database.core.items = data.items;
			Database.core.entities = data.entities;

		}
	}

	/// <summary>
	/// The file is created only once the data is gathered, so a failure there leaves an older save as
	/// it was.
	/// </summary>
	public void Save(string filename) {
		BinaryFormatter bf = new BinaryFormatter();

		PlayerData data = new PlayerData();

		data.quests = Database.core.quests;
		data.journal = Database.core.journal;

		data.items = Database.core.items;
		data.entities = Database.core.entities;

		data.saveLevel = SupportFunctions.core.findIdByBuildSettingsIndex(SceneManager.GetActiveScene().buildIndex);

		Vector3 playerPos = GameObject.FindWithTag ("Player").transform.position;
		data.player_x = playerPos.x;
		data.player_y = playerPos.y;

		FileStream file = File.Create(Application.persistentDataPath + "/" + filename);

		try {
			bf.Serialize (file, data);
		} finally {
			file.Close ();
		}
	}

}
