/*
 * Turns a section's Filson JSON into item-filter text. Compile reads the section file and
 * deserializes it into a RootBlocks of Block records, then hands each block to DoCompile, which
 * appends a Show or Hide line followed by indented Class, BaseType, color, font size, condition
 * and action lines. All writing goes through the static outpath field, which Compile sets before
 * each DoCompile call, and every line is appended rather than overwritten. DoSplash writes a
 * comment header to the same file and is called first, so the header comes before the blocks. The
 * Strict filter differs from Normal only for blocks whose Type is "Normal": they are hidden and
 * written without actions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace PoE_ElvoVan.compiler {
    /// <summary>
    /// One block of a Filson section. Properties without a JsonProperty attribute are matched
    /// against JSON keys of the same name, which Newtonsoft matches case-insensitively. DoCompile
    /// only compares Type with "Normal", and Show picks between Show and Hide.
    /// </summary>
    public class Block {
        public string Type { get; set; }
        public bool Show { get; set; }
        /// <summary>
        /// Class and BaseType entries are written through string.Format, so each entry is printed
        /// in its string form, quoted and preceded by a space.
        /// </summary>
        public List<object> Class { get; set; }
        public List<object> BaseType { get; set; }
        /// <summary>
        /// Only element [0] of each color list is written, verbatim, so the whole color value has
        /// to sit in that first element.
        /// </summary>
        public List<string> SetTextColor { get; set; }
        public List<string> SetBackgroundColor { get; set; }
        public List<string> SetBorderColor { get; set; }
        public string SetFontSize { get; set; }
        /// <summary>
        /// Conditions and Actions are iterated without a null check, so each block needs both
        /// arrays; empty arrays are allowed.
        /// </summary>
        public List<Condition> Conditions { get; set; }
        public List<Action> Actions { get; set; }
    }

    /// <summary>
    /// A filter condition read from the keys "name", "op" and "value"; whether op is printed
    /// depends on the name, as decided in DoCompile.
    /// </summary>
    public class Condition {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("op")]
        public string Operator { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// An action read from the keys "name", "va", "vb", "vc" and "vd"; each action name known to
    /// DoCompile prints a fixed number of these values in order.
    /// </summary>
    public class Action {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("va")]
        public string ValueA { get; set; }
        [JsonProperty("vb")]
        public string ValueB { get; set; }
        [JsonProperty("vc")]
        public string ValueC { get; set; }
        [JsonProperty("vd")]
        public string ValueD { get; set; }
    }

    /// <summary>
    /// The top-level JSON object, whose "blocks" array holds the blocks in the order they are
    /// written.
    /// </summary>
    public class RootBlocks {
        public List<Block> blocks { get; set; }
    }
    
    class section {
        /// <summary>
        /// Path that DoCompile appends to. Compile sets it before each block, e.g. filter "Strict"
        /// and section "flask" give out/Strict/flask.filter.
        /// </summary>
        public static string outpath = "";

        /// <summary>
        /// Accumulators for the quoted Class and BaseType lists of the block being compiled. They
        /// start null, which string concatenation treats as empty, and DoCompile clears them at the
        /// end of every block.
        /// </summary>
        private static string iC = null;
        private static string iB = null;

        /// <summary>
        /// Compiles one section for one filter (Normal or Strict) by appending every block of its
        /// JSON to the section's output file. A missing JSON file makes File.ReadAllText throw.
        /// </summary>
        public static void Compile(string section, string filter) {
            if (File.Exists(outpath)) {
                File.Delete("out/" + section + ".filter");
            }

            // Sections are read from filson/ unless a profile is active, in which case
            // profiles/NAME/filson/ is used instead.
            string jsonfile = "filson/" + section + ".json";

            if (main.profile) {
                jsonfile = "profiles/" + main.profilename + "/filson/" + section + ".json";
            }

            string json = File.ReadAllText(jsonfile, System.Text.Encoding.UTF8);
            var root = JsonConvert.DeserializeObject<RootBlocks>(json);
            // Blocks are written in array order; an empty array appends nothing.
            foreach (Block bl in root.blocks) {
                outpath = "out/" + filter + "/" + section + ".filter";

                DoCompile(bl, bl.Type, filter);
            }
        }

        /// <summary>
        /// Writes the comment header of the section's output file. It computes its own path instead
        /// of using the outpath field, so it can be called before Compile sets that field.
        /// </summary>
        public static void DoSplash(string filter, string section ) {
            string outpath = "out/" + filter + "/" + section + ".filter";

            File.AppendAllText(outpath, "#### Filson - PoE Item Filter JSON Parsing - ElvoVan v" + main.version + System.Environment.NewLine);
            File.AppendAllText(outpath, "#### Filson and ElvoVan are developped by jdoe." + System.Environment.NewLine);
            File.AppendAllText(outpath, "#### MxGit:     https://git.example/jdoe/PoE-ElvoVan" + System.Environment.NewLine);
            File.AppendAllText(outpath, "#### MxPoE:     https://poe.example/" + System.Environment.NewLine);
            File.AppendAllText(outpath, "#### Contact:   jdoe@poe.example / http://chat.example" + System.Environment.NewLine);
        }

        /// <summary>
        /// Appends one block: a blank separator line, the Show or Hide line, then the indented rule
        /// lines. bltype is the block's own Type, as passed in by Compile.
        /// </summary>
        public static void DoCompile(Block bl, string bltype, string filter) {
            File.AppendAllText(outpath, System.Environment.NewLine);
            
            string show;

            if (bl.Show == true) {
                show = "Show";
            } else {
                show = "Hide";
            }

            // In the Strict filter a Normal block is forced to Hide whatever its Show value is.
            // Its conditions are still written, so the Hide rule matches the same items.
            if((bltype == "Normal") && (filter == "Strict")) {
                //If the source section is Normal, Strict will Hide it.
                show = "Hide";
            }
            
            File.AppendAllText(outpath, show + System.Environment.NewLine);

            if(bl.Class != null) {
                foreach (object Class in bl.Class) {
                    // Each entry adds a space and the quoted value, so ["Currency","Maps"] gives
                    // the line Class followed by "Currency" "Maps", with an extra space after
                    // Class.
                    iC = iC + string.Format(" \"{0}\"", Class);
                }
                
                // An empty list leaves iC empty, so no Class line is written.
                if (!string.IsNullOrEmpty(iC)) {
                    File.AppendAllText(outpath, "    Class " + iC + " " + System.Environment.NewLine);
                }
            }
            
            if(bl.BaseType != null) {
                foreach (object BaseType in bl.BaseType) {
                    iB = iB + string.Format(" \"{0}\"", BaseType);
                }
                
                if (!string.IsNullOrEmpty(iB)) {
                    File.AppendAllText(outpath, "    BaseType " + iB + " " + System.Environment.NewLine);
                }
            }

            // Element [0] is read unconditionally, so the JSON must give each color list at least
            // one element, even a null one. A null first element skips the line.
            if (bl.SetTextColor[0] != null) {
                File.AppendAllText(outpath, "    SetTextColor " + bl.SetTextColor[0] + " " + System.Environment.NewLine);
            }
            
            if (bl.SetBackgroundColor[0] != null) {
                File.AppendAllText(outpath, "    SetBackgroundColor " + bl.SetBackgroundColor[0] + " " + System.Environment.NewLine);
            }
            
            if (bl.SetBorderColor[0] != null) {
                File.AppendAllText(outpath, "    SetBorderColor " + bl.SetBorderColor[0] + " " + System.Environment.NewLine);
            }
            
            if (bl.SetFontSize != null) {
                File.AppendAllText(outpath, "    SetFontSize " + bl.SetFontSize + System.Environment.NewLine);
            }
            
            // Most condition names print name, op and value. Example: name ItemLevel, op >=, value
            // 75 gives "    ItemLevel >= 75 ".
            foreach (Condition cond in bl.Conditions) {
                string condname = cond.Name;
                string condop = cond.Operator;
                string condvalue = cond.value;

                switch (cond.Name) {
                    case "AreaLevel":
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                    
                    case "ItemLevel":
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                    
                    case "DropLevel":
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                    
                    case "Quality":
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                    
                    case "Rarity":
                        // Rarity ignores op, so name Rarity with op >= and value Rare prints "
                        // Rarity Rare ". Any comparison has to be part of value.
                        File.AppendAllText(outpath, "    " + condname + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                       
                    case "LinkedSockets":
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                    
                    case "SocketGroup":
                        // SocketGroup wraps the value in double quotes, e.g. op >= and value RGB
                        // give SocketGroup >= "RGB".
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + "\"" + condvalue + "\" " + System.Environment.NewLine);
                        break;
                    
                    case "Sockets":
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                    
                    case "Height":
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                    
                    case "Width":
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                    
                    case "HasExplicitMod":
                        // HasExplicitMod drops op and wraps the whole value in double quotes.
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            "\"" + condvalue + "\" "+ System.Environment.NewLine);
                        break;

                    case "AnyEnchantment":
                        File.AppendAllText(outpath, "    " + condname + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                    
                    case "StackSize":
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                   
                    case "GemLevel":
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + condvalue + " " + System.Environment.NewLine);
                        break;
                    
                    case "GemQualityType":
                        // This and the following flag-like names up to BlightedMap drop op and
                        // print the value as given.
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;
                    
                    case "AlternateQuality":
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;

                    case "Identified":
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;

                    case "Corrupted":
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;
                    
                    case "Mirrored":
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;
                    
                    case "ElderItem":
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;

                    case "ShaperItem":
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;

                    case "HasInfluence":
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;
                    
                    case "FracturedItem":
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;
                    
                    case "SynthesisedItem":
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;
                    
                    case "BlightedMap":
                        File.AppendAllText(outpath, "    " + condname + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;
                    
                    case "MapTier":
                        // MapTier, unlike the flags above it, keeps the operator, e.g. op >= and
                        // value 14 give MapTier >= 14.
                        File.AppendAllText(outpath, "    " + condname + " " + condop + " " + 
                            condvalue + " "+ System.Environment.NewLine);
                        break;
                    
                    // Condition names not listed above produce no line.
                    default:
                        break;
                }

            }
            
            // If Source block is Normal & Destination Filter is Strict, Block is already Hidden.
            // No Actions to apply to this block.
            if(!((bltype == "Normal") && (filter == "Strict"))) {
                
                // Actions are written only when the block is not forced to Hide; a Normal block in
                // the Strict filter gets none.
                foreach (Action act in bl.Actions) {
                string actname = act.Name;
                string actva = act.ValueA;
                string actvb = act.ValueB;
                string actvc = act.ValueC;
                string actvd = act.ValueD;

                // PlayAlertSound and PlayEffect print va and vb, MinimapIcon prints va to vc, and
                // CustomAlertSound prints va in quotes. Other names are dropped. Example:
                // MinimapIcon with va 0, vb Red and vc Star gives "    MinimapIcon 0 Red Star ".
                switch (act.Name) {
                    case "PlayAlertSound":
                        File.AppendAllText(outpath, "    " + actname + " " + actva + " " + actvb + " "  + System.Environment.NewLine);
                        break;
                    
                    case "CustomAlertSound":
                        File.AppendAllText(outpath, "    " + actname +  " " + "\"" + actva + "\" " + System.Environment.NewLine);
                        break;
                    
                    case "MinimapIcon":
                        File.AppendAllText(outpath, "    " + actname + " " + actva + " " + actvb + " "  + actvc + " " + System.Environment.NewLine);
                        break;

                    case "PlayEffect":
                        File.AppendAllText(outpath, "    " + actname + " " + actva + " "  + actvb + " "
                            + System.Environment.NewLine);
                        break;
                    
                    default:
                        break;
                    }
                }
            }

            // iC and iB are static and only appended to, so clearing them here keeps one block's
            // Class and BaseType lists from carrying into the next block.
            iB = "";
            iC = "";
        }
    }
}
