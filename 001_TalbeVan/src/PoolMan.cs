using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Object pool keyed by prefab name. Spawn hands out a despawned copy of that name (taking it off
/// any parent it was left under) or one switched off at the root, or makes one from Resources/Prefabs/Pool/&lt;name&gt;; the copy
/// keeps the name exactly, is placed, then activated, so its OnEnable runs on every spawn and
/// reads the new position. Despawn deactivates it where it is.
/// </summary>
public class PoolMan : MonoSingleton<PoolMan>
{
	const string PREFAB_FOLDER = "Prefabs/Pool/";

	// Static, so the pool outlives a scene reload; the reload destroys the copies, and those are
	// dropped before a spawn looks at the list.
	private static Dictionary<string, List<GameObject>> _pool = new Dictionary<string, List<GameObject>>();
	// Times each copy (by instance id) has been spawned, so a delayed despawn spares a later spawn.
	private static Dictionary<int, int> _spawnCounts = new Dictionary<int, int>();
	// The copies (by instance id) that are free to hand out: made, or despawned, and not yet spawned.
	private static HashSet<int> _free = new HashSet<int>();

	/// <summary>
	/// The pool is ready at once: it makes each copy on its first spawn.
	/// </summary>
	public IEnumerator InitializeCoroutine () {
		yield break;
	}

	public static GameObject Spawn (string name, Vector3 pos) {
		return Spawn(name, pos, Quaternion.identity);
	}

	/// <summary>
	/// An all-zero rotation (new Quaternion(), default(Quaternion)) counts as no rotation. A name
	/// with no prefab logs an error and gives null.
	/// </summary>
	public static GameObject Spawn (string name, Vector3 pos, Quaternion rot) {
		GameObject go = null;
		foreach (GameObject copy in Copies(name)) {
			// Despawned, or switched off at the root by its own code (a bullet that hit).
			if (_free.Contains(copy.GetInstanceID()) || (!copy.activeSelf && copy.transform.parent == null)) {
				go = copy;
				break;
			}
		}
		if (go == null)
			go = Create(name);
		if (go == null)
			return null;

		GameObject prefab = Resources.Load<GameObject>(PREFAB_FOLDER + name);
		if (prefab != null)
			go.transform.localScale = prefab.transform.localScale;
		go.transform.position = pos;
		go.transform.rotation = (rot.x == 0 && rot.y == 0 && rot.z == 0 && rot.w == 0) ? Quaternion.identity : rot;

		int id = go.GetInstanceID();
		_free.Remove(id);
		if (go.transform.parent != null)
			go.transform.SetParent(null, true);
		_spawnCounts[id] = _spawnCounts[id] + 1;
		go.SetActive(true);
		return go;
	}

	public static T Spawn<T> (string name, Vector3 pos) where T : Component {
		return Spawn<T>(name, pos, Quaternion.identity);
	}

	public static T Spawn<T> (string name, Vector3 pos, Quaternion rot) where T : Component {
		GameObject go = Spawn(name, pos, rot);
		return go == null ? null : go.GetComponent<T>();
	}

	/// <summary>
	/// What is parented under it stays there; a pooled child is handed out again only once it is
	/// despawned itself.
	/// </summary>
	public static void Despawn (GameObject go) {
		if (go == null)
			return;
		go.SetActive(false);
		if (IsPooled(go))
			_free.Add(go.GetInstanceID());
	}

	/// <summary>
	/// Skipped if the object was despawned and spawned again meanwhile. The wait is in game time.
	/// </summary>
	public static void DespawnAfterDelay (GameObject go, float delay) {
		if (go == null)
			return;
		instance.StartCoroutine(DespawnLater(go, SpawnCount(go), delay));
	}

	static IEnumerator DespawnLater (GameObject go, int spawnCount, float delay) {
		yield return new WaitForSeconds(delay);
		if (go != null && SpawnCount(go) == spawnCount)
			Despawn(go);
	}

	/// <summary>
	/// The live copies of a name; copies destroyed by a scene reload are dropped here.
	/// </summary>
	static List<GameObject> Copies (string name) {
		List<GameObject> copies;
		if (!_pool.TryGetValue(name, out copies)) {
			copies = new List<GameObject>();
			_pool[name] = copies;
		}
		for (int i = copies.Count - 1; i >= 0; i--) {
			if (copies[i] == null) {
				_spawnCounts.Remove(copies[i].GetInstanceID());
				_free.Remove(copies[i].GetInstanceID());
				copies.RemoveAt(i);
			}
		}
		return copies;
	}

	/// <summary>
	/// A new inactive copy at the root: the prefab is switched off while it is copied, so the copy
	/// wakes (Awake, OnEnable) only once it is named and placed.
	/// </summary>
	static GameObject Create (string name) {
		GameObject prefab = Resources.Load<GameObject>(PREFAB_FOLDER + name);
		if (prefab == null) {
			Debug.LogError("PoolMan: no prefab named \"" + name + "\" at Resources/" + PREFAB_FOLDER + name);
			return null;
		}
		bool prefabActive = prefab.activeSelf;
		prefab.SetActive(false);
		GameObject go = (GameObject)Instantiate(prefab);
		prefab.SetActive(prefabActive);
		go.name = name;
		Copies(name).Add(go);
		_spawnCounts[go.GetInstanceID()] = 0;
		_free.Add(go.GetInstanceID());
		return go;
	}

	static bool IsPooled (GameObject go) {
		return _spawnCounts.ContainsKey(go.GetInstanceID());
	}

	static int SpawnCount (GameObject go) {
		int count;
		return _spawnCounts.TryGetValue(go.GetInstanceID(), out count) ? count : 0;
	}
}
