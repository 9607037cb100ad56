/*
 * Holds a document's page setup as string values keyed by name and switches it between three
 * sources: the document's own values, a custom set kept in the app's settings file, and named
 * global sets kept one per text file. Each source starts from the native values a subclass fills
 * in, and custom or global values are laid over them. The constructor reads the paper list, the
 * globals and the saved choice, then snapshots the values. Update writes the choice and values
 * back and takes a new snapshot, and Restore returns to the last one. Values are stored as
 * invariant-culture strings, which the typed getters parse back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Mirilix.SDK
{
    /// <summary>
    /// Their numbers 0, 1 and 2 are what UsePageSetup stores, which the constructor compares as "1"
    /// and "2".
    /// </summary>
    public enum pbPageSetupTypeEnu
    {
        NATIVE,
        CUSTOM,
        GLOBAL
    }

    /// <summary>
    /// An entry of the page setup list: the native, the custom or a global page setup.
    /// </summary>
    public class PageSetupListItem
    {
        public pbPageSetupTypeEnu Type;
        public string Name;
        public int Index;
        /// <summary>
        /// ToString adds " (read-only)" to the name when this is set.
        /// </summary>
        public bool ReadOnly;

        public PageSetupListItem(pbPageSetupTypeEnu type, string name, int index, bool readOnly)
        {
            Type = type;
            Name = name;
            Index = index;
            ReadOnly = readOnly;
        }

        public override string ToString()
        {
            return ReadOnly ? Name + " (read-only)" : Name;
        }
    }

    /// <summary>
    /// A paper, its width and height in inches.
    /// </summary>
    public class Media
    {
        public string MediaName;
        public double Width;
        public double Height;
        public bool Display;

        public override string ToString()
        {
            return MediaName;
        }
    }

    /// <summary>
    /// The page setup of a document: named values, switched between the document's own (native) ones,
    /// the saved custom ones and the global page setups that all users of the machine share.
    /// Saved as name=value text files under PushbuttonPub.DataFolder.
    /// </summary>
    public abstract class APageSetup
    {
        private const string USE_PAGE_SETUP = "UsePageSetup";
        private const string GLOBAL_PAGE_SETUP_SELECTED = "GlobalPageSetupSelected";

        private readonly string m_sAppName;
        /// <summary>
        /// Papers in file order; Get("Medias") hands out this list itself.
        /// </summary>
        private readonly ArrayList m_aMedias = new ArrayList();
        private Dictionary<string, string> m_xValues = new Dictionary<string, string>();
        /// <summary>
        /// Snapshot of the values at the last load or Update, which Restore copies back.
        /// </summary>
        private Dictionary<string, string> m_xSaved;
        /// <summary>
        /// Globals by name, kept sorted so GlobalPageSetupNames and list positions follow one
        /// order.
        /// </summary>
        private SortedDictionary<string, Dictionary<string, string>> m_xGlobals;

        protected APageSetup(ANativeDoc doc, string appName)
        {
            m_sAppName = appName;
            // Each line holds a name, a width, a height and a display flag, comma separated with
            // invariant decimals; only "1" in the fourth field marks a paper as displayed.
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Medias.txt")))
            {
                string[] fields = line.Split(',');
                Media media = new Media();
                media.MediaName = fields[0];
                media.Width = double.Parse(fields[1], CultureInfo.InvariantCulture);
                media.Height = double.Parse(fields[2], CultureInfo.InvariantCulture);
                media.Display = fields[3] == "1";
                m_aMedias.Add(media);
            }

            // The globals must be loaded first, since InitalizeGlobal looks the saved name up in
            // them.
            LoadGlobalPageSetups(doc);
            Dictionary<string, string> saved = Read(SettingsFile);
            string use;
            // A missing settings file or key leaves use null, which falls through to the native
            // values.
            saved.TryGetValue(USE_PAGE_SETUP, out use);
            if (use == "1")
                Initialize(doc, pbPageSetupTypeEnu.CUSTOM);
            else if (use == "2")
                InitalizeGlobal(doc, saved[GLOBAL_PAGE_SETUP_SELECTED]);
            else
                Initialize(doc, pbPageSetupTypeEnu.NATIVE);
            // A copy, so later Set calls don't change the snapshot.
            m_xSaved = new Dictionary<string, string>(m_xValues);
        }

        /// <summary>
        /// Sets the document's own page setup values.
        /// </summary>
        protected abstract void SetNativeValues(ANativeDoc doc);

        public string NativePageSetupName
        {
            get { return m_sAppName + " Page Setup"; }
        }

        public object Get(string name)
        {
            // Medias is the one name served from the paper list instead of the value table.
            return name == "Medias" ? (object)m_aMedias : GetString(name);
        }

        public string GetString(string name)
        {
            string value;
            // A missing name reads as empty, which the number getters turn into 0.
            return m_xValues.TryGetValue(name, out value) ? value : "";
        }

        public double GetDouble(string name)
        {
            double value;
            // On a failed parse TryParse leaves 0, so empty or non-numeric text gives 0.
            double.TryParse(GetString(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public int GetInt(string name)
        {
            // Truncates toward zero, e.g. "2.9" gives 2.
            return (int)GetDouble(name);
        }

        public bool GetBool(string name)
        {
            return GetDouble(name) != 0;
        }

        /// <summary>
        /// Sets a value: an int, a string or a double.
        /// </summary>
        public void Set(string name, IConvertible value)
        {
            // Invariant culture keeps the decimal point, e.g. 7.5 is stored as "7.5" on any
            // machine, matching the invariant parse in GetDouble.
            m_xValues[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public void Initialize(ANativeDoc doc, pbPageSetupTypeEnu type)
        {
            // A new table drops the keys of the previous source, e.g. a global's, before the
            // native values go in.
            m_xValues = new Dictionary<string, string>();
            SetNativeValues(doc);
            if (type == pbPageSetupTypeEnu.CUSTOM)
                Copy(Read(SettingsFile), m_xValues);
            Set(USE_PAGE_SETUP, (int)type);
        }

        public void InitalizeGlobal(ANativeDoc doc, string name)
        {
            Initialize(doc, pbPageSetupTypeEnu.NATIVE);
            Dictionary<string, string> values;
            // An unknown name leaves the native values, still marked as that global.
            if (m_xGlobals.TryGetValue(name, out values))
                Copy(values, m_xValues);
            Set(USE_PAGE_SETUP, (int)pbPageSetupTypeEnu.GLOBAL);
            Set(GLOBAL_PAGE_SETUP_SELECTED, name);
        }

        /// <summary>
        /// Saves which page setup is used, the custom values when Custom is used,
        /// and the values of the global page setup when a writable one is used.
        /// </summary>
        public void Update(ANativeDoc doc, string name)
        {
            int use = GetInt(USE_PAGE_SETUP);
            // For Custom the current values become the file's content; otherwise only the two
            // choice keys are replaced in the file, so custom values saved earlier survive for a
            // later switch back.
            Dictionary<string, string> saved = use == (int)pbPageSetupTypeEnu.CUSTOM ? m_xValues : Read(SettingsFile);
            saved[USE_PAGE_SETUP] = GetString(USE_PAGE_SETUP);
            saved[GLOBAL_PAGE_SETUP_SELECTED] = GetString(GLOBAL_PAGE_SETUP_SELECTED);
            Write(SettingsFile, saved);
            // The global is written under the name passed in, and only when the probe write
            // succeeds, so a read-only global keeps its file.
            if (use == (int)pbPageSetupTypeEnu.GLOBAL && IsGlobalWritable(m_sAppName))
            {
                AddGlobal(name);
                Write(GlobalFile(name), m_xValues);
            }
            // New snapshot, so a later Restore returns to what was just saved.
            m_xSaved = new Dictionary<string, string>(m_xValues);
        }

        /// <summary>
        /// Puts back the values as they were last loaded or saved.
        /// </summary>
        public void Restore()
        {
            // A copy, so the snapshot survives further edits.
            m_xValues = new Dictionary<string, string>(m_xSaved);
        }

        #region Global page setups

        public string DefaultPageSetup;

        public string[] GlobalPageSetupNames
        {
            // A new array on each call, in sorted key order; the management form indexes it by
            // list row.
            get { return m_xGlobals.Keys.ToArray(); }
        }

        /// <summary>
        /// Reads the application's global page setups and the default one's name.
        /// </summary>
        public void LoadGlobalPageSetups(ANativeDoc doc)
        {
            // Replaced first, so edits not yet saved are dropped; a missing folder leaves no
            // globals.
            m_xGlobals = new SortedDictionary<string, Dictionary<string, string>>();
            string folder = GlobalFolder(m_sAppName);
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*.txt"))
                m_xGlobals[Path.GetFileNameWithoutExtension(file)] = Read(file);
            string defaultFile = Path.Combine(folder, "Default");
            DefaultPageSetup = File.Exists(defaultFile) ? File.ReadAllText(defaultFile) : null;
        }

        /// <summary>
        /// Adds, or replaces, a global page setup holding the current values.
        /// </summary>
        public void AddGlobal(string name)
        {
            // A copy, so later changes to the current values don't alter the global.
            m_xGlobals[name] = new Dictionary<string, string>(m_xValues);
        }

        public void DeleteGlobal(string name)
        {
            m_xGlobals.Remove(name);
        }

        /// <summary>
        /// Writes the global page setups as they are now, and the default one's name.
        /// </summary>
        public void SaveGlobalPageSetups()
        {
            string folder = GlobalFolder(m_sAppName);
            Directory.CreateDirectory(folder);
            // Deletes the files of globals removed since loading, so the folder ends up matching
            // the table.
            foreach (string file in Directory.GetFiles(folder, "*.txt"))
                if (!m_xGlobals.ContainsKey(Path.GetFileNameWithoutExtension(file)))
                    File.Delete(file);
            foreach (KeyValuePair<string, Dictionary<string, string>> global in m_xGlobals)
                Write(GlobalFile(global.Key), global.Value);
            // The Default file is written in every case, empty when no default is set.
            File.WriteAllText(Path.Combine(folder, "Default"), DefaultPageSetup ?? "");
        }

        public static bool IsGlobalWritable(string appName)
        {
            try
            {
                // Probes by creating and deleting a file; any failure, such as a folder of that
                // name in the way or no permission, counts as not writable.
                string probe = Path.Combine(GlobalFolder(appName), ".writable");
                // Creating the folder is part of the probe, so a check can leave an empty global
                // folder behind.
                Directory.CreateDirectory(GlobalFolder(appName));
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        private string SettingsFile
        {
            get { return Path.Combine(PushbuttonPub.DataFolder, m_sAppName, "PageSetup.txt"); }
        }

        private static string GlobalFolder(string appName)
        {
            return Path.Combine(PushbuttonPub.DataFolder, appName, "Global");
        }

        private string GlobalFile(string name)
        {
            return Path.Combine(GlobalFolder(m_sAppName), name + ".txt");
        }

        private static Dictionary<string, string> Read(string path)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            // A missing file reads as no values.
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                    values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
            return values;
        }

        private static void Write(string path, Dictionary<string, string> values)
        {
            // Creates the folder first, e.g. the app folder on the first save.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, values.Select(value => value.Key + "=" + value.Value).ToArray());
        }

        private static void Copy(Dictionary<string, string> from, Dictionary<string, string> to)
        {
            // Overwrites keys present in both tables and keeps the rest of to.
            foreach (KeyValuePair<string, string> value in from)
                to[value.Key] = value.Value;
        }
    }
}
