using System.IO;
using Newtonsoft.Json;

namespace AETools {
    /// <summary>
    /// Settings kept as JSON in Library/EditorSetting/; T names its file in its public static InitPath().
    /// </summary>
    public class Setting<T> where T : Setting<T>, new() {
        public static string pathSetting = "Library/EditorSetting/";
        public static T single;

        static Setting() {
            typeof(T).GetMethod("InitPath").Invoke(null, null);
        }

        /// <summary>
        /// Loads the settings from their file once; without a file, makes the defaults and saves them.
        /// </summary>
        public static T Get() {
            if (single == null) {
                if (File.Exists(pathSetting)) {
                    single = JsonConvert.DeserializeObject<T>(File.ReadAllText(pathSetting));
                } else {
                    single = new T();
                    single.Init();
                }
            }
            return single;
        }

        public virtual void Init() {
            Directory.CreateDirectory(Path.GetDirectoryName(pathSetting));
            File.WriteAllText(pathSetting, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        public virtual void Clear() {
            single = new T();
            single.Init();
        }
    }
}
