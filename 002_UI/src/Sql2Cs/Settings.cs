/*
 * Singleton settings asset holding database connection fields and export fields: directory,
 * interface name, namespace, skipped tables and variant class name.
 */
using UnityEngine;

namespace Sql2Cs
{
    public class Settings : ScriptableObject
    {
        static Settings s_settings = null;
        public static Settings Instance
        {
            get
            {
                if (s_settings == null)
                {
                    // Loaded from the "Sql2CsSettings" Resources asset once and cached. If the
                    // asset is missing, a new instance carrying the field defaults below is used.
                    s_settings = Resources.Load("Sql2CsSettings") as Settings;
                    if (s_settings == null)
                    {
                        s_settings = ScriptableObject.CreateInstance<Settings>();
                    }
                }
                return s_settings;
            }
        }

        public string Server = "localhost";
        public int Port = 3306;
        public string Database = "DB_NAME";
        public string User = string.Empty;
        public string Password = string.Empty;
        public bool Pooling = true;
        public string AdditionOptions = string.Empty;
        public string ExportDir = "Assets/Scripts/Db/Export";
        public string InterfaceName = "Data";
        public string Namespace = "StaticData";
        public string[] SkipTables;
        public string DbVariantClassName = "Sql2Cs.Variant";
    }
}
