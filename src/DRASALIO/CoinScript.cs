/*
 * A pooled coin that, on touching the player, spawns an optional effect, adds one money and
 * despawns; while enabled it also despawns itself once over 300 units from the player.
 */
using UnityEngine;

namespace DRASALIO  {
	public class CoinScript : MonoBehaviour {
		public Transform coinFx;
		public AudioClip coinSfx;

		Transform player{
			get { return MyGame.instance.player.transform; }
		}
		
		void OnEnable () {
			InvokeRepeating ("checkDistance", 2, 2);
		}
		
		void OnDisable() {
			// Without this, each re-enable from the pool would stack another repeating distance
			// check.
			CancelInvoke ();
		}
		
		void OnTriggerEnter(Collider other) {
			if(other.CompareTag("Player")){				
				if (coinFx) PoolManager.SpawnInPool (coinFx, transform.position, Quaternion.identity);
				GameCore.ShopSystem.Shop.AddMoney(1, false);
				PoolManager.Despawn (this.transform);
			}
		}
		
		void checkDistance () {
			if (player == null) return;
			
			if (Vector3.Distance (transform.position, player.position) > 300) {
				PoolManager.Despawn (this.transform);
			}
		}
		

	}
	
}
