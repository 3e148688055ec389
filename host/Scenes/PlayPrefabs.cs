/*
 * Play's prefabs (item tiers per type, pets, the star, the goblin bag, effects, damage numbers,
 * flying coins and diamonds) and the equipment managers that make and merge them.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static partial class PlayScene
    {
        /// <summary>
        /// Builds the pooled prefabs the GameManager spawns during play: effects, damage numbers,
        /// flying coins and diamonds, and the goblin bag. It also fills the four equipment managers
        /// and the star manager with one prefab per tier. Effect is the shared base: it tags an
        /// object for pooling, adds an AniEvent wired to the game manager and player, and registers
        /// an end event on the animator, and DamageText builds on it. Item and Pet give each tier
        /// its power and its links back to the managers, so a clicked or fighting object can reach
        /// them. Equips reads the equipment managers, states and books that Build creates before it
        /// runs.
        /// </summary>
        static void Prefabs()
        {
            _gm._boomPrefab = Effect("Boom");
            _gm._makeSavePrefab = Effect("MakeSave");
            _gm._makeFastPrefab = new[] { Effect("MakeFast1"), Effect("MakeFast2") };
            _gm._bonusStarPrefab = Effect("BonusStar");
            _gm._makeStarPrefab = Effect("MakeStar");
            _gm._combineStarPrefab = Effect("CombineStar");
            _gm._hitPrefab = Effect("Hit");
            // At places the prefab at a fixed offset, so the effect appears over the fight; skull
            // and level-up use their own offsets.
            _gm._lightningPrefab = Effect("LightningFx").At(2f, 4f);
            // The critical lightning ends with LightningBestAttackEnd after 1.5 instead of
            // returning to the pool after 0.5.
            _gm._criLightningPrefab = Effect("BestLightning", "", "LightningBestAttackEnd", 1.5f).At(2f, 4f);
            _gm._dieSmokePrefab = Effect("DieSmoke", "Smoke").At(2f, 4f);
            _gm._skullPrefab = Effect("Skull", "Skull").At(2f, 4.5f);
            _gm._lvUpPrefab = Effect("LvUpFx").At(-1f, 4f);
            _gm._dmgPrefab = DamageText("DmgText");
            _gm._criDmgPrefab = DamageText("CriDmgText");
            // Two flying coins (type 0) and two flying diamonds (type 1), each built separately.
            _gm._boxCoinPrefab = Many(2, i => Flying("FlyingCoin", 0).At(-2f, 8f));
            _gm._diamondPrefab = Many(2, i => Flying("FlyingDiamond", 1).At(0f, 8f));

            GameObject bag = Obj("GoblinBag", null);
            bag.tag = "ObjPool";
            bag.AddComponent<SpriteRenderer>().sprite = Sprite("GoblinBag");
            // The collider gives the bag a 0.5 radius hit area for MouseEventGobline's clicks.
            bag.AddComponent<CircleCollider2D>().radius = 0.5f;
            MouseEventGobline gobline = bag.AddComponent<MouseEventGobline>();
            gobline._gameManager = _gm;
            gobline._popUpManager = _popUp;
            gobline._equipStar = _equipStar;
            _gm._goblineBagPrefab = Prefab(bag);
        }

        /// <summary>A pooled effect that plays and goes back to the pool (or calls its end event).</summary>
        static GameObject Effect(string name, string trigger = "", string endEvent = "DestroyAniEvent", float time = 0.5f)
        {
            GameObject go = Obj(name, null);
            go.tag = "ObjPool";
            AniEvent e = go.AddComponent<AniEvent>();
            e._gameManager = _gm;
            e._playerState = _player;
            // The end event is registered on the default state ("") and, when a trigger is given,
            // also on that trigger's state with the same time. For example, DieSmoke with "Smoke"
            // gets DestroyAniEvent at 0.5 on both.
            Animator a = go.AddComponent<Animator>().On("", time, e, endEvent);
            if (trigger.Length > 0) a.On(trigger, time, e, endEvent);
            return Prefab(go);
        }

        static GameObject DamageText(string name)
        {
            // Damage numbers stay for 0.8 instead of the default 0.5, and TextMove moves them at
            // speed 1 while they last.
            GameObject go = Effect(name, "", "DestroyAniEvent", 0.8f);
            go.GetComponent<AniEvent>()._dmgText = Text(name + "Value", go.transform);
            go.AddComponent<TextMove>()._moveSpeed = 1f;
            return go;
        }

        /// <summary>A coin (0) or diamond (1) flying to its counter; the last one updates it.</summary>
        static GameObject Flying(string name, int type)
        {
            GameObject go = Obj(name, null);
            go.tag = "ObjPool";
            AniEvent e = go.AddComponent<AniEvent>();
            e._gameManager = _gm;
            e._soundManager = _sound;
            // The type is stored in _hammerType; 0 marks a coin and 1 a diamond.
            e._hammerType = type;
            // Both moves play ItemSound or GetItem at 0.6; only the LastMove state ends with
            // GetItem.
            go.AddComponent<Animator>().On("Move", 0.6f, e, "ItemSound").On("LastMove", 0.6f, e, "GetItem");
            return Prefab(go);
        }

        static void Equips()
        {
            // t follows _typeNames, so index 0 is Sword and index 3 is Pet; _equips[3] is the
            // EquipPet that Build created.
            for (int t = 0; t < 4; t++)
            {
                EquipWeapon equip = _equips[t];
                equip._weaponBook = _books[t];
                equip._equipStar = _equipStar;
                equip._maxTearLevel = Tiers;
                equip._maxMakeTearLevel = 1;
                equip._defaultTearLevel = 1;
                equip._maxMakeTearPower = 1;
                equip._combineStarRate = 20;
                // Copies t into a local, so each lambda below reads its own type rather than the
                // loop variable.
                int type = t;
                // Tier n + 1 runs from 1 to Tiers, so _objects[0] is tier 1.
                equip._objects = Many(Tiers, n => Item(type, n + 1));
                // Name texts such as "Sword 1" go under the inactive _names holder.
                equip._objectsName = Many(Tiers, n => Text(_typeNames[type] + "Name" + (n + 1), _names, _typeNames[type] + " " + (n + 1)));
                _states[t]._wUpgrade = new WarriorUpgrade_Level[2];
            }

            // The cast holds because Build creates slot 3 with Equip<EquipPet, PlayerPtState>.
            EquipPet pet = (EquipPet)_equips[3];
            pet._petForder = Obj("Pets", _field).transform;
            // Five slots each: x = -2.5 - 0.6i runs from -2.5 to -4.9, ground at y 3.6 and sky at
            // y 5.
            pet._petGroundPos = Many(5, i => Obj("PetGround" + i, _field).At(-2.5f - 0.6f * i, 3.6f).transform);
            pet._petSkyPos = Many(5, i => Obj("PetSky" + i, _field).At(-2.5f - 0.6f * i, 5f).transform);
            pet._pets = Many(Tiers, n => Pet(n + 1));
            pet._petImages = Many(Tiers, n => Sprite("Pet " + (n + 1)));
            pet._maxPutPetNum = 1;
            ((PlayerPtState)_states[3])._bonus = 1;

            GameObject star = Obj("Star", null);
            // The Star tag and the 0.5 collider let MouseEventStar take clicks on the one star
            // prefab.
            star.tag = "Star";
            star.AddComponent<SpriteRenderer>().sprite = Sprite("Star");
            star.AddComponent<CircleCollider2D>().radius = 0.5f;
            MouseEventStar mouse = star.AddComponent<MouseEventStar>();
            mouse._equip = _equipStar;
            mouse._gameManager = _gm;
            mouse._popUpManager = _popUp;
            _equipStar._objects = new[] { Prefab(star) };
            _equipStar._maxTearLevel = Tiers;
            // Two bonus counters start at zero.
            _equipStar._bonusStar = new int[2];
            _equipStar._wBook = _books;
        }

        static GameObject Item(int type, int tier)
        {
            // The object name drops the space ("Sword3"), while the sprite name keeps it ("Sword
            // 3").
            string name = _typeNames[type] + tier;
            GameObject go = Obj(name, null);
            go.tag = "Equip";
            go.AddComponent<SpriteRenderer>().sprite = Sprite(_typeNames[type] + " " + tier);
            go.AddComponent<CircleCollider2D>().radius = 0.5f;
            // Pet items get an extra Body child; the other three types don't.
            if (type == 3) Obj("Body", go.transform);
            MouseEventEquip mouse = go.AddComponent<MouseEventEquip>();
            mouse._typeNum = type;
            mouse._tearLevel = tier;
            // Power doubles with each tier: tier 1 gives 1, tier 5 gives 16, and tier 40 gives
            // 2^39. It is a double, so high tiers don't overflow an int.
            mouse._power = System.Math.Pow(2, tier - 1);
            mouse._equip = _equips[type];
            mouse._gameManager = _gm;
            mouse._popUpManager = _popUp;
            return Prefab(go);
        }

        /// <summary>A fighting pet: odd tiers stand on the ground, even ones fly.</summary>
        static GameObject Pet(int tier)
        {
            GameObject go = Obj("PetFighter" + tier, null);
            // Tier 1 stands on the ground (PetGround) and tier 2 flies (PetSky); this matches the
            // two slot rows above.
            go.tag = tier % 2 == 1 ? "PetGround" : "PetSky";
            Pet pet = go.AddComponent<Pet>();
            pet._PlayerPtState = (PlayerPtState)_states[3];
            pet._playerState = _player;
            pet._tearLevel = tier;
            // The delay cycles with tier % 3: 1 gives 2.3, 2 gives 1.84 and 0 gives 2.76. For
            // example, tier 4 gives 4 % 3 = 1, so 2.3.
            pet._delayTime = tier % 3 == 0 ? 2.76f : tier % 3 == 1 ? 2.3f : 1.84f;
            pet._power = System.Math.Pow(2, tier - 1);
            // Idle starts shown and AttackPose hidden; the attack object also starts hidden.
            pet._petAniObject = new[] { Obj("Idle", go.transform), Obj("AttackPose", go.transform, false) };
            pet._petAttack = Obj("PetAttack", go.transform, false);
            PetAttackMove move = pet._petAttack.AddComponent<PetAttackMove>();
            move._pet = pet;
            move._moveSpeed = 10f;
            // PetAttackMove gets the pet's own transform as its origin and a speed of 10.
            move._oriPos = go.transform;
            return Prefab(go);
        }
    }
}
