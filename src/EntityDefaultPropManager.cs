/*
 * Builds static lookup tables that map integer config IDs to an entity Type and to a reader that
 * pulls named fields from that ID's config row by reflection, plus record readers keyed by record
 * name. InitManager fills all three tables from the config loaders, and the static getters only
 * read them, so the getters return null until it has run. Dictionary.Add throws on a repeated key,
 * so a config ID must not appear in more than one of the sets added to the same table.
 */
using System.Collections.Generic;
using System;
using System.Reflection;

public class EntityDefaultPropManager: ManagerTemplate<EntityDefaultPropManager>
{
    protected override void InitManager()
    {
        // ID 0 gets an entity type but no prop reader, so GetDefaultProperty(0, ...) returns null.
        m_entityTypeMap.Add(0, typeof(PlayerEntity));
        var npcCfgLoader = ConfigManager.Get<NpcCfgLoader>();
        // One reader serves every NPC ID and fetches the row by ID at read time rather than
        // caching rows.
        var npcReader = DefaultPropReader.Create<NpcCfg>((configID) => { return npcCfgLoader.GetConfig(configID); });
        foreach (int npcID in npcCfgLoader.GetKeys())
        {
            var npcCfg = npcCfgLoader.GetConfig(npcID);
            // string.Equals is ordinal and case-sensitive, so a Script of "door" falls through to
            // NpcEntity.
            if (string.Equals(npcCfg.Script, "Window"))
            {
                m_entityTypeMap.Add(npcID, typeof(WindowsEntity));
            }
            else if (string.Equals(npcCfg.Script, "Door"))
            {
                m_entityTypeMap.Add(npcID, typeof(DoorEntity));
            }
            else
            {
                m_entityTypeMap.Add(npcID, typeof(NpcEntity));
            }
            m_propReader.Add(npcID, npcReader);
        }

        var modelCfgLoader = ConfigManager.Get<CommonModelCfgLoader>();
        var modelReader = DefaultPropReader.Create<CommonModelCfg>((configID) => { return modelCfgLoader.GetConfig(configID); });
        foreach (int modelID in modelCfgLoader.GetKeys())
        {
            var modelCfg = modelCfgLoader.GetConfig(modelID);
            // NPCType 2 selects PetEntity; every other value maps to NpcEntity.
            if (modelCfg.NPCType == 2)
            {
                m_entityTypeMap.Add(modelID, typeof(PetEntity));
            }
            else
            {
                m_entityTypeMap.Add(modelID, typeof(NpcEntity));
            }
            m_propReader.Add(modelID, modelReader);
        }

        // Skills, runes, souls, items and equips get prop readers but no entity type, so
        // GetEntityTypeByConfigID returns null for their IDs.
        var skillCfgLoader = ConfigManager.Get<SkillMainCfgLoader>();
        var skillReader = DefaultPropReader.Create<SkillMainCfg>((configID) => { return skillCfgLoader.GetValue(configID); });
        foreach (int skillID in skillCfgLoader.GetKeys())
        {
            m_propReader.Add(skillID, skillReader);
        }

        var runeCfgLoader = ConfigManager.Get<RuneMainCfgLoader>();
        var runeReader = DefaultPropReader.Create<RuneMainCfg>((configID) => { return runeCfgLoader.GetConfig(configID); });
        foreach (int runeID in runeCfgLoader.GetKeys())
        {
            m_propReader.Add(runeID, runeReader);
        }

        var soulCfgLoader = ConfigManager.Get<SoulMainCfgLoader>();
        var soulReader = DefaultPropReader.Create<SoulMainCfg>((configID) => { return soulCfgLoader.GetConfig(configID); });
        foreach (int soulID in soulCfgLoader.GetKeys())
        {
            m_propReader.Add(soulID, soulReader);
        }

        var itemCfgLoader = ConfigManager.Get<ItemMainCfgLoader>();
        var itemReader = DefaultPropReader.Create<ItemMainCfg>((configID) => { return itemCfgLoader.GetValue(configID); });
        foreach (int itemID in itemCfgLoader.GetKeys())
        {
            m_propReader.Add(itemID, itemReader);
        }

        var equipCfgLoader = ConfigManager.Get<EquipMainCfgLoader>();
        var equipReader = DefaultPropReader.Create<EquipMainCfg>((configID) => { return equipCfgLoader.GetValue(configID); });
        foreach (int equipID in equipCfgLoader.GetKeys())
        {
            m_propReader.Add(equipID, equipReader);
        }

        var mountCfgLoader = ConfigManager.Get<MountAttributeCfgLoader>();
        var mountReader = DefaultPropReader.Create<MountAttributeCfg>((configID) => { return mountCfgLoader.GetConfig(configID); });
        foreach (int mountCfgID in mountCfgLoader.GetKeys())
        {
            m_entityTypeMap.Add(mountCfgID, typeof(MountEntity));
            m_propReader.Add(mountCfgID, mountReader);
        }

        var skillRecCfgLoader = ConfigManager.Get<ComboSkillRecLoader>();
        var skillRecReader = DefaultRecReader.Create((configID) => { return skillRecCfgLoader.GetConfig(configID); });
        // The only record name registered; GetDefaultRecord returns null for any other name.
        m_recReader.Add("combo_skill_rec", skillRecReader);
    }

    class DefaultPropReader
    {
        /// <summary>
        /// Caches the public fields of T by name as handles; properties are not included, so a
        /// property name passed to ReadProperty returns null.
        /// </summary>
        public static DefaultPropReader Create<T>(Func<int, T> configGetter)
        {
            DefaultPropReader reader = new DefaultPropReader();
            reader.m_configGetter = configGetter;

            Type type = typeof(T);
            FieldInfo[] fields = type.GetFields();
            foreach (var field in fields)
            {
                reader.m_fields.Add(field.Name, field.FieldHandle);
            }
            return reader;
        }

        public object ReadProperty(int configID, string propName)
        {
            // The getter is stored as an untyped Delegate so one class can hold a getter for any
            // T; DynamicInvoke passes the ID and yields the row as object.
            object config = m_configGetter.DynamicInvoke(configID);
            if (config == null)
            {
                return null;
            }

            RuntimeFieldHandle field;
            if (!m_fields.TryGetValue(propName, out field))
            {
                return null;
            }

            // The handle is turned back into a FieldInfo whose value is read from the fetched row.
            FieldInfo fieldInfo = FieldInfo.GetFieldFromHandle(field);
            return fieldInfo.GetValue(config);
        }

        /// <summary>
        /// Set only by Create.
        /// </summary>
        Delegate m_configGetter;

        Dictionary<string, RuntimeFieldHandle> m_fields = new Dictionary<string, RuntimeFieldHandle>();
    }

    class DefaultRecReader
    {
        public static DefaultRecReader Create(Func<string, List<List<object>>> configGetter)
        {
            DefaultRecReader reader = new DefaultRecReader();
            reader.m_configGetter = configGetter;
            return reader;
        }

        public List<List<object>> ReadRecord(string configID)
        {
            return m_configGetter(configID);
        }

        Func<string, List<List<object>>> m_configGetter;
    }

    /// <summary>
    /// The int ID is passed to the record getter as its decimal string, e.g. 1001 becomes "1001".
    /// </summary>
    public static List<List<object>> GetDefaultRecord(string recordName, int id)
    {
        DefaultRecReader reader;
        if (!m_recReader.TryGetValue(recordName, out reader))
        {
            return null;
        }
        return reader.ReadRecord(id.ToString());
    }

    public static Type GetEntityTypeByConfigID(int configID)
    {
        // A robot row takes precedence: an ID found in the robot config returns PlayerEntity even
        // if the map holds another type for it.
        RobotCfg robotCfg = ConfigManager.Get<RobotCfgLoader>().GetValue(configID);
        if (robotCfg != null)
        {
            return typeof(PlayerEntity);
        }
        Type entityType = null;
        m_entityTypeMap.TryGetValue(configID, out entityType);
        return entityType;
    }

    /// <summary>
    /// Returns null when the ID has no reader, its row is missing, or the field name is unknown,
    /// which a caller cannot tell apart from a field whose value is null.
    /// </summary>
    public static object GetDefaultProperty(int configID, string propName)
    {
        DefaultPropReader reader = null;
        m_propReader.TryGetValue(configID, out reader);
        if (reader == null)
        {
            return null;
        }
        return reader.ReadProperty(configID, propName);
    }

    /// <summary>
    /// Static, so the tables are shared process-wide and filled once by InitManager.
    /// </summary>
    static Dictionary<int, Type> m_entityTypeMap = new Dictionary<int, Type>();
    static Dictionary<int, DefaultPropReader> m_propReader = new Dictionary<int, DefaultPropReader>();
    static Dictionary<string, DefaultRecReader> m_recReader = new Dictionary<string, DefaultRecReader>();
}
