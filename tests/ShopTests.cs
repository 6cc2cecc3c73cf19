/*
 * Checks the shop, the money display and coin pickup through PoolManager. The constructor builds a
 * Shop, a collider tagged Player and a MyGame that holds that player. It also makes an inactive
 * Coin prefab whose coinFx is an inactive effect, and that effect records the last instance
 * enabled. Coins are spawned from that prefab, triggered with SendMessage and watched as frames
 * advance.
 */
using System.IO;
using DRASALIO;
using GameCore.ShopSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
    /// <summary>Records the coin effects that the pool spawns.</summary>
    private class Effect : MonoBehaviour
    {
        /// <summary>
        /// Static, so each OnEnable of a pooled effect copy overwrites it, and the pickup test
        /// reads it right after the pickup.
        /// </summary>
        public static Effect last;
        void OnEnable() => last = this;
    }

    private readonly Collider player;
    private readonly Transform coin;

    public ShopTests()
    {
        new GameObject("Shop").AddComponent<Shop>();
        // Only a collider with this tag should pick up coins, as the first trigger in the pickup
        // test shows.
        player = new GameObject("Player") { tag = "Player" }.AddComponent<Collider>();
        new GameObject("MyGame").AddComponent<MyGame>().player = player.gameObject;
        var effect = Inactive("CoinFx").AddComponent<Effect>();
        var script = Inactive("Coin").AddComponent<CoinScript>();
        script.coinFx = effect.transform;
        coin = script.transform;
    }

    [Fact]
    public void FreePaidScriptHidesItsObjectInTheEditionItNames()
    {
        // In the paid edition an object whose typeOff is left at its default is hidden, while one
        // marked free stays active.
        Shop.instance.typeApp = Shop.TypeApp.paid;
        var paidOff = new GameObject().AddComponent<FreePaidScript>();
        var freeOff = Inactive();
        freeOff.AddComponent<FreePaidScript>().typeOff = Shop.TypeApp.free;
        freeOff.SetActive(true);
        Assert.False(paidOff.gameObject.activeSelf);
        Assert.True(freeOff.activeSelf);
    }

    [Fact]
    public void MoneyTextFollowsAddMoneyAndOnlyASavingAddReachesTheFile()
    {
        var go = Inactive();
        var text = go.AddComponent<Text>();
        go.AddComponent<MoneyText>();
        go.SetActive(true);
        Assert.Equal("0", text.text);

        Shop.AddMoney(5, true);
        Shop.AddMoney(1, false);
        Assert.Equal("6", text.text);
        Assert.Contains("money\t5", File.ReadAllText("PlayerPrefs.txt"));
    }

    [Fact]
    public void ScriptableShopItemListHoldsShopItems()
    {
        var list = ScriptableObject.CreateInstance<ScriptableShopItemList>();
        list.data.Add(new ShopItem());
        Assert.Single(list.data);
    }

    [Fact]
    public void PlayerPicksUpCoinWhichGoesBackToThePool()
    {
        var spawned = PoolManager.SpawnInPool(coin, new Vector3(1, 0, 0), Quaternion.identity);
        // A collider without the Player tag must leave the coin active and the money at 0.
        spawned.gameObject.SendMessage("OnTriggerEnter", new GameObject().AddComponent<Collider>());
        Assert.True(spawned.gameObject.activeSelf);
        Assert.Equal(0, Shop.money);

        // A pickup deactivates the coin, adds 1 money and enables an effect at the coin's x of 1.
        // The next spawn must reuse the same instance and move it to x 2.
        spawned.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.False(spawned.gameObject.activeSelf);
        Assert.Equal(1, Shop.money);
        Assert.True(Effect.last.gameObject.activeSelf);
        Assert.Equal(1, Effect.last.transform.position.x);
        Assert.Same(spawned, PoolManager.SpawnInPool(coin, new Vector3(2, 0, 0), Quaternion.identity));
        Assert.Equal(2, spawned.position.x);

        // A coin made with Instantiate instead of the pool is still deactivated on pickup, but it
        // must not be handed out by the next spawn.
        var placed = Object.Instantiate(coin, new Vector3(), Quaternion.identity);
        placed.gameObject.SetActive(true);
        placed.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.False(placed.gameObject.activeSelf);
        Assert.NotSame(placed, PoolManager.SpawnInPool(coin, new Vector3(), Quaternion.identity));
    }

    [Fact]
    public void FarCoinIsDespawnedEveryTwoSecondsAndChecksAgainOnlyOnceRespawned()
    {
        // Far coins are checked every 2 s: at 1.9 s the coin at x 301 is still active and by 2.1 s
        // it is gone, while the one at x 1 stays.
        var near = PoolManager.SpawnInPool(coin, new Vector3(1, 0, 0), Quaternion.identity);
        var far = PoolManager.SpawnInPool(coin, new Vector3(301, 0, 0), Quaternion.identity);
        FrameLoop.Run(1.9f);
        Assert.True(far.gameObject.activeSelf);
        FrameLoop.Run(0.2f);
        Assert.False(far.gameObject.activeSelf);
        Assert.True(near.gameObject.activeSelf);

        // It is respawned at 3.1 s. It must survive until 5.0 s and be gone by 5.2 s, so its 2 s
        // count starts again at the respawn rather than at the 4 s mark.
        FrameLoop.Run(1);
        Assert.Same(far, PoolManager.SpawnInPool(coin, new Vector3(500, 0, 0), Quaternion.identity));
        FrameLoop.Run(1.9f);
        Assert.True(far.gameObject.activeSelf);
        FrameLoop.Run(0.2f);
        Assert.False(far.gameObject.activeSelf);
    }
}
