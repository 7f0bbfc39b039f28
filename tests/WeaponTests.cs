/*
 * Runs every weapon type through a small level built by Level: ground, camera, impact handler, an
 * ammo HUD wired into the game handler, one enemy with 100 hitpoints 1.5 to the right, and the
 * player with a pistol and three grenades. Make builds a weapon prefab with sprite, audio and
 * muzzle, and for bullet weapons a bullet, speed, range and 50 rounds; the kind switch adds each
 * special weapon's parts. Input goes through PFInput button states, held for a span with Hold or
 * for one frame with Press. Tests then read hitpoints, ammo, heat, saved values and HUD texts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The player's weapons fire from the player and hurt what they hit; damage, ammo, switching,
/// the loadout and the HUD that shows it.
/// </summary>
public class WeaponTests : GameTest
{
    UIAmmoHandler hud;
    GameObject enemy;

    /// <summary>
    /// A bare UI component on its own object, enough for the HUD and menu to write into.
    /// </summary>
    static T Ui<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    static Sprite Art() => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f));

    static void Hold(string button, float seconds)
    {
        // Releases and then steps once more so the release is seen before any later input.
        PFInput.setButtonState(button, true);
        EngineHost.Run(seconds);
        PFInput.setButtonState(button, false);
        EngineHost.Step();
    }

    /// <summary>
    /// One sixtieth of a second, about a single frame of input.
    /// </summary>
    static void Press(string button) => Hold(button, 1 / 60f);

    /// <summary>
    /// Plain bullets get Bullet and an effect handler; rockets only Explosion; grenades get
    /// Explosion, gravity, an explosive launcher script and an effect handler.
    /// </summary>
    static GameObject Projectile(string name, bool explodes, bool grenade = false)
    {
        GameObject go = EngineHost.Prefab(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(.2f, .2f);
        go.AddComponent<Rigidbody2D>().gravityScale = grenade ? 1 : 0;
        if (explodes) go.AddComponent<Explosion>();
        if (grenade) go.AddComponent<BulletLauncherGrenade>().explosive = true;
        else if (!explodes) go.AddComponent<Bullet>();
        if (!explodes || grenade) go.AddComponent<BulletEffectHandler>();
        return go;
    }

    static T Make<T>(string name) where T : Weapon
    {
        GameObject go = EngineHost.Prefab(name);
        go.AddComponent<SpriteRenderer>().sprite = Art();
        go.AddComponent<AudioSource>();
        T w = go.AddComponent<T>();
        w.identifier = name;
        w.baseDamage = 2;
        w.cooldown = .1f;
        w.muzzle = EngineHost.Prefab("Muzzle", go.transform).transform;
        // The muzzle sits 0.6 ahead of the weapon.
        w.muzzle.localPosition = new Vector3(.6f, 0, 0);
        if (w is WeaponBullet b)
        {
            b.bulletToShoot = Projectile("Bullet", false);
            b.bulletSpeed = 20;
            b.maxDistance = 20;
            b.fullAuto = true;
            b.maxAmmo = 50;
            // Max and current ammo both 50, so each bullet weapon starts full.
            b.Ammo = 50;
        }
        return w;
    }

    static Weapon Make(string kind)
    {
        switch (kind)
        {
            // Kinds without extra parts only change the component type; any other kind, such as
            // bullet, pistol or rifle, becomes a plain WeaponBullet.
            case "shotgun": return Make<WeaponShotgun>(kind);
            case "minigun": return Make<WeaponMinigun>(kind);
            case "sniper": return Make<WeaponSniper>(kind);
            case "knife": return Make<WeaponKnife>(kind);
            case "pixel": return Make<WeaponPixelblaster>(kind);
            case "rocket":
                WeaponRocketLauncher r = Make<WeaponRocketLauncher>(kind);
                r.bulletToShoot = Projectile("Rocket", true);
                r.bulletToShoot.AddComponent<Missile>();
                return r;
            case "nade":
                WeaponNadelauncher n = Make<WeaponNadelauncher>(kind);
                n.bulletToShoot = Projectile("Grenade", true, true);
                // A slow forward speed with some upward speed gives the grenade an arc.
                n.bulletSpeed = 8;
                n.upSpeed = 2;
                return n;
            case "flamer":
                WeaponFlamethrower f = Make<WeaponFlamethrower>(kind);
                f.flames = EngineHost.Prefab("Flames", f.transform).AddComponent<ParticleSystem>();
                return f;
            case "laser":
                WeaponLaser l = Make<WeaponLaser>(kind);
                // The beam starts hidden.
                l.gameObject.AddComponent<LineRenderer>().enabled = false;
                l.hitParticles = EngineHost.Prefab("Hit", l.transform).AddComponent<ParticleSystem>();
                // A reach of 10 covers the enemy 1.5 away.
                l.distance = 10;
                return l;
            case "chainsaw":
                WeaponChainsaw c = Make<WeaponChainsaw>(kind);
                GameObject area = EngineHost.Prefab("Area", c.transform);
                // A 1.5 square trigger centred 1 ahead, spanning 0.25 to 1.75 in front of the saw.
                area.transform.localPosition = new Vector3(1, 0, 0);
                BoxCollider2D box = area.AddComponent<BoxCollider2D>();
                box.size = new Vector2(1.5f, 1.5f);
                box.isTrigger = true;
                c.damageArea = area.AddComponent<DamageArea>();
                c.enemyContainer = EngineHost.Prefab("Held", c.transform);
                c.oneshotAudioSource = c.GetComponent<AudioSource>();
                // Heat rises almost at once and falls more slowly; the chainsaw test's timings
                // depend on these two values.
                c.heatIncreaseTime = .001f;
                c.heatDecreaseTime = .1f;
                return c;
            default: return Make<WeaponBullet>(kind);
        }
    }

    static ItemDamage Nade(int amount)
    {
        GameObject go = EngineHost.Prefab("Nades");
        go.AddComponent<SpriteRenderer>().sprite = Art();
        ItemDamage item = go.AddComponent<ItemDamage>();
        item.amount = amount;
        // Each use is expected to throw a copy of this, counted by its name later.
        item.thrownObject = EngineHost.Prefab("Thrown");
        item.thrownObject.AddComponent<Rigidbody2D>();
        return item;
    }

    /// <summary>
    /// A small level: camera, impact handler, ground, the ammo HUD, an enemy 1.5 ahead and the
    /// player with a pistol and grenades; the secondary slot is left to the test.
    /// </summary>
    PFPlayerController Level()
    {
        Boot();
        TestScene.Camera();
        new GameObject("Impacts").AddComponent<PFImpactHandler>();
        TestScene.Ground(new Vector2(0, -1), new Vector2(40, 1));
        hud = new GameObject("Hud").AddComponent<UIAmmoHandler>();
        hud.ammoPrimary = Ui<Text>();
        hud.ammoSecondary = Ui<Text>();
        hud.amountItem = Ui<Text>();
        hud.switchingWeaponText = Ui<Text>();
        hud.imgPrimary = Ui<Image>();
        hud.imgSecondary = Ui<Image>();
        hud.imgItem = Ui<Image>();
        // Weapons report ammo through this handler, so the HUD texts follow the player.
        PFGameHandler.instance.ammoHandler = hud;
        enemy = TestScene.Enemy(new Vector2(1.5f, 0));
        // Full 100 hitpoints make any hit show as a drop.
        enemy.GetComponent<Hitpoints>().hitpoints = 100;
        PFPlayerController player = TestScene.Player(Vector2.zero);
        player.primarySlot = Make("pistol");
        player.itemSlot = Nade(3);
        return player;
    }

    float EnemyHp => enemy.GetComponent<Hitpoints>().hitpoints;

    [Theory]
    [InlineData("bullet")] [InlineData("shotgun")] [InlineData("minigun")] [InlineData("sniper")]
    [InlineData("knife")] [InlineData("pixel")] [InlineData("rocket")] [InlineData("nade")]
    [InlineData("flamer")] [InlineData("laser")] [InlineData("chainsaw")]
    public void ThePlayerFiresEachWeaponAndHurtsTheEnemyButNotHimself(string kind)
    {
        PFPlayerController player = Level();
        // The pixel blaster spends pixel coins, so some are granted and the test checks they went
        // down.
        player.secondarySlot = Make(kind);
        SaveKeys.addPixelCoins(100);
        // One step lets the player equip before the switch is pressed.
        EngineHost.Step();
        Press("Switch");
        Hold("Shoot", 2);

        Assert.Same(player.getSecondaryWeapon(), player.CurrentWeapon);
        Assert.True(EnemyHp < 100, kind + " did no damage");
        // The player's hitpoints stay at 3: no weapon, the explosive ones included, may hurt its
        // owner.
        Assert.Equal(3f, player.GetComponent<Hitpoints>().hitpoints);
        if (kind == "pixel") Assert.True(SaveKeys.getPixelCoins() < 100);
    }

    [Fact]
    public void DamageScalesWithLevelAndBonusesForThePlayerAndWithDifficultyForEnemies()
    {
        PFPlayerController player = Level();
        player.secondarySlot = Make("knife");
        player.primarySlot.baseDamage = 10;
        // A cooldown of 5 s outlasts the 0.5 s hold, so the player and the shooter each fire
        // exactly once.
        player.primarySlot.cooldown = 5;
        SaveKeys.setItemLevel(player.primarySlot, 2);
        player.GetComponent<Hitpoints>().hitpoints = 100;
        PFGameHandler.instance.PLAYERDAMAGE_MODIFIER = 1;
        // Traced: level 2 gives 0.8 + 0.3 = 1.1, so 10 * 1.1 + 1 = 12, doubled to 24; the enemy's
        // 4 + 4 * 2 * 0.5 gives 8.
        PFGameHandler.instance.PLAYERDAMAGE_MULTIPLIER = 2;
        PFGameHandler.instance.globalDifficulty = 3;
        // An enemy 3 to the left fires at the player on its own.
        GameObject npc = TestScene.Enemy(new Vector2(-3, 0));
        PFNpcController shooter = npc.AddComponent<PFNpcController>();
        shooter.weaponAnchor = npc.transform;
        shooter.primarySlot = Make("rifle");
        shooter.primarySlot.npcDamage = 4;
        shooter.primarySlot.cooldown = 5;
        shooter.shootInput = true;
        EngineHost.Step();
        Hold("Shoot", .5f);

        // Player: (10 * (0.8 + 2 * 0.15) + 1) * 2; enemy: 4 + 4 * (3 - 1) * 0.5.
        Assert.Equal(100 - 24, EnemyHp, 3);
        Assert.Equal(100 - 8, player.GetComponent<Hitpoints>().hitpoints, 3);
    }

    [Fact]
    public void AnEmptyWeaponSavesItsAmmoAndSwitchesToTheOtherButNeverBackWhileEmpty()
    {
        PFPlayerController player = Level();
        WeaponSniper sniper = Make<WeaponSniper>("sniper");
        sniper.gameObject.AddComponent<ItemInfoAmmo>();
        // Equipping raises the game zoom from 1 to 1.5; leaving the sniper must put it back to 1.
        sniper.zoomOutAmmount = .5f;
        sniper.Ammo = 2;
        player.primarySlot = sniper;
        player.secondarySlot = Make("knife");
        EngineHost.Step();
        Assert.Equal(1.5f, PFGameHandler.instance.ZoomAmount);

        // One second of fire empties both rounds, saves 0 as the weapon's ammo and switches the
        // player to the knife.
        Hold("Shoot", 1);
        WeaponBullet held = (WeaponBullet)player.getPrimaryWeapon();
        Assert.Equal(0, held.Ammo);
        Assert.Equal(0, SaveKeys.getItemAmmo(held));
        Assert.Same(player.getSecondaryWeapon(), player.CurrentWeapon);
        Assert.Equal(1f, PFGameHandler.instance.ZoomAmount);

        // Switching back is refused while the primary is empty, even half a second later.
        Press("Switch");
        EngineHost.Run(.5f);
        Assert.Same(player.getSecondaryWeapon(), player.CurrentWeapon);
        Assert.Equal("0", hud.ammoPrimary.text);
        Assert.Equal("inf", hud.ammoSecondary.text);
    }

    [Fact]
    public void ASemiAutoWeaponFiresOncePerPressAndTheMinigunOnlyAfterItsCharge()
    {
        PFPlayerController player = Level();
        ((WeaponBullet)player.primarySlot).fullAuto = false;
        player.secondarySlot = Make("minigun");
        player.itemSlot = null;
        EngineHost.Step();
        // Held for 1 s, a semi-auto weapon fires once, using 1 of its 50 rounds.
        Hold("Shoot", 1);
        Assert.Equal(49, ((WeaponBullet)player.getPrimaryWeapon()).Ammo);

        // Without an item the item button does nothing, and a switch in the same frame still happens.
        PFInput.setButtonState("Item", true);
        Press("Switch");
        PFInput.setButtonState("Item", false);
        WeaponBullet minigun = (WeaponBullet)player.getSecondaryWeapon();
        // Two separate 0.3 s holds leave the ammo untouched while one 1 s hold fires, so the
        // charge takes longer than 0.3 s.
        Hold("Shoot", .3f);
        Hold("Shoot", .3f);
        Assert.Equal(50, minigun.Ammo);
        Hold("Shoot", 1);
        Assert.True(minigun.Ammo < 50);
    }

    [Fact]
    public void TheChainsawHeatsUpOverheatsAndCoolsDownByItsLevel()
    {
        PFPlayerController player = Level();
        player.secondarySlot = Make("chainsaw");
        // Level 2 gives a max heat of 130, checked once the saw is switched in.
        SaveKeys.setItemLevel(player.secondarySlot, 2);
        EngineHost.Step();
        Press("Switch");
        WeaponChainsaw saw = (WeaponChainsaw)player.getSecondaryWeapon();
        Assert.Equal(130, saw.maxHeat);

        // Half a second of sawing builds 20 to 40 heat; another half second idle cools it to 0.
        Hold("Shoot", .5f);
        Assert.InRange(saw.heat, 20, 40);
        EngineHost.Run(.5f);
        Assert.Equal(0, saw.heat);

        // Overheated at 130 after about 2.2 s; no new run while held, cooled 1.5 s later.
        Hold("Shoot", 3);
        Assert.Equal(130, saw.heat);
        // Within a second after release the heat is back to 0.
        EngineHost.Run(1);
        Assert.Equal(0, saw.heat);
    }

    [Fact]
    public void TheLoadoutWithItsModificationAndSavedAmmoReachesThePlayerTheHudAndTheMenu()
    {
        PFPlayerController player = Level();
        Sprite modded = Art();
        WeaponBullet rifle = Make<WeaponBullet>("rifle");
        rifle.maxAmmo = 10;
        rifle.gameObject.AddComponent<ItemInfoAmmo>();
        rifle.gameObject.AddComponent<ItemModifications>().sprites = new[] { modded };
        GameObject menu = new GameObject("MainUI");
        ItemContainer container = menu.AddComponent<ItemContainer>();
        // Together with the saved stat values 0.5 and 1, these turn maxAmmo 10 into 15 and base
        // damage 2 into 6.
        container.baseModifications = new[] { new ItemContainer.BaseModification { maxAmmoPerc = 2, maxDMGPerc = 3 } };
        menu.AddComponent<MainUIHandler>().itemContainer = container;
        PFSaveData.instance.saveValue("itemModification_rifle_stat0", .5f);
        PFSaveData.instance.saveValue("itemModification_rifle_stat1", 1f);
        // Piercing 2 goes through the Enemy layer only; bouncy 1 allows one bounce.
        PFSaveData.instance.saveValue("itemModification_rifle_piercing", 2);
        PFSaveData.instance.saveValue("itemModification_rifle_bouncy", 1);
        // Saved ammo of 7 is loaded instead of a full magazine.
        SaveKeys.saveItemAmmo(rifle, 7);
        LoadoutInfos loadout = new GameObject("Loadout").AddComponent<LoadoutInfos>();
        loadout.primaryWeapon = rifle;
        loadout.secondaryWeapon = Make("knife");
        loadout.item = Nade(2);
        LoadoutButtonImages buttons = menu.AddComponent<LoadoutButtonImages>();
        buttons.imgPrimary = Ui<Image>();
        buttons.imgSecondary = Ui<Image>();
        buttons.imgItem = Ui<Image>();
        // A tenth of a second lets the loadout equip the player and fill the menu buttons and the
        // HUD.
        EngineHost.Run(.1f);

        WeaponBullet held = (WeaponBullet)player.getPrimaryWeapon();
        Assert.Equal(15, held.maxAmmo);
        Assert.Equal(7, held.Ammo);
        Assert.Equal(6f, held.baseDamage);
        Assert.Equal(2, held.timesToPierce);
        Assert.Equal(1 << LayerMask.NameToLayer("Enemy"), (int)held.pierceLayers);
        Assert.Equal(1, held.timesToBounce);
        Assert.Same(modded, held.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(modded, buttons.imgPrimary.sprite);
        Assert.Same(loadout.secondaryWeapon.GetComponent<SpriteRenderer>().sprite, buttons.imgSecondary.sprite);
        Assert.Same(loadout.item.GetComponent<SpriteRenderer>().sprite, hud.imgItem.sprite);
        Assert.Equal("7", hud.ammoPrimary.text);
        Assert.Equal("2", hud.amountItem.text);

        // Each use throws one; with none left the item does nothing.
        Press("Item");
        // The third press has no item left: the text stays 0 and only two thrown objects exist.
        Press("Item");
        Press("Item");
        Assert.Equal("0", hud.amountItem.text);
        Assert.Equal(2, Object.FindObjectsOfType<Rigidbody2D>().Count(b => b.name.StartsWith("Thrown")));
    }
}
