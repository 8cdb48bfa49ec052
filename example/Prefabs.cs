// The prefabs: built in code once per Boot, as the engine would load them from prefab files, and kept for every scene.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Scenes;

public static class Prefabs
{
    /// <summary>
    /// One prefab per character, in the order NORMAL to NOMOUTH from ENUM_CHARACTER; SHEEP has
    /// none. Scene 0 gives GameModeSave a copy of this array.
    /// </summary>
    public static GameObject[] Players;
    public static GameObject Ring, TeachRing, ChangeItem, RewardItem, TimeItem, CandyItem, DoubleItem, ShieldItem,
        BombItem, SkyTile, EggItem, HitEffect;

    /// <summary>
    /// Keyed on Players alone, because Clear resets only Players; the next BuildAll overwrites the
    /// other fields.
    /// </summary>
    public static bool Built => Players != null;

    /// <summary>Forgets the prefabs, so the next Boot builds new ones.</summary>
    public static void Clear() => Players = null;

    public static void BuildAll()
    {
        // Built before the players because Player stores HitEffect into each
        // PlayerController.hitPrefab; building it later would leave those references null.
        HitEffect = Make(Sprite("Hit", true));
        Players = new[]
        {
            Player("ChaNormal", ENUM_CHARACTER.NORMAL), Player("ChaPirate", ENUM_CHARACTER.PIRATE),
            Player("ChaWarrior", ENUM_CHARACTER.WARRIOR), Player("ChaNinja", ENUM_CHARACTER.NINJA),
            Player("ChaPanda", ENUM_CHARACTER.PANDA), Player("ChaNoMouth", ENUM_CHARACTER.NOMOUTH)
        };
        // The two rings have the same pieces and colliders and differ only in their object name.
        Ring = MakeRing("Circle");
        TeachRing = MakeRing("TeachCircle");

        // This prop has an Animator both on itself and on its Ripple child.
        GameObject change = Pickup("ChangeProp");
        change.AddComponent<Animator>();
        Obj("Ripple", change.transform).AddComponent<Animator>();
        change.AddComponent<ChangeProp>();
        ChangeItem = Make(change);
        GameObject reward = Pickup("RewardProp");
        Obj("Ding", reward.transform).AddComponent<Animator>();
        reward.AddComponent<RewardProp>();
        RewardItem = Make(reward);
        // AddComponent returns the new script, and .gameObject leads back to the object that Make
        // registers.
        TimeItem = Make(Pickup("TimeProp").AddComponent<TimeProp>().gameObject);
        CandyItem = Make(Pickup("SandyProp").AddComponent<SandyProp>().gameObject);
        DoubleItem = Make(Pickup("DoubleProp").AddComponent<DoubleProp>().gameObject);
        ShieldItem = Make(Pickup("ShieldProp").AddComponent<ShieldProp>().gameObject);
        // The bomb is an animated sprite without the trigger collider that Pickup gives the other
        // props.
        BombItem = Make(Sprite("BombProp", true).AddComponent<BombProp>().gameObject);
        SkyTile = Make(Sprite("Sky", false));
        EggItem = Make(Sprite("Egg", false).AddComponent<Egg>().gameObject);
    }

    // A player: waits unsimulated until the first tap; child 0 the shield, child 1 the candy form.
    static GameObject Player(string name, ENUM_CHARACTER character)
    {
        GameObject go = Sprite(name, true);
        go.tag = "Player";
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 1.5f;
        // With simulation off, gravity and collisions have no effect on the player until something
        // turns simulation on.
        body.simulated = false;
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        PlayerController pc = go.AddComponent<PlayerController>();
        pc.character = character;
        pc.hitPrefab = HitEffect;
        // Creation order fixes the child indices, so adding another child before these would shift
        // the shield and candy forms.
        Sprite("Shield", false, go.transform).SetActive(false);
        GameObject candy = Sprite("Candy", false, go.transform);
        candy.SetActive(false);
        if (character == ENUM_CHARACTER.PIRATE)
        {
            // The four sprites follow the same colour order as the ring pieces: Green, Red,
            // Yellow, Blue.
            candy.AddComponent<PirateSprite>().sprites = new[] { new Sprite("PirateGreen"), new Sprite("PirateRed"),
                new Sprite("PirateYellow"), new Sprite("PirateBlue") };
        }
        return Make(go);
    }

    // A ring of radius 5: four colour pieces (layer 8), each a quarter arc of small colliders.
    static GameObject MakeRing(string name)
    {
        // The ring root has no sprite of its own; its four colour pieces are its children.
        GameObject ring = Obj(name);
        var colliders = new List<Collider2D>();
        // The index also sets each piece's quarter, counterclockwise from +x: Green covers 0 to 90
        // degrees, Red 90 to 180, Yellow 180 to 270, Blue 270 to 360.
        string[] colours = { "Green", "Red", "Yellow", "Blue" };
        for (int i = 0; i < colours.Length; i++)
        {
            GameObject piece = Sprite(colours[i], false, ring.transform);
            piece.tag = colours[i];
            piece.layer = 8;
            for (int k = 0; k < 8; k++)
            {
                // The centre of the k-th of eight 11.25-degree slices. For Red (i=1) with k=0 this
                // is 90 + 5.625 = 95.625 degrees, converted to radians.
                double angle = (i * 90 + (k + 0.5) * 90 / 8) * Math.PI / 180;
                CircleCollider2D c = piece.AddComponent<CircleCollider2D>();
                c.radius = 0.35f;
                // Each collider sits on a circle of radius 5 around the piece, which Sprite places
                // at the ring's origin.
                c.offset = new Vector2(5 * (float)Math.Cos(angle), 5 * (float)Math.Sin(angle));
                colliders.Add(c);
            }
        }
        // All 32 colliders go into one array, eight per piece in colour order. Host's ring summary
        // reads them back through Circle.Colliders.
        Set(ring.AddComponent<Circle>(), "colliders", colliders.ToArray());
        return Make(ring);
    }

    // A prop the player picks up by touching it: a sprite with a trigger collider.
    static GameObject Pickup(string name)
    {
        GameObject go = Sprite(name, false);
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = 0.5f;
        // A trigger reports overlaps without physically blocking the player.
        c.isTrigger = true;
        return go;
    }

    static GameObject Sprite(string name, bool animated, Transform parent = null)
    {
        GameObject go = Obj(name, parent);
        // The sprite takes the object's name.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        if (animated) go.AddComponent<Animator>();
        return go;
    }

    static GameObject Make(GameObject root)
    {
        // The object is registered with the engine and returned unchanged, so the field refers to
        // the registered prefab.
        EngineHost.MakePrefab(root);
        return root;
    }
}
