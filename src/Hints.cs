/*
 * Holds two static lists of ready-formatted rich-text hint lines: ten intermediate and thirteen
 * beginner. Both are filled once by the static constructor before the class is first used. Every
 * line starts with a colored HINT label, and each intermediate line also ends with a small yellow
 * tag.
 */
using System.Collections.Generic;

public static class Hints
{
    /// <summary>
    /// Set only in the static constructor. Every reader gets the same list instance, so any change
    /// made through one reference is seen everywhere.
    /// </summary>
    public static List<string> intermediate_hints;
    public static List<string> beginner_hints;

    /// <summary>
    /// Runs once, before any static member is first accessed, so both lists are already filled when
    /// read.
    /// </summary>
    static Hints()
    {
        // This local has the same name as the static field. The Adds fill the local list, and the
        // field is set only by the class-qualified assignment further down.
        List<string> intermediate_hints = new List<string>();

        // Entries keep insertion order, so this line is index 0; the size tag shrinks the trailing
        // yellow tag to 75%.
        intermediate_hints.Add("<color=#40c4ffff>HINT:</color> Dwarves won't do much with recruit spears, get weapons before more dwarves. <size=75%><color=yellow>player_one</size></color>");
        intermediate_hints.Add("<color=#40c4ffff>HINT:</color> If you want to add a hint to the game, join the Discord! <size=75%><color=yellow>player_two</size></color>");
        intermediate_hints.Add("<color=#40c4ffff>HINT:</color> Most weapons are available to buy, but some only drop from specific enemies. <size=75%><color=yellow>player_two</size></color>");
        intermediate_hints.Add("<color=#40c4ffff>HINT:</color> Retire an unneeded dwarf, he'll distribute his exp to the rest of the clan. <size=75%><color=yellow>player_three</size></color>");
        intermediate_hints.Add("<color=#40c4ffff>HINT:</color> All classes use Wisdom to charge their Ultimate abilities, not just casters. <size=75%><color=yellow>player_four</size></color>");
        intermediate_hints.Add("<color=#40c4ffff>HINT:</color> Switching the class of a Dwarf can be helpful in getting the desired stats you want for another class. <size=75%><color=yellow>player_four</size></color>");
        intermediate_hints.Add("<color=#40c4ffff>HINT:</color> If an artifact is UNIQUE then its effect doesn't stack. <size=75%><color=yellow>player_five</size></color>");
        intermediate_hints.Add("<color=#40c4ffff>HINT:</color> Elite orcs are strong and sly - to defeat them, weight in the front line is key. <size=75%><color=yellow>player_six</size></color>");
        intermediate_hints.Add("<color=#40c4ffff>HINT:</color> Attack stats on staves are only for melee hits, not healing or spells. <size=75%><color=yellow>player_seven</size></color>");
        intermediate_hints.Add("<color=#40c4ffff>HINT:</color> By default, your dwarf's class is Knight. Knights can wear a 1H weapon and a Shield! <size=75%><color=yellow>player_seven</size></color>");

        // Without the Hints qualifier this would assign the local to itself and leave the static
        // field null.
        Hints.intermediate_hints = intermediate_hints;

        // Same pattern as above: a local list is built, then published to the static field.
        List<string> beginner_hints = new List<string>();

        beginner_hints.Add("<color=#40c4ffff>HINT:</color> The game autosaves after every battle.");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> Press 'ESC' to access the Guide for more information.");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> You can use 'R' to reroll and 'D' to open the inventory.");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> You can rename your dwarves by clicking on their name in the character sheet (click the EXP button in the inventory).");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> The profession/class of a dwarf is determined by his weapon.");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> Every battle yields bounty (gold) and EXP (experience to gain levels).");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> Dwarves gain +1 stat according to their profession on level up.");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> The base stats of new recruit dwarves vary - choose them carefully.");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> The number behind an ultimate reflects the amount of mana it requires to activate it.");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> Arrows stuck in a character lower his movement speed by 5% (up to 30%).");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> Melee knockback is influenced by STR, Magic knockback by INT and Arrow knockback by DEX.");
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> Thieves can wear two weapons - a (main-hand) and an (off-hand) dagger.");
        // Thirteen entries in all, so a random index into this list must stay below 13.
        beginner_hints.Add("<color=#40c4ffff>HINT:</color> All healing will stop after 3 minutes to prevent eternal stalemates.");

        Hints.beginner_hints = beginner_hints;
    }
}
