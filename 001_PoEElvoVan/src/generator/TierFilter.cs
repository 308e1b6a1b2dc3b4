/*
 * Builds loot-filter blocks for rare items on valuable bases, using prices read from
 * data/ninja.base.json. Gen loads the data once and calls ForEachLine for each of 18 item types,
 * each with its own on/off flag. ForEachLine picks the qualifying bases and sorts them by name
 * fragment into an Int, Str, Dex or plain bucket. It then joins each bucket into a quoted list and
 * hands every non-empty list to GenerateFile, which appends six Show blocks to
 * gen/<section>.filter. The buckets and joined strings are static and shared between calls, so
 * ForEachLine must empty them before it returns, which it does at its end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Text;

namespace PoE_ElvoVan.generator
{
    class TierFilter
    {
        /// <summary>
        /// Buckets filled by ForEachLine for one item type. iBA keeps bases whose name contains no
        /// fragment from the three Get*Bases arrays; the others keep bases matching the Int, Str or
        /// Dex fragments. A base that matches fragments from two arrays goes into both buckets:
        /// "Carnal Sceptre" contains "Carnal Sceptre" from the Int array and "Carnal" from the Dex
        /// array. ForEachLine replaces all four with new lists at its end.
        /// </summary>
        static List<string> iBA = new List<string>(), iBIntA = new List<string>(), iBStrA = new List<string>(), iBDexA = new List<string>();
        /// <summary>
        /// Joined forms of the four buckets, built right before writing. They start null, and C#
        /// string concatenation treats null as empty. After each item type ForEachLine resets them
        /// to "".
        /// </summary>
        static string iB, iBInt, iBStr, iBDex;
        /// <summary>
        /// These are name fragments, not full names: ForEachLine tests each base with
        /// string.Contains, so "Wand" matches any base whose name includes that text. The test is
        /// ordinal and case-sensitive. A repeated entry changes nothing, because Any stops at the
        /// first hit.
        /// </summary>
        public static string[] GetIntBases()
        {
            return new string[] { "Wand", "Sorcerer", "Mind", "Bone", "Silk", "Arcanist", "Spirit", "Solaris", "Slippers", "Samite", "Demon's Horn", "Conjurer Gloves", "Slaughter Knife", "Deicide", "Conjurer", "Necromancer", "Deicide", "Platinum Kris", "Zealot Boots", "Golden Kris", "Steel Circlet", "Butcher Knife", "Embroidered Gloves", "Void Sceptre", "Opal Sceptre", "Abyssal Sceptre", "Crystal Sceptre", "Carnal Sceptre", "Vaal Sceptre", "Quartz Sceptre", "Shadow Sceptre", "Grinning Fetish", "Crystal Sceptre", "Lead Sceptre", "Blood Sceptre", "Royal Sceptre", "Stabilising Sceptre", "Abyssal Sceptre", "Karui Sceptre", "Tyrant's Sekhem", "Opal Sceptre", "Platinum Sceptre", "Vaal Sceptre", "Carnal Sceptre", "Void Sceptre", "Alternating Sceptre", "Sambar Sceptre" };
        }
        /// <summary>
        /// Fragments for the Str bucket, matched the same way, so "Ancient" catches any base with
        /// that word anywhere in its name.
        /// </summary>
        public static string[] GetStrBases()
        {
            return new string[] { "Astral", "Tower", "Burgonet", "Ancient", "Fencer", "Goliath", "Pig-Faced", "Crusader Boots", "Vaal Gauntlets", "Prophet Crown", "Antique Greaves", "Vaal Greaves", "Siege Helmet", "Reinforced Greaves", "Soldier Boots", "Aventail Helmet", "Reaver Helmet", "Saint's Hauberk", "Samnite Helmet" };
        }
        /// <summary>
        /// Fragments for the Dex bucket. Short entries like "Bow" or "Oak" also match as
        /// substrings, so they catch every base whose name contains those exact letters.
        /// </summary>
        public static string[] GetDexBases()
        {
            return new string[] { "Claw", "Bow", "Quiver", "Deerskin", "Ambusher", "Wyrmscale", "Gouger", "Dagger", "Spiked", "Hood", "Ursine", "Oak", "Carnal", "Vaal Buckler", "Nightmare Bascinet", "Poignard", "Gutting Knife", "Vaal Mask", "Throat Stabber", "Lion Pelt", "Stealth Gloves", "Battle Buckler", "Shagreen Boots", "Shagreen Gloves", "Sharkskin Gloves", "Enameled Buckler", "Corsair Sword", "Slink Boots", "Stealth Boots", "Slink Gloves", "Wolf Pelt" };
        }
        /// <summary>
        /// Each bool switches one item type between the two modes of ForEachLine. When it is true,
        /// every qualifying base of that type is taken except those in tierBaseExclude. When it is
        /// false, only bases listed in tierBaseInclude are taken. tierValue is the minimum chaos
        /// price that every taken base must reach.
        /// </summary>
        public static void Gen(string section, int tierValue, bool tier1HAxe, bool tier2HAxe, bool tierBow, bool tierClaw, bool tierDagger, bool tier1HMace, bool tier2HMace, bool tierSceptre, bool tierStaff, bool tier1HSword, bool tier2HSword, bool tierWand, bool tierBody, bool tierBoots, bool tierGloves, bool tierHelmet, bool tierShield, bool tierQuiver, List<string> tierBaseInclude, List<string> tierBaseExclude)
        {
            // The price data is read and parsed once per call, and the same Root is passed to
            // every ForEachLine call. A missing file or malformed JSON throws here, before
            // anything is written.
            Root overview = JsonConvert.DeserializeObject<Root>(File.ReadAllText("data/ninja.base.json", Encoding.UTF8));
            // generate for every item type
            ForEachLine(overview, "One Handed Axe", tier1HAxe, section, tierValue, tierBaseInclude, tierBaseExclude);
            // The calls run in this order, so each type's blocks appear in the filter file in the
            // same order. Each call writes and clears its own buckets before the next one starts.
            ForEachLine(overview, "Two Handed Axe", tier2HAxe, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Bow", tierBow, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Claw", tierClaw, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Dagger", tierDagger, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "One Handed Mace", tier1HMace, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Two Handed Mace", tier2HMace, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Sceptre", tierSceptre, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Staff", tierStaff, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "One Handed Sword", tier1HSword, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Two Handed Sword", tier2HSword, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Wand", tierWand, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Body Armour", tierBody, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Boots", tierBoots, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Gloves", tierGloves, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Helmet", tierHelmet, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Shield", tierShield, section, tierValue, tierBaseInclude, tierBaseExclude);
            ForEachLine(overview, "Quiver", tierQuiver, section, tierValue, tierBaseInclude, tierBaseExclude);
        }
        /// <summary>
        /// A base is taken only if its level requirement is &lt;= 86, it has no variant and its
        /// price is &gt;= tierValue. Because taken is local, each base is taken at most once per
        /// call.
        /// </summary>
        public static void ForEachLine(Root overview, string type, Boolean tierBool, string section, int tierValue, List<string> tierBaseInclude, List<string> tierBaseExclude)
        {
            int accepted = 0;
            List<string> taken = new List<string>();
            // Several lines can carry the same baseType. The taken check in both branches keeps
            // only the first line of each base that passes.
            foreach (Line l in overview.lines)
            {
                // The fragment arrays that the bucket tests below compare against. The same
                // contents are built again on every pass.
                string[] lstInt = GetIntBases();
                string[] lstStr = GetStrBases();
                string[] lstDex = GetDexBases();
                // Mode true: the line must match the type and the filters in the summary, must not
                // be "Serpent Wand", and must not be taken yet. Example with tierValue 20: a line
                // with levelRequired 86, no variant and price 25 passes, while the same line
                // priced 19 or with levelRequired 87 fails. Because this branch was entered, the
                // else-if below is never tried for such a line, even when the base turns out to be
                // excluded.
                if (l.itemType == type && tierBool == true && l.levelRequired <= 86 && l.variant == null && l.chaosValue >= tierValue && !taken.Contains(l.baseType) && l.baseType != "Serpent Wand")
                {
                    // An excluded base is skipped without being added to taken. Any later line
                    // with the same base reaches this test again and is skipped again.
                    if (!tierBaseExclude.Contains(l.baseType))
                    {
                        // The base first goes into iBA, and each fragment test it passes moves it
                        // out. As a result iBA ends up holding only bases that match no fragment.
                        accepted++;
                        iBA.Add(l.baseType);
                        // Example: "Sorcerer Gloves" contains "Sorcerer", so it moves from iBA to
                        // iBIntA. If a second test also matches, Remove is called on a name that
                        // is already gone and simply returns false.
                        if (lstInt.Any(l.baseType.Contains)) { iBIntA.Add(l.baseType);iBA.Remove(l.baseType); }
                        if (lstStr.Any(l.baseType.Contains)) { iBStrA.Add(l.baseType); iBA.Remove(l.baseType); }
                        if (lstDex.Any(l.baseType.Contains)) { iBDexA.Add(l.baseType); iBA.Remove(l.baseType); }
                        taken.Add(l.baseType);
                    }
                }
                else if (l.itemType == type && tierBool == false && l.levelRequired <= 86  && l.variant == null && l.chaosValue >= tierValue && tierBaseInclude.Contains(l.baseType) && !taken.Contains(l.baseType))
                {
                    // Same bucket sorting as the branch above, so an included base can also land
                    // in more than one attribute bucket.
                    accepted++;
                    iBA.Add(l.baseType);
                    if (lstInt.Any(l.baseType.Contains)) { iBIntA.Add(l.baseType); iBA.Remove(l.baseType); }
                    if (lstStr.Any(l.baseType.Contains)) { iBStrA.Add(l.baseType); iBA.Remove(l.baseType); }
                    if (lstDex.Any(l.baseType.Contains)) { iBDexA.Add(l.baseType); iBA.Remove(l.baseType); }
                    taken.Add(l.baseType);
                }
            }
            // Each bucket becomes one string with a space before every quoted name, so ["A", "B"]
            // gives  "A" "B". The strings were reset to "" by the previous call (or are still null
            // on the very first call), so only this type's bases end up in them.
            foreach (string s in iBA) { iB = iB + String.Format(" \"{0}\"", s); }
            foreach (string s in iBIntA) { iBInt = iBInt + String.Format(" \"{0}\"", s); }
            foreach (string s in iBStrA) { iBStr = iBStr + String.Format(" \"{0}\"", s); }
            foreach (string s in iBDexA) { iBDex = iBDex + String.Format(" \"{0}\"", s); }
            // accepted counts the bases taken, so it is non-zero exactly when some bucket has
            // entries. Each bucket writes its blocks only when it is not empty, so no block here
            // is written with an empty list.
            if (accepted != 0)
            {
                // Base // 54 54 54 255
                if(iBA.Count >= 1) { GenerateFile(section, iB, type, "Base", "    SetBackgroundColor 54 54 54 255"); }
                // Int // 56 69 89 255
                if (iBIntA.Count >= 1) { GenerateFile(section, iBInt, type, "Int", "    SetBackgroundColor 56 69 89 255"); }
                // Str // 81 54 54 255
                if (iBStrA.Count >= 1) { GenerateFile(section, iBStr, type, "Str", "    SetBackgroundColor 81 54 54 255"); }
                // Dex // 50 69 49 255
                if (iBDexA.Count >= 1) { GenerateFile(section, iBDex, type, "Dex", "    SetBackgroundColor 50 69 49 255"); }
            }
            // Clears the shared state so the next item type starts with empty buckets. Without
            // this, bases from earlier types would be repeated in the blocks of every later type.
            iBA = new List<string>(); iBIntA = new List<string>(); iBStrA = new List<string>(); iBDexA = new List<string>();
            iB = "";
            iBInt = "";
            iBStr = "";
            iBDex = "";
        }
        /// <summary>
        /// Appends one labelled group of Show blocks for the given base list. All of them target
        /// rare items and share the gold text colour and the passed background colour. The blocks
        /// differ by condition (synthesised, identified, corrupted, item-level bands) and by border
        /// colour, so the border shows which condition matched.
        /// </summary>
        public static void GenerateFile(string section, string iB, string type, string att, string SetBackgroundColor)
        {
            // A null or empty list is replaced by an empty quoted name so the BaseType line still
            // has a value. ForEachLine never passes an empty one, because it checks each bucket's
            // count first.
            if (iB == null || iB == "") { iB = "\"\""; }
            // File.AppendAllText creates the file when it is absent and otherwise adds to its end,
            // so nothing here ever truncates it. It throws if the gen directory does not exist.
            // Every call below reopens the file.
            string file = "gen/" + section + ".filter";
            // Produces a header such as #### SECTION: tier (Boots)(Str). Lines starting with # are
            // comments in the filter format.
            File.AppendAllText(file, "#### SECTION: " + section + " (" + type + ")(" + att + ")" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            // Item filters apply the first block an item matches. This synthesised block, the only
            // one in the group with a minimap icon and a play effect, therefore wins over the
            // later ones for the items it covers.
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType " + iB + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SynthesisedItem True" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Rarity = Rare" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 255 215 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, SetBackgroundColor + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 112 255 112 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 35" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    MinimapIcon 1 Green Star" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    PlayEffect Green" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_tier.mp3\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            ////// Identified
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType " + iB + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Identified True" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Rarity = Rare" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 255 215 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, SetBackgroundColor + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 0 0 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 35" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_tier.mp3\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            /////// Corrupted
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType " + iB + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Corrupted True" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Rarity = Rare" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 255 215 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, SetBackgroundColor + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 210 0 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 35" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_tier.mp3\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            /////// 75-100
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType " + iB + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    ItemLevel >= 75" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    ItemLevel <= 100" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Rarity = Rare" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 255 215 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, SetBackgroundColor + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 184 218 242" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 35" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_tier.mp3\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            /////// 60-74
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType " + iB + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    ItemLevel >= 60" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    ItemLevel <= 74" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Rarity = Rare" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 255 215 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, SetBackgroundColor + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 222 118 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 35" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_tier.mp3\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType " + iB + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    ItemLevel >= 60" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    ItemLevel <= 74" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Rarity = Rare" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 255 215 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, SetBackgroundColor + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 222 118 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 35" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_tier.mp3\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
        }
    }
}
