/*
 * Loads whitespace-separated key and value lines from permeate.dat into a shared map and hands
 * them to registered objects. PermeateDataClass and PermeateBehaviour instances register
 * themselves on construction; Start reads the file if it is newer and calls DataStart on all of
 * them, and LateUpdate polls the write time each frame and, when newer, re-reads and calls
 * DataUpdate. Difficulty is a fixed set of five instances whose values come from keys prefixed
 * with their name.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class Difficulty : PermeateDataClass {

    /// <summary>
    /// Declared before the instances so the list exists when each constructor adds itself; list
    /// order, Easy to Practice_Mode, defines the indices used below.
    /// </summary>
    private static List<Difficulty> difficulties = new List<Difficulty>();
    public static readonly Difficulty EASY = new Difficulty("Easy");
    public static readonly Difficulty NORMAL = new Difficulty("Normal");
    public static readonly Difficulty HARD = new Difficulty("Hard");
    public static readonly Difficulty IMPOSSIBLE = new Difficulty("Impossible");
    public static readonly Difficulty PRACTICE = new Difficulty("Practice_Mode");
    /// <summary>
    /// Index into difficulties; 1 selects NORMAL by default.
    /// </summary>
    private static int difficulty = 1;

    private readonly string dName;
    private float maxHealth;
    private float maxStamina;
    private int time;

    private Difficulty(string name) {
        dName = name;
        difficulties.Add(this);
        // Runs during static initialization, when the map may still be empty, so the values can be
        // 0 until DataStart or DataUpdate runs.
        DataUpdate();
    }

    public string GetName() {
        return dName;
    }

    public float GetMaxHealth() {
        return maxHealth;
    }

    public float GetMaxStamina() {
        return maxStamina;
    }

    public float GetTimeScale() {
        return 1.0F;
    }

    public int GetTime() {
        return time;
    }

    public static Difficulty GetDifficulty() {
        return difficulties[difficulty];
    }

    public static Difficulty ToggleDifficulty() {
        // Advances and wraps: from index 4, Practice_Mode, (4 + 1) % 5 gives 0, Easy.
        return difficulties[difficulty = (difficulty + 1) % difficulties.Count];
    }

    public override void DataStart() {
        DataUpdate();
    }

    public override void DataUpdate() {
        maxHealth = PermeateData.GetFloat(dName + "MaxHealth");
        // Keys join the name and a suffix, such as HardMaxStamina or Practice_ModeTime.
        maxStamina = PermeateData.GetFloat(dName + "MaxStamina");
        time = PermeateData.GetInt(dName + "Time");
    }

}

public abstract class PermeateBehaviour : MonoBehaviour {

    public abstract void DataStart();

    public abstract void DataUpdate();

    /// <summary>
    /// Instances register when constructed, before Awake, and leave when destroyed.
    /// </summary>
    protected PermeateBehaviour() {
        PermeateData.Add(this);
    }

    /// <summary>
    /// Subclasses overriding this must call the base, or the destroyed object stays in the list and
    /// still receives DataUpdate calls.
    /// </summary>
    protected virtual void OnDestroy() {
        PermeateData.Remove(this);
    }
}

public class PermeateData : MonoBehaviour {

    private const string DATA_PATH = "permeate.dat";
    /// <summary>
    /// Static, so it persists across scenes; starting at 0 makes the first timestamp check trigger
    /// a read.
    /// </summary>
    private static long readTime = 0;

    private static List<PermeateBehaviour> objects = new List<PermeateBehaviour>();
    private static List<PermeateDataClass> dataClasses = new List<PermeateDataClass>();
    private static Dictionary<string, string> map = new Dictionary<string, string>();

    public static void Add(PermeateBehaviour obj) {
        objects.Add(obj);
    }

    public static void Remove(PermeateBehaviour obj) {
        objects.Remove(obj);
    }

    public static void Add(PermeateDataClass obj) {
        dataClasses.Add(obj);
    }

    public static void Read() {
        Debug.Log("[PermeateData] Reading data...");
        // Runs of CR and LF split the lines; because of the capture group the separators also come
        // back as entries, and each splits into two empty words that store a value under the empty
        // key.
        string[] lines = Regex.Split(File.ReadAllText(DATA_PATH), @"(\r|\n)+");
        map.Clear();
        foreach (string line in lines) {
            if (line.Length == 0) {
                continue;
            }
            // The first word is the key and the rest are rejoined with single spaces, so
            // whitespace runs inside a value collapse; a line with leading whitespace gets an
            // empty first word as its key.
            string[] words = Regex.Split(line, @"\s+");
            if (words.Length >= 2) {
                string key = words[0];
                // Only a standalone # word marks a comment line; #text is stored as a key, and a
                // repeated key keeps its last value.
                if (key.Equals("#")) {
                    continue;
                }
                string value = words[1];
                for (int i = 2; i < words.Length; i++) {
                    value = value + " " + words[i];
                }
                map[key] = value;
            }
        }
        Debug.Log("[PermeateData] Completed reading.");
    }

    /// <summary>
    /// A missing key gives 0, null or false; text that does not parse throws. Decimals take a
    /// point, whatever the machine's culture.
    /// </summary>
    public static int GetInt(string name) {
        return !map.ContainsKey(name)? 0 : System.Convert.ToInt32(map[name]);
    }

    public static long GetLong(string name) {
        return !map.ContainsKey(name) ? 0 : System.Convert.ToInt64(map[name]);
    }

    public static float GetFloat(string name) {
        return !map.ContainsKey(name) ? 0 : System.Convert.ToSingle(map[name], System.Globalization.CultureInfo.InvariantCulture);
    }

    public static double GetDouble(string name) {
        return !map.ContainsKey(name) ? 0 : System.Convert.ToDouble(map[name], System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string GetString(string name) {
        return !map.ContainsKey(name) ? null : map[name];
    }

    public static bool GetBool(string name) {
        return !map.ContainsKey(name) ? false : System.Convert.ToBoolean(map[name]);
    }

    void Start() {
        long lastWriteTime = File.GetLastWriteTimeUtc(DATA_PATH).Ticks;
        // Reads only when the file is newer than the last read, but DataStart runs on every
        // registered object either way, data classes before behaviours.
        if (lastWriteTime > readTime) {
            Read();
            readTime = lastWriteTime;
        }
        foreach (PermeateDataClass obj in dataClasses) {
            obj.DataStart();
        }
        foreach (PermeateBehaviour obj in objects) {
            obj.DataStart();
        }
    }

    /// <summary>
    /// Polling every frame means edits made while the game runs are applied in the frame they are
    /// first seen.
    /// </summary>
    void LateUpdate() {
        long lastWriteTime = File.GetLastWriteTimeUtc(DATA_PATH).Ticks;
        if (lastWriteTime > readTime) {
            Read();
            readTime = lastWriteTime;
            foreach (PermeateDataClass obj in dataClasses) {
                obj.DataUpdate();
            }
            foreach (PermeateBehaviour obj in objects) {
                obj.DataUpdate();
            }
        }
    }
}

public abstract class PermeateDataClass {

    public abstract void DataStart();

    public abstract void DataUpdate();

    /// <summary>
    /// Registration has no matching removal, so instances stay in the list for the rest of the
    /// program.
    /// </summary>
    protected PermeateDataClass() {
        PermeateData.Add(this);
    }
}
