/*
 * Reads and updates one JSON profile file whose folder and file name both come from
 * main.profilename. Every getter independently reads the whole file, deserializes it into a
 * SETTINGS object and returns one property, so nothing is cached and each call sees what is on
 * disk at that moment. WriteSection is the only writer: it reads the current file, rebuilds a
 * SETTINGS object with a new structure value, and overwrites the file with indented JSON. Callers
 * can therefore change main.profilename at any time, and later calls simply read or write the
 * other profile's file.
 */
using Newtonsoft.Json;
using System.IO;
using System.Collections.Generic;

namespace PoE_ElvoVan.json
{
    /// <summary>
    /// Holds no fields, so the profile file on disk is the only state shared between its static
    /// methods.
    /// </summary>
    internal class settings
    {

        /// <summary>
        /// Each call opens, reads and parses the entire file only to return the version string, so
        /// calling several getters in a row parses the file once per call.
        /// </summary>
        internal static string GetVersion()
        {
            // The path is relative, so it resolves against the process's current working
            // directory; for a profile name of Default it becomes profiles/Default/Default.json,
            // and File.ReadAllText throws if that file or folder does not exist.
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.version;
        }

        /// <summary>
        /// Like every getter here, the result comes from a fresh read of the file, so a value
        /// changed by WriteSection or by editing the file is picked up on the next call.
        /// </summary>
        internal static string GetLeague()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.league;
        }

        /// <summary>
        /// Returns the profile value stored inside the JSON, which is read from the file and is
        /// separate from the main.profilename used to locate that file.
        /// </summary>
        internal static string GetProfile()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.profile;
        }
        /// <summary>
        /// The numeric getters return whatever integer the JSON holds; when a key is absent,
        /// Json.NET leaves the property at its C# default, which is 0 for an int.
        /// </summary>
        public static int GetTierValue()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierValue;
        }

        public static int GetUniqueValue()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.uniqueValue;
        }
        public static int GetFossilValue()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.fossilValue;
        }

        public static int GetCardValue()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.cardValue;
        }

        /// <summary>
        /// The tier flags from here through GetTierQuiver each return one boolean per weapon or
        /// armour type; a flag missing from the JSON deserializes as false.
        /// </summary>
        internal static bool GetTier1HAxe()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tier1HAxe;
        }

        internal static bool GetTier2HAxe()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tier2HAxe;
        }
        internal static bool GetTierBow()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierBow;
        }
        internal static bool GetTierClaw()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierClaw;
        }
        internal static bool GetTierDagger()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierDagger;
        }
        internal static bool GetTier1HMace()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tier1HMace;
        }
        internal static bool GetTier2HMace()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tier2HMace;
        }
        internal static bool GetTierSceptre()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierSceptre;
        }
        internal static bool GetTierStaff()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierStaff;
        }
        internal static bool GetTier1HSword()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tier1HSword;
        }

        internal static bool GetTier2HSword()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tier2HSword;
        }
        internal static bool GetTierWand()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierWand;
        }

        internal static bool GetTierBody()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierBody;
        }
        internal static bool GetTierBoots()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierBoots;
        }

        internal static bool GetTierGloves()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierGloves;
        }
        internal static bool GetTierHelmet()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierHelmet;
        }
        internal static bool GetTierShield()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierShield;
        }
        internal static bool GetTierQuiver()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierQuiver;
        }

        /// <summary>
        /// Returns the install flag stored in the profile, read fresh from disk like the other
        /// getters.
        /// </summary>
        internal static bool GetInstall()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.install;
        }
        /// <summary>
        /// Returns the stored path string exactly as it appears in the JSON, without resolving or
        /// checking it.
        /// </summary>
        internal static string GetPath()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.path;
        }
        /// <summary>
        /// The returned list belongs to a SETTINGS object built for this call only, so adding to or
        /// removing from it never reaches the file; to persist a change, the file itself must be
        /// rewritten.
        /// </summary>
        internal static List<string> GetTierBaseInclude()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierBaseInclude;
        }
        /// <summary>
        /// Returns the exclude list from a fresh parse; it may be null when the JSON omits the key
        /// or sets it to null.
        /// </summary>
        internal static List<string> GetTierBaseExclude()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.tierBaseExclude;
        }
        /// <summary>
        /// Reads the Structures list, which is distinct from the single structure value that
        /// WriteSection replaces.
        /// </summary>
        internal static List<string> GetStructures()
        {
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));

            return content.Structures;
        }
        /// <summary>
        /// Replaces only the structure value in the profile file and keeps every other value named
        /// in the initializer below as it currently is on disk.
        /// </summary>
        public static void WriteSection(string structure)
        {


            // The file must be read before it is rewritten, because the new object is built from
            // these values; skipping the read would reset every other property to its default.
            SETTINGS content = JsonConvert.DeserializeObject<SETTINGS>(File.ReadAllText("profiles/" + main.profilename + "/" + main.profilename + ".json"));
            // Each property is copied by hand, so a property added to SETTINGS must also be listed
            // here or WriteSection will write it back with its default value. List properties are
            // assigned by reference, which is harmless because content is discarded once the
            // method ends.
            SETTINGS input = new SETTINGS
            {
                version = content.version,
                league = content.league,
                profile = content.profile,
                tierValue = content.tierValue,
                tier1HAxe = content.tier1HAxe,
                tier2HAxe = content.tier2HAxe,
                tierBow = content.tierBow,
                tierClaw = content.tierClaw,
                tierDagger = content.tierDagger,
                tier1HMace = content.tier1HMace,
                tier2HMace = content.tier2HMace,
                tierSceptre = content.tierSceptre,
                tierStaff = content.tierStaff,
                tier1HSword = content.tier1HSword,
                tier2HSword = content.tier2HSword,
                tierWand = content.tierWand,
                tierBody = content.tierBody,
                tierBoots = content.tierBoots,
                tierGloves = content.tierGloves,
                tierHelmet = content.tierHelmet,
                tierShield = content.tierShield,
                tierQuiver = content.tierQuiver,
                uniqueValue = content.uniqueValue,
                tierBaseInclude = content.tierBaseInclude,
                tierBaseExclude = content.tierBaseExclude,
                fossilValue = content.fossilValue,
                cardValue = content.cardValue,
                install = content.install,
                path = content.path,
                structure = structure,
                Structures = content.Structures,
                Sizes = content.Sizes,
                Colors = content.Colors,
                Shapes = content.Shapes,
                Actions = content.Actions,
                Conditions = content.Conditions,
                Operators = content.Operators
            };

            // Indented formatting keeps the profile readable and editable by hand; the getters
            // parse it the same way whatever the formatting.
            string json = JsonConvert.SerializeObject(input, Formatting.Indented);
            // WriteAllText replaces the whole file using the same relative path the getters read,
            // so the next getter call sees the new structure value together with the copied
            // values.
            File.WriteAllText("profiles/" + main.profilename + "/" + main.profilename + ".json", json);


        }


    }
} 
