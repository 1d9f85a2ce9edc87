/*
 * Loads settings lazily from settings.json in the program folder on the first access to Settings.
 * A missing file, or JSON that deserializes to null, gives defaults. Load rereads the file, and
 * Save writes the current instance, loading it first if needed. Keys missing from the file keep
 * the property initializer values, since Json.NET constructs the object before filling it in.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace Calbedor.Net.Classes
{
    /// <summary>
    /// Настройки программы, хранятся в settings.json рядом с программой
    /// </summary>
    public static class SettingsReader
    {
        public class SettingsData
        {
            public string COMPort { get; set; } = "COM1";
            public int COMBaudRate { get; set; } = 57600;
            public byte COMAddress { get; set; } = 1;
            public string AddressIP { get; set; } = "192.168.80.80";
            public bool EnableTCP { get; set; }
            /// <summary>
            /// The controller type is stored as its integer value.
            /// </summary>
            public int Controllerkey { get; set; } = (int)Controllers.ET02;
            public bool AlwaysWriteText { get; set; }
            public bool Unisend_Modbus_EN { get; set; } = true;
            public int Exchange_period_reg { get; set; } = 250;
            public int Processor_Type { get; set; }
            public string Last_Project_Path { get; set; } = "";
        }

        public static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json");

        private static SettingsData settings;

        public static SettingsData Settings => settings ??= Read();

        /// <summary>
        /// Перечитать настройки из файла
        /// </summary>
        public static void Load() => settings = Read();

        /// <summary>
        /// Сохранить настройки в файл
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Settings, Formatting.Indented));

        /// <summary>
        /// Malformed JSON makes JsonConvert throw here instead of falling back to defaults.
        /// </summary>
        private static SettingsData Read() =>
            (File.Exists(FilePath) ? JsonConvert.DeserializeObject<SettingsData>(File.ReadAllText(FilePath)) : null) ?? new SettingsData();
    }
}
