using UnityEngine;

namespace DRASALIO  {
	/// <summary>
	/// The game's scene object that holds the player.
	/// </summary>
	public class MyGame : MonoBehaviour {
		public static MyGame instance;
		public GameObject player;

		void Awake () {
			instance = this;
		}
	}
}
