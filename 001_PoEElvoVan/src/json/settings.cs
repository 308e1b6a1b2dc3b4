/*
 * Holds the program's settings as a plain object of auto-properties with no logic of its own.
 * These cover version, league and profile strings, per-weapon and per-armour tier flags, price
 * thresholds, base include and exclude lists, install options, and lists of sizes, colors, shapes,
 * actions, conditions and operators.
 */
using System.Collections.Generic;

namespace PoE_ElvoVan.json
{
    public class SETTINGS
    {
        public string version { get; set; }
        public string league { get; set; }
        public string profile { get; set; }

        /// <summary>
        /// Like every List property here, this stays null until assigned, so code that reads it
        /// must allow for a missing list.
        /// </summary>
        public List<string> Structures { get; set; }

        /// <summary>
        /// Defaults to 0 when not assigned, and each bool below defaults to false.
        /// </summary>
        public int tierValue { get; set; }
        public bool tier1HAxe { get; set; }
        public bool tier2HAxe { get; set; }
        public bool tierBow { get; set; }
        public bool tierClaw { get; set; }
        public bool tierDagger { get; set; }
        public bool tier1HMace { get; set; }
        public bool tier2HMace { get; set; }
        public bool tierSceptre { get; set; }
        public bool tierStaff { get; set; }
        public bool tier1HSword { get; set; }
        public bool tier2HSword { get; set; }
        public bool tierWand { get; set; }
        public bool tierBody { get; set; }
        public bool tierBoots { get; set; }
        public bool tierGloves { get; set; }
        public bool tierHelmet { get; set; }
        public bool tierShield { get; set; }
        public bool tierQuiver { get; set; }
        public int uniqueValue { get; set; }
        public int fossilValue { get; set; }
        public int cardValue { get; set; }
        public List<string> tierBaseInclude { get; set; }
        public List<string> tierBaseExclude { get; set; }
        public bool install { get; set; }
        public string path { get; set; }
        public string structure { get; set; }
        public List<string> Sizes { get; set; }
        public List<string> Colors { get; set; }
        public List<string> Shapes { get; set; }
        public List<string> Actions { get; set; }
        public List<string> Conditions { get; set; }
        public List<string> Operators { get; set; }
    }
}
