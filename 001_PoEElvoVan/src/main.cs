/*
 * Builds the two item filters end to end. It resolves the profile, empties data/, gen/ and out/,
 * downloads price lists, and runs the section generators into gen/. Then, for Normal and then
 * Strict, it appends every section listed by the structure settings into one out/FILTER.filter.
 * Generated sections come unchanged from gen/, while the others are compiled from Filson JSON
 * through section. The finished files can also be copied into a configured path.
 */
using System;
using System.IO;
using System.Text;
using PoE_ElvoVan.compiler;
using PoE_ElvoVan.generator;
using PoE_ElvoVan.json;

namespace PoE_ElvoVan
{
    class main
    {
        public static string version;
        /// <summary>
        /// True when the default profile names another one; profilename is then that name, and
        /// settings and Filson sections come from profiles/NAME/.
        /// </summary>
        public static bool profile = false;
        public static string profilename = "default";

        /// <summary>
        /// The sections written by the generators into gen/; every other section of a structure is
        /// compiled from its Filson JSON.
        /// </summary>
        static readonly string[] generated = { "tier", "weapon", "accessory", "fossil", "scarab" };

        public static void Main(string[] args)
        {
            string name = settings.GetProfile();
            // The profile switches only for a non-empty name other than "default"; otherwise
            // profile stays false and profilename stays "default".
            if (!string.IsNullOrEmpty(name) && name != profilename)
            {
                profile = true;
                profilename = name;
            }
            version = settings.GetVersion();
            msg.CMW("ElvoVan v" + version + ", profile " + profilename, true, 1);

            // Every writer appends, so each run starts from empty folders.
            foreach (string dir in new[] { "data", "gen", "out" })
            {
                if (Directory.Exists(dir)) { Directory.Delete(dir, true); }
            }
            Directory.CreateDirectory("data");
            Directory.CreateDirectory("gen");
            Directory.CreateDirectory("out/Normal");
            Directory.CreateDirectory("out/Strict");

            // Setting ELVOVAN_NINJA replaces the price API base. Each request is base +
            // /itemoverview?league=L&type=T, with T one of the five types downloaded below.
            string ninja = Environment.GetEnvironmentVariable("ELVOVAN_NINJA") ?? "https://poe.ninja/api/data";
            string league = settings.GetLeague();
            string overview = ninja + "/itemoverview?league=" + league + "&type=";
            msg.CMW("Downloading prices for " + league, true, 1);
            web.SaveString(overview + "BaseType", "data/ninja.base.json");
            web.SaveString(overview + "Fossil", "data/ninja.fossil.json");
            web.SaveString(overview + "Scarab", "data/ninja.scarab.json");
            web.SaveString(overview + "UniqueWeapon", "data/ninja.weapon.json");
            web.SaveString(overview + "UniqueAccessory", "data/ninja.accessory.json");

            msg.CMW("Generating sections", true, 1);
            // The generators run only after every download finishes. main later reads
            // gen/NAME.filter for each name passed as their first argument.
            TierFilter.Gen("tier", settings.GetTierValue(), settings.GetTier1HAxe(), settings.GetTier2HAxe(), settings.GetTierBow(), settings.GetTierClaw(), settings.GetTierDagger(), settings.GetTier1HMace(), settings.GetTier2HMace(), settings.GetTierSceptre(), settings.GetTierStaff(), settings.GetTier1HSword(), settings.GetTier2HSword(), settings.GetTierWand(), settings.GetTierBody(), settings.GetTierBoots(), settings.GetTierGloves(), settings.GetTierHelmet(), settings.GetTierShield(), settings.GetTierQuiver(), settings.GetTierBaseInclude(), settings.GetTierBaseExclude());
            weapon.Gen("weapon", settings.GetUniqueValue());
            AccessoryGenerator.GenAccessory("accessory", settings.GetUniqueValue());
            fossil.Gen("fossil", settings.GetFossilValue());
            scarab.Gen("scarab");

            foreach (string filter in new[] { "Normal", "Strict" })
            {
                // Parts are appended in the order GetStructures returns, so that order becomes the
                // section order of the filter.
                string file = "out/" + filter + ".filter";
                foreach (string sec in settings.GetStructures())
                {
                    msg.CMW(filter + ": " + sec, true, 0);
                    settings.WriteSection(sec);
                    string part = "gen/" + sec + ".filter";
                    // Names in generated skip the Filson compile and use the gen/ output, which is
                    // the same for Normal and Strict. Every other section is compiled separately
                    // for each filter, header first.
                    if (Array.IndexOf(generated, sec) < 0)
                    {
                        section.DoSplash(filter, sec);
                        section.Compile(sec, filter);
                        part = "out/" + filter + "/" + sec + ".filter";
                    }
                    // A generator with nothing to list writes no file.
                    if (File.Exists(part))
                    {
                        File.AppendAllText(file, File.ReadAllText(part, Encoding.UTF8), Encoding.UTF8);
                    }
                }
                msg.CMW("Written " + file, true, 2);
            }

            if (settings.GetInstall())
            {
                string path = settings.GetPath();
                // Copying with overwrite set replaces any existing Normal.filter and Strict.filter
                // at the install path.
                File.Copy("out/Normal.filter", Path.Combine(path, "Normal.filter"), true);
                File.Copy("out/Strict.filter", Path.Combine(path, "Strict.filter"), true);
                msg.CMW("Installed into " + path, true, 2);
            }
        }
    }
}
