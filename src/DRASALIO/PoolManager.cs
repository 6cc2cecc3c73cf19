using System.Collections.Generic;
using UnityEngine;

namespace DRASALIO  {
	/// <summary>
	/// Keeps despawned instances of each prefab and hands them out again before making new ones.
	/// </summary>
	public static class PoolManager {
		static readonly Dictionary<Transform, Stack<Transform>> pools = new Dictionary<Transform, Stack<Transform>> ();
		static readonly Dictionary<Transform, Transform> prefabs = new Dictionary<Transform, Transform> ();

		public static Transform SpawnInPool (Transform prefab, Vector3 position, Quaternion rotation) {
			Transform instance = null;
			if (pools.TryGetValue (prefab, out var pool)) {
				// Skips instances that were destroyed while they sat in the pool.
				while (!instance && pool.Count > 0) instance = pool.Pop ();
			}
			if (!instance) {
				instance = Object.Instantiate (prefab, position, rotation);
				prefabs [instance] = prefab;
			}
			instance.position = position;
			instance.gameObject.SetActive (true);
			return instance;
		}

		/// <summary>
		/// An instance that the pool did not spawn is only deactivated.
		/// </summary>
		public static void Despawn (Transform instance) {
			instance.gameObject.SetActive (false);
			if (prefabs.TryGetValue (instance, out var prefab)) {
				if (!pools.TryGetValue (prefab, out var pool)) pools [prefab] = pool = new Stack<Transform> ();
				if (!pool.Contains (instance)) pool.Push (instance);
			}
		}
	}
}
