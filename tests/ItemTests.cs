using System.Collections.Generic;
using System.Linq;
using Com.Mod.ThumbRun.Misc.Application;
using UnityEngine;
using Xunit;

/// <summary>
/// ItemManager's jobs on the player and the five recruited replayers, all at the player's side
/// until a test moves them.
/// </summary>
public class ItemTests : SceneTest
{
    private readonly ItemManager _items;
    private readonly PlayerManager _player;
    private readonly List<Replayer> _replayers;
    private readonly List<int> _got = new List<int>();
    private readonly List<int> _destroyed = new List<int>();

    public ItemTests()
    {
        BuildPlay(RaceMode.mode.SINGLE);
        Run(3.1f);
        _items = Get<ItemManager>("player");
        _player = Get<PlayerManager>("player");
        _replayers = Get<RaceParticipationManager>("participants").GetReplayerList().Cast<Replayer>().ToList();
        _items.ItemGot += id => _got.Add(id);
        _items.ItemDestroyed += id => _destroyed.Add(id);
    }

    private static T Item<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    private void PlaceReplayers(params float[] distances)
    {
        for (int i = 0; i < _replayers.Count; i++)
        {
            _replayers[i].transform.localPosition = new Vector3(distances[i], 0f, 0f);
        }
    }

    private bool[] Swooned()
    {
        return _replayers.Select(r => r.IsSwoon()).ToArray();
    }

    [Fact]
    public void SetItemHandsOverTheBonusAndRefusesASecondItem()
    {
        Bomb bomb = Item<Bomb>();
        _items.SetBombAdditionalAttackArea(3f);
        _items.ItemGot += id => Assert.Equal(3f, (float)Field(bomb, "_additionalAttackArea"));

        Assert.True(_items.SetItem(bomb));
        Assert.False(_items.SetItem(Item<Missile>()));
        Assert.Equal(new[] { 5 }, _got);
        Assert.Same(_player.transform, bomb.transform.parent);

        PlaceReplayers(7f, 9f, 30f, 30f, 30f);
        _items.UseItem();
        Assert.Equal(new[] { true, false, false, false, false }, Swooned());
    }

    [Fact]
    public void MissileSwoonsTheNearestReplayerAfterItsFlight()
    {
        PlaceReplayers(30f, 10f, 20f, 40f, 50f);
        _items.SetItem(Item<Missile>());
        _items.UseItem();

        Assert.False(_items.HasItem());
        Run(0.45f);
        Assert.DoesNotContain(true, Swooned());
        Run(0.1f);
        Assert.Equal(new[] { false, true, false, false, false }, Swooned());
    }

    [Fact]
    public void MissileWithASpeedBonusHitsSooner()
    {
        PlaceReplayers(30f, 10f, 20f, 40f, 50f);
        _items.SetMissileAdditionalSpeed(20f);
        _items.SetItem(Item<Missile>());
        _items.UseItem();
        _items.DestroyItem();

        Run(0.3f);
        Assert.True(_replayers[1].IsSwoon());
    }

    [Fact]
    public void MissileWithEveryReplayerSwoonedFiresAtNothing()
    {
        _replayers.ForEach(r => r.Swoon(5f));
        _items.SetItem(Item<Missile>());
        _items.UseItem();

        Assert.Contains("Missile - No target", Output);
    }

    [Fact]
    public void BombSwoonsTheReplayersInRangeOnly()
    {
        PlaceReplayers(1f, 5f, 5.5f, 30f, 2f);
        _items.SetItem(Item<Bomb>());
        _items.UseItem();

        Assert.Equal(new[] { true, true, false, false, true }, Swooned());
    }

    [Fact]
    public void BoostEndsAfterItsTime()
    {
        _items.SetBoostAdditionalTime(1f);
        _items.SetItem(Item<Boost>());
        _items.UseItem();

        Assert.Contains("PlayerManager - Boost 4s", Output);
        Run(3.9f);
        Assert.DoesNotContain("Boost End", Output);
        Run(0.2f);
        Assert.Contains("Boost End", Output);
    }

    [Fact]
    public void DestroyItemReportsTheHeldIdAndRemovesTheItem()
    {
        ShieldS shield = Item<ShieldS>();
        _items.SetItem(shield);
        _items.DestroyItem();
        Boost boost = Item<Boost>();
        _items.SetItem(boost);
        _items.UseItem();
        _items.DestroyItem();

        Assert.Equal(new[] { 3, -1 }, _destroyed);
        Assert.False(shield.gameObject);
        Assert.False(boost.gameObject);
    }

    [Fact]
    public void TrapSpringsAfterItsWarningTime()
    {
        PlaceReplayers(1f, 1.5f, 3f, 30f, 30f);
        _items.SetItem(Item<Trap>());
        _items.UseItem();
        _items.DestroyItem();

        Run(0.9f);
        Assert.DoesNotContain(true, Swooned());
        Run(0.2f);
        Assert.Equal(new[] { true, true, false, false, false }, Swooned());
        Assert.True(_player.IsSwoon());
        Assert.Null(GameObject.Find("DroppedTrap"));
    }

    [Fact]
    public void ShieldedPlayerIsSparedByATrap()
    {
        _items.SetItem(Item<ShieldS>());
        _items.UseItem();
        _items.DestroyItem();
        _items.SetItem(Item<Trap>());
        _items.UseItem();
        Run(1.1f);

        Assert.False(_player.IsSwoon());
        Assert.True(_replayers[0].IsSwoon());
    }

    [Fact]
    public void PrepareRaceRemovesAnArmedTrap()
    {
        _items.SetItem(Item<Trap>());
        _items.UseItem();
        Get<RaceManager>("race").PrepareRace();
        Run(1.5f);

        Assert.Null(GameObject.Find("DroppedTrap"));
        Assert.DoesNotContain(true, Swooned());
    }
}
