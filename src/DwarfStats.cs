/*
 * Builds and holds a combat unit's runtime stats from a Dwarf record, then serves them to other
 * components during battle. SetFromData is the single entry point. It copies identity and base
 * stats from the DwarfHelpers totals and picks the ultimate and weapon type from the first filled
 * equipment slot. It then layers artifacts, ultimate numbers, passives, racial boss values,
 * skill-tree and formation bonuses, resistances and range in a fixed order before filling health.
 * Afterwards the health and mana methods clamp changes to 0..max and report how much was actually
 * applied, while the movement and impact getters turn stats into physics values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DwarfStats : MonoBehaviour {
    public int wisdom, intelligence, strength, dexterity, 
               speed, weaponAttackMin, weaponAttackMax, stamina = 5, 
               weight = 100, manaRestoreOnThunder, id, bounty;
    public float bockBeerHealPerc, lifeRegenInterval = 2f;
    public bool isDead;
    /// <summary>
    /// SetFromData adds a zero entry for every DamageType, then UpdateResistances overwrites four
    /// of them. SetFromData must run only once per instance, because Dictionary.Add throws on a key
    /// that is already present.
    /// </summary>
    public Dictionary<DamageAndEffectContainer.DamageType, int> resistances = new Dictionary<DamageAndEffectContainer.DamageType, int>();
    public string dwarfName, ultimate, weaponType;
    /// <summary>
    /// Only ultimateAttackNumbers has an initializer; baseAttackNumbers stays null until
    /// SetFromData assigns it.
    /// </summary>
    public List<int> baseAttackNumbers, ultimateAttackNumbers = new List<int>();
    public Dictionary<string, int> secondaryStats;
    /// <summary>
    /// _ground starts at -0.45 and only changes through setGround.
    /// </summary>
    private float _currentHealth, _maxHealth, _currentMana, _maxMana, _minRange, _maxRange, _ground = -0.45f;
    public string profession;
    public int numTargets;
    public bool isUltimateSingleTarget;
    public Dwarf.Race race;
    public Item lootItem;
    /// <summary>
    /// Artifact levels; CheckArtifacts only ever raises them to the highest value an artifact
    /// reports.
    /// </summary>
    public int orbOfMana, darkCrystal, holyCrystal;    

    /// <summary>
    /// Named ability tags added by CheckArtifacts, CheckPassives and CheckRacials; being a List,
    /// the same tag can appear more than once.
    /// </summary>
    public List<string> specialItems = new List<string>();
    public List<string> specialItemsUsed = new List<string>();

    /// <summary>
    /// CheckRacials raises this threshold and the multiplier below for Trolls at raid levels 2 and
    /// 4, to 0.3/2.25 and 0.35/2.5.
    /// </summary>
    public float rageThreshold = 0.2f;

    public float rageMultiplier = 2f;

    public Dictionary<ClanHelpers.Formation, int> formations = new Dictionary<ClanHelpers.Formation, int>();

    public bool isPlayer;
    public int position;
    /// <summary>
    /// Order matters here. CheckRacials reads _maxHealth, so GetMaxHP must run first.
    /// UpdateResistances must follow CheckRacials so racial overrides reach the dictionary.
    /// InitRange must follow CheckSkillTreeSecondaryStats so the range bonus is included.
    /// </summary>
    public void SetFromData(Dwarf dwarf, bool isPlayer) {
        this.isPlayer = isPlayer;
        // The keyed reads below throw KeyNotFoundException if these totals lack any of the seven
        // base stat names.
        Dictionary<string, int> rawStats = DwarfHelpers.Instance.GetTotalStats(dwarf, isPlayer, false);

        id = dwarf.id;
        position = dwarf.position;
        race = dwarf.race;
        bounty = (int)( dwarf.bounty );
        dwarfName = dwarf.name;
        profession = dwarf.GetProfession();
        lootItem = dwarf.lootItem;

        //base stats
        stamina = rawStats["Stamina"];
        wisdom = rawStats["Wisdom"];
        intelligence = rawStats["Intelligence"];
        strength = rawStats["Strength"];
        dexterity = rawStats["Dexterity"];
        speed = rawStats["Speed"];
        weight = rawStats["Weight"];

        // secondary stats
        secondaryStats = DwarfHelpers.Instance.GetSecondaryStats(dwarf, isPlayer);

        // Attack bounds are optional: without AttackMin both keep their earlier values (0 on a
        // fresh component), and AttackMax is read whenever AttackMin exists.
        if (rawStats.ContainsKey("AttackMin")) {
            weaponAttackMin = rawStats["AttackMin"];
            weaponAttackMax = rawStats["AttackMax"];
        }
        
        ultimate = "None";
        weaponType = "None";
        // Slots are checked mainhand, then shield, then offhand. An offhand-only dwarf gets a
        // weapon type but keeps ultimate "None", which keeps IndicatorMana hidden.
        if (dwarf.items["WeaponMainhand"] != null) {
            ultimate = dwarf.items["WeaponMainhand"].ultimate;
            weaponType = dwarf.items["WeaponMainhand"].type;
        }
        else if (dwarf.items["Shield"] != null) {
            ultimate = dwarf.items["Shield"].ultimate;
            weaponType = dwarf.items["Shield"].type;
        }
        else if (dwarf.items["WeaponOffhand"] != null) {
            weaponType = dwarf.items["WeaponOffhand"].type;
        }

        foreach(DamageAndEffectContainer.DamageType dmgType in Enum.GetValues(typeof(DamageAndEffectContainer.DamageType))) {
            resistances.Add(dmgType, 0);
        }
        
        this.isUltimateSingleTarget = DwarfHelpers.Instance.IsUltimateSingleTargetDamage(dwarf);
        this._maxMana = dwarf.getMaxMana();

        this._maxHealth = DwarfHelpers.Instance.GetMaxHP(dwarf);

        // Mana is zeroed before CheckArtifacts, so an orbOfMana artifact can set it to full and
        // nothing later resets it.
        this._currentMana = 0;

        // attacknumbers --------
        this.baseAttackNumbers = DwarfHelpers.Instance.GetBaseAttack(dwarf, true);

        // abilities check ---------
        CheckArtifacts(DwarfHelpers.Instance.GetSpecialStatsFromArtifacts(dwarf));

        // ultimate numbers -------
        SetupUltimateNumbers(dwarf);
        
        // passives check ---------
        CheckPassives(DwarfHelpers.Instance.GetPassives(dwarf));

        // Racial values come after passives and overwrite the resist entries that
        // GetSecondaryStats returned.
        CheckRacials();

        // Skill-tree and formation bonuses apply only to the player's side.
        if(isPlayer) {
            CheckSkillTreeSecondaryStats();
            CheckFormation(dwarf);
        }

        UpdateResistances();

        // ------ range check --------
        InitRange();

        // Health is filled last, after every change to _maxHealth.
        isDead = false;
        _currentHealth = this._maxHealth;

        // These two ultimates start with full mana whatever the artifacts.
        if (ultimate == "Last Prayer" || ultimate == "Guardian") {
            _currentMana = _maxMana;
        }
    }

    // set resistances after racial check
    private void UpdateResistances() {
        // A missing resist key in secondaryStats throws here; DamageType entries other than these
        // four stay 0.
        resistances[DamageAndEffectContainer.DamageType.Normal] = secondaryStats["resistNormal"];
        resistances[DamageAndEffectContainer.DamageType.Fire] = secondaryStats["resistFire"];
        resistances[DamageAndEffectContainer.DamageType.Ice] = secondaryStats["resistIce"];
        resistances[DamageAndEffectContainer.DamageType.Thunder] = secondaryStats["resistThunder"];
    }

    /// <summary>
    /// Fixed boss values by race and raid level. Races other than Troll and Dragon are untouched,
    /// and only the exact levels tested change the base values.
    /// </summary>
    private void CheckRacials() {
        // raidLevel / tier of dungeon - the deeper you are, 
        // the stronger the boss is, so racial values go up
        int raidLevel = (int)(MainManager.Instance.raidLevel);

        // Troll base values are 8% regen, 25 normal and 65 thunder resist. Levels 2 and 4 replace
        // them, and any other level keeps the base.
        if(race == Dwarf.Race.Troll) {
            // troll stuff
            float regenPerc = .08f; // 8% constant regen
            secondaryStats["resistNormal"] = 25;
            secondaryStats["resistThunder"] = 65;

            if(raidLevel == 2) {
                regenPerc = .1f;
                rageThreshold = 0.3f;
                rageMultiplier = 2.25f;
                secondaryStats["resistNormal"] = 30;
                secondaryStats["resistThunder"] = 75;
            } 

            if(raidLevel == 4) {
                regenPerc = .12f;
                rageThreshold = 0.35f;
                rageMultiplier = 2.5f;
                secondaryStats["resistNormal"] = 35;
                secondaryStats["resistThunder"] = 80;
            }

            specialItems.Add("Freeze Immunity");
            specialItems.Add("Battlecry");
            specialItems.Add("Rage");
            
            // set lifeRegen stats
            secondaryStats["lifeRegen"] = (int)(this._maxHealth * regenPerc);

            // The lifeRegen set above replaces any value from GetSecondaryStats. For example, 1000
            // max health at level 4 gives (int)(1000 * 0.12) = 120, and the cast truncates, so 99
            // health at 8% gives 7.
            Debug.Log("Troll lifeRegen: " + secondaryStats["lifeRegen"]);
        } 
        
        // Dragon gets three immunities plus fire 50, ice 10 and thunder 70 resist. Level 1 adds
        // Ashbringer, levels 3 and 5 replace the resists, and level 5 also adds Stormbringer.
        if(race == Dwarf.Race.Dragon) {
            // dragon racial stuff
            specialItems.Add("Freeze Immunity");
            specialItems.Add("Burn Immunity");
            specialItems.Add("Shock Immunity");

            secondaryStats["resistFire"] = 50;
            secondaryStats["resistIce"] = 10;
            secondaryStats["resistThunder"] = 70;

            // easy
            if(raidLevel == 1) {
                specialItems.Add("Ashbringer");
            }

            // medium
            if(raidLevel == 3) {
                secondaryStats["resistFire"] = 15;
                secondaryStats["resistIce"] = 60;
                secondaryStats["resistThunder"] = 75;
            }

            // hard
            if(raidLevel == 5) {
                secondaryStats["resistFire"] = 40;
                secondaryStats["resistIce"] = 40;
                secondaryStats["resistThunder"] = 80;
                specialItems.Add("Stormbringer");
            }

        }
    }

    /// <summary>
    /// In Phalanx, speed is replaced by a value computed from the whole player roster, overriding
    /// an earlier bootsOfSpeed setting.
    /// </summary>
    private void CheckFormation(Dwarf dwarf) {
        if(MainManager.Instance.activeFormation == MainManager.ActiveFormation.Phalanx) {
            this.speed = ClanHelpers.GetPhalanxSpeed(MainManager.Instance.playerDwarfs, dwarf);
        }

        this.formations = ClanHelpers.GetFormations(MainManager.Instance.playerDwarfs);
    }

    /// <summary>
    /// Adds the first AdvancedWarfare number as a percent range bonus, for Archers and Cannoneers
    /// only; rangeIncrease must already exist in secondaryStats for the += to work.
    /// </summary>
    private void CheckSkillTreeSecondaryStats() {
        // advanced warfare check
        int archerAdvancedWarfare = (int)SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.AdvancedWarfare)[0];
        if(archerAdvancedWarfare > 0) {
            // archer / cannoneer
            if(profession == "Archer" || profession == "Cannoneer") {
                this.secondaryStats["rangeIncrease"] += archerAdvancedWarfare;
            }
        }
    }

    /// <summary>
    /// The first scaling number is always an attack number. Phoenix and Thunderstorm use the second
    /// as a target count and return, so they keep one attack number. Piercing Arrow takes its
    /// target count from the third and still adds the second as an attack number.
    /// </summary>
    private void SetupUltimateNumbers(Dwarf dwarf) {
        List<int> UltimateNumbers = DwarfHelpers.Instance.GetUltimateScalingNumbers(dwarf);

        if (UltimateNumbers.Count > 0) {
            this.ultimateAttackNumbers.Add(UltimateNumbers[0]);

            if (ultimate == "Phoenix" || ultimate == "Thunderstorm") {
                this.numTargets = UltimateNumbers[1];
                return;
            } else if (ultimate == "Piercing Arrow") {
                this.numTargets = UltimateNumbers[2];
            }

            if (UltimateNumbers.Count > 1) {
                this.ultimateAttackNumbers.Add(UltimateNumbers[1]);
            }
        }
    }

    /// <summary>
    /// Stats are stored as whole percents, so blockChance 15 returns 0.15; the crit getters below
    /// work the same way.
    /// </summary>
    public float getBlockChance() {
        return secondaryStats["blockChance"] / 100f;
    }

    public float getCritChance() {
        return secondaryStats["critChance"] / 100f;
    }

    public float getCritDamage() {
        return secondaryStats["critDamage"] / 100f;
    }

    /// <summary>
    /// Checks run in order, and later matches win. The default is 0.5 to 1.75–2.0. Holy Staff drops
    /// the minimum to 0, Banner gives 0 to 0.5–0.75, Cannon gives 0.25 to 2.5–2.75. Dragon race
    /// overrides all of these with a fixed 1.2 to 4.
    /// </summary>
    private void InitRange() {
        this._minRange = 0.5f;
        this._maxRange = 1.75f + UnityEngine.Random.Range(0f, 0.25f);

        if (weaponType.Contains("Holy Staff")) {
            this._minRange = 0f;
        }

        if (weaponType.Contains("Banner")) {
            this._minRange = 0f;
            this._maxRange = 0.5f + UnityEngine.Random.Range(0f, 0.25f);
        }

        if (weaponType.Contains("Cannon")) {
            this._minRange = 0.25f;
            this._maxRange = 2.5f + UnityEngine.Random.Range(0f, 0.25f);
        }

        if (race == Dwarf.Race.Dragon) {
            this._minRange = 1.2f;
            this._maxRange = 4f;
        }

        // The percent bonus scales only the maximum: a Cannon rolled at 2.6 with rangeIncrease 20
        // ends at 2.6 * 1.2 = 3.12.
        this._maxRange *= (1 + secondaryStats["rangeIncrease"] / 100f);
    }

    // check the buffs to a dwarf's stats, change something if present.
    private void CheckPassives(Dictionary<string, int> passives) {
        // Each known passive name that is present is copied into specialItems; its integer value
        // is ignored.
        if (passives.ContainsKey("Fire Arrows")) {
            specialItems.Add("Fire Arrows");
        }

        if (passives.ContainsKey("Ice Arrows")) {
            specialItems.Add("Ice Arrows");
        }

        if (passives.ContainsKey("Poison Arrows")) {
            specialItems.Add("Poison Arrows");
        }

        if (passives.ContainsKey("Poison Blade")) {
            specialItems.Add("Poison Blade");
        }

        if (passives.ContainsKey("Bleeding Blade")) {
            specialItems.Add("Bleeding Blade");
        }

        if (passives.ContainsKey("Berserker")) {
            specialItems.Add("Berserker");
        }

    }

    /// <summary>
    /// Flag artifacts only need their key. manaRestoreOnThunder accumulates, and bockBeerHealPerc
    /// turns a percent into a fraction, so 25 becomes 0.25.
    /// </summary>
    private void CheckArtifacts(Dictionary<string, int> statsFromArtifacts) {

        // check artifacts for abilities
        if (statsFromArtifacts.Count > 0) {
            
            if (statsFromArtifacts.ContainsKey("lightningRod")) {
                specialItems.Add("Lightning Rod");
            }

            if (statsFromArtifacts.ContainsKey("immuneShock")) {
                specialItems.Add("Shock Immunity");
            }

            if (statsFromArtifacts.ContainsKey("immuneBurn")) {
                specialItems.Add("Burn Immunity");
            }

            if (statsFromArtifacts.ContainsKey("wardingAmulet")) {
                this.specialItems.Add("Warding Amulet");
            }

            if (statsFromArtifacts.ContainsKey("manaRestoreOnThunder")) {
                this.manaRestoreOnThunder += statsFromArtifacts["manaRestoreOnThunder"];
            }
            
            if (statsFromArtifacts.ContainsKey("bockBeer")) {
                this.specialItems.Add("Bock Beer");
            }

            if (statsFromArtifacts.ContainsKey("bockBeerHealPerc")) {
                this.bockBeerHealPerc = (statsFromArtifacts["bockBeerHealPerc"] / 100f);
            }

            if(statsFromArtifacts.ContainsKey("poisonVial")) {
                this.specialItems.Add("Poison Vial");
            }
            
            if (statsFromArtifacts.ContainsKey("ashbringer")) {
                this.specialItems.Add("Ashbringer");
            }

            if (statsFromArtifacts.ContainsKey("frostbringer")) {
                this.specialItems.Add("Frostbringer");
            }

            if (statsFromArtifacts.ContainsKey("stormbringer")) {
                this.specialItems.Add("Stormbringer");
            }

            // crystals
            if (statsFromArtifacts.ContainsKey("darkCrystal") && darkCrystal < statsFromArtifacts["darkCrystal"]) {
                // Crystals keep the higher of the current and artifact values.
                this.darkCrystal = statsFromArtifacts["darkCrystal"];
            }

            if (statsFromArtifacts.ContainsKey("holyCrystal") && holyCrystal < statsFromArtifacts["holyCrystal"]) {
                this.holyCrystal = statsFromArtifacts["holyCrystal"];
            }
            
            // Boots set speed to the global maximum. For players in Phalanx, CheckFormation runs
            // later and replaces it.
            if(statsFromArtifacts.ContainsKey("bootsOfSpeed")) {
                this.speed = DwarfHelpers.Instance.GetMaxSpeed();
            }

            if(statsFromArtifacts.ContainsKey("archangelFigurine")) {
                this.specialItems.Add("Archangel Figurine");
            }

            // mana orb
            if (statsFromArtifacts.ContainsKey("orbOfMana") && orbOfMana < statsFromArtifacts["orbOfMana"]) {
                // Mana starts full only when the orb actually raises orbOfMana.
                this.orbOfMana = statsFromArtifacts["orbOfMana"];
                _currentMana = _maxMana; // start with full mana!
            }

        }
    }

    public float getMinRange() {
        return _minRange;
    }
    public float getMaxRange() {
        return _maxRange;
    }

    public float getCurrentHealth() {
        return _currentHealth;
    }

    /// <summary>
    /// Health fraction 0..1, polled every frame by HealthBar and IndicatorHealth.
    /// </summary>
    public float getHealthPerc() {
        return _currentHealth / _maxHealth;
    }

    public float getMaxHealth() {
        return _maxHealth;
    }

    public float getManaPerc() {
        return _currentMana / _maxMana;
    }

    /// <summary>
    /// Clamps at max and returns true once mana is full; 90/100 plus 20 clamps to 100 and returns
    /// true.
    /// </summary>
    public bool restoreMana(float amount) {
        this._currentMana += amount;
        if (this._currentMana >= this._maxMana) {
            this._currentMana = this._maxMana;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the mana actually removed. With 10 left, removing 15 drops to -5, the -5 is added
    /// back to give 10, and mana clamps to 0.
    /// </summary>
    public float removeMana(float amount) {
        this._currentMana -= amount;
        if (this._currentMana <= 0) {
            amount += this._currentMana;
            this._currentMana = 0;
        }

        return amount;
    }

    public bool isManaFull() {
        return this._currentMana >= this._maxMana;
    }

    public void SetCurrentMana(int amount) {
        this._currentMana = amount;
    }

    /// <summary>
    /// Weight as a fraction of 100; the default weight of 100 gives 1.0.
    /// </summary>
    public float getMass() {
        return this.weight / 100f;
    }

    public float getGround() {
        return this._ground;
    }

    public void setGround(float value) {
        this._ground = value;
    }

    /// <summary>
    /// Speed is stored in tenths, so speed 10 gives 1.0.
    /// </summary>
    public float getMovementSpeed() {
        return speed / 10f;
    }

    public Vector2 getAcceleration() {
        /* Increase speed by dexterity and weight
         * Weight: 
         * 125 -> +1.25
         * 150 -> +1.50
         * Dexterity:
         * 5 -> +0.25
         * 10 -> +0.50
         * 15 -> +0.75
         * 20 -> +1.00
         */

        Vector2 finalAcceleration = new Vector2(1f, 0f);
        // Example: speed 10, dexterity 10 and weight 100 give x = 1 + 0.5 + 1 = 2.5, while y stays
        // 0.
        float dextSpeed = this.dexterity / 20f;

        finalAcceleration.x = this.speed / 10f + dextSpeed + this.getMass();
        return finalAcceleration;
    }

    /// <summary>
    /// Base push is (100, 120) plus strength on both axes, so strength 20 gives (120, 140).
    /// Non-players get x negated so the push points the other way.
    /// </summary>
    public Vector2 getImpactForce() {
        Vector2 finalImpactForce = new Vector2(100f, 120f);
        finalImpactForce.x += this.strength;
        finalImpactForce.y += this.strength;

        if (this.isPlayer == false) {
            finalImpactForce.x *= -1;
        }

        return finalImpactForce;
    }

    /// <summary>
    /// Returns whether this hit killed the unit and how much damage was actually taken; hits on a
    /// dead unit change nothing and return (false, 0).
    /// </summary>
    public (bool,float) reduceHealth(float value) {
        if (isDead) return (false, 0f);

        this._currentHealth -= value;
        if (this._currentHealth <= 0) {
            // Overkill is removed: 30 health hit for 50 falls to -20, so the applied value becomes
            // 50 + (-20) = 30.
            value += this._currentHealth;
            this._currentHealth = 0;
            isDead = true;

            return (true, value);
        }

        return (false, value);
    }

    /// <summary>
    /// Predicts death without changing health; it is also true when damage exactly equals current
    /// health.
    /// </summary>
    public bool wouldKill(float value) {
        if ((this._currentHealth - value) <= 0) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the healing actually applied: 90/100 healed by 25 reaches 115, so 15 is taken off
    /// and 10 is returned. Dead units return 0 and stay dead.
    /// </summary>
    public float restoreHealth(float value) {
        if (isDead) {
            return 0;
        }

        this._currentHealth += value;
        if (this._currentHealth >= this._maxHealth) {
            value -= (this._currentHealth - this._maxHealth);
            this._currentHealth = this._maxHealth;
        }

        return value;
    }
}
