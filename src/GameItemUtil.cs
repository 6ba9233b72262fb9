/*
 * Static helpers for the game UI and inventory code. They read config tables through ConfigManager
 * and the main player's properties and records through NetObjectManager or EntityManager. They
 * turn what they find into display strings, colours, counts, map coordinates or network requests.
 * Packed property numbers are split into a type and a value by GetNumberDigit, GetPropertyType and
 * GetPropertyValue, and the property text helpers and the strengthening list build on that split.
 * Most formatting methods clear and reuse one static StringBuilder, so its contents last only
 * until the next formatting call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All members are static and the constructor does nothing, so an instance carries no state of its
/// own.
/// </summary>
public class GameItemUtil
{
    /// <summary>
    /// Shared by GetGameStringBuilder and every formatting method below that calls
    /// StringBuilderCache.Clear on it. Anything appended to it is lost at the next such call, so
    /// callers must take ToString before calling back into this class.
    /// </summary>
    private static StringBuilder m_builder = new StringBuilder();
    /// <summary>
    /// One material instance is shared by every Image passed to ChangeToGray, and another by every
    /// Image passed to ChangeToLight, so each group keeps its own _Gray value.
    /// </summary>
    private static Material GrayMaterial = new Material(Shader.Find("UI/Default-Gray"));
    private static Material LightMaterial = new Material(Shader.Find("UI/Default-Gray"));

    public GameItemUtil()
    {
    }

    /// <summary>
    /// Returns the shared builder, already cleared. A caller holding it must finish with it before
    /// calling any other formatting helper here, because those helpers clear and refill the same
    /// instance.
    /// </summary>
    public static StringBuilder GetGameStringBuilder()
    {
        StringBuilderCache.Clear(m_builder);
        return m_builder;
    }

    /// <summary>
    /// Moves an equipped item into the first empty slot of the equipment bag. The move is requested
    /// through a custom network message; this method does not edit either view itself.
    /// </summary>
    public static void PutDownEquip(NetObject view)
    {
        ///> 玩家脱装备
        NetView bagView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG);
        int equipBagIndex = -1;
        // Bag slots are numbered from 1 to Capacity inclusive, so -1 can only remain if every slot
        // holds an object.
        for (int indexValue = 1; indexValue <= bagView.Capacity; indexValue++)
        {
            NetObject bagObject = bagView.GetViewObject(indexValue);
            if (bagObject == null) // 找一个空位置
            {
                equipBagIndex = indexValue;
                break;
            }
        }
        if (equipBagIndex >= 0)
        {
            // The message arguments are source view id, source slot index, target view id and
            // target slot index, in that order.
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_MOVEITEM, new object[] { (int)E_VIEW_ID_DEF.VIEW_ID_EQUIP, NetObjectUtil.GetViewObjectIndex(view), (int)E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG, equipBagIndex });
        }
        else
        {
            Debug.Log("没有找到正确的空位置");
        }
    }

    public static void ChangeToGray(Image image)
    {
        GrayMaterial.SetFloat("_Gray", 1);
        image.material = GrayMaterial;
    }

    /// <summary>
    /// Creates a new root-level GameObject with a MeshFilter and a MeshRenderer. Only the filter is
    /// returned; the renderer can be reached through the filter's gameObject.
    /// </summary>
    public static MeshFilter CreatelineOfSightMeshFilter()
    {
        GameObject lineOfSight = new GameObject("LineOfSight");
        MeshFilter meshFilter = lineOfSight.SafeAddComponent<MeshFilter>();
        MeshRenderer meshRenderer = lineOfSight.SafeAddComponent<MeshRenderer>();
        return meshFilter;
    }

    public static void ChangeToLight(Image image)
    {
        LightMaterial.SetFloat("_Gray", 0);
        image.material = LightMaterial;
    }

    public static void AddFowRevealer(Transform AvatarRoot)
    {
    }

    public static void AddFowRenderer(Transform AvatarRoot)
    {
    }
    #region 装备相关同意函数方法
    /// <summary>
    /// 根据装备的类型获取所需要的ID
    /// </summary>
    public static int GetIDforEquipType(string equipType,int equipIndex = 1)
    {
        // Returns 0 when the equip type has no EquipBox entry. A weapon slot position returns the
        // caller's equipIndex instead of the position, and any other position is returned as is.
        int equipID = 0;
        EquipBoxLoader loader = ConfigManager.Get<EquipBoxLoader>();
        EquipBox box = loader.GetConfigInfo(equipType);
        if(box == null)
        {
            return equipID;
        }
        
        equipID = box.Pos;
        //武器只有1位置2位置之分
        if(equipID == (int)E_EQUIP_POS.E_EQUIP_POS_FIRST_WEAPON_SLOT ||
            equipID == (int)E_EQUIP_POS.E_EQUIP_POS_SECOND_WEAPON_SLOT)
        {
            // For example, a type whose Pos is either weapon slot, asked with equipIndex 2, yields
            // 2; with the default argument it yields 1.
            return equipIndex;//武器类就是查看第几个装备
        }
        else
        {
            return equipID;
        }
    }
    #endregion


    /// <summary>
    /// Returns null when no active object carries the MainCamera tag.
    /// </summary>
    public static GameObject GetMainCamera()
    {
        return GameObject.FindGameObjectWithTag("MainCamera");
    }

    /// <summary>
    /// The capital config names a property on the main player; its integer value is the amount
    /// held, with 0 as the fallback when the property is absent.
    /// </summary>
    public static int GetCapitalNum(int capitalType)
    {
        int num = 0;
        CapitalCfgLoader capitalConfig = ConfigManager.Get<CapitalCfgLoader>();
        // Assumes capitalType has a config entry; GetValue's result is dereferenced without a
        // check.
        string propName = capitalConfig.GetValue(capitalType).CapitalProp;
        NetObject mainPlayer = NetObjectManager.MainPlayer;
        num = mainPlayer.GetProperty<int>(propName, 0);
        return num;
    }

    /// <summary>
    /// 获取语言包key是language[0]的值，并且在这个值中替换占位符
    /// </summary>
    public static string GetLanguageThenFormat(string language, params string[] args)
    {
        // Looks up the text for the key first, then fills its {0}, {1}… placeholders from args; a
        // missing key yields whatever GetLanguage returns, and that is what gets formatted.
        string i18nLanguage = GetLanguage(language);
        return FormatStringByLanguage(i18nLanguage, args);
    }

    /// <summary>
    /// 根据参数替换掉format中的占位符
    /// </summary>
    public static string FormatStringByLanguage(string format, params string[] args)
    {
        // Null or empty formats come back unchanged, so a null format stays null.
        if (string.IsNullOrEmpty(format))
        {
            return format;
        }
        // With no arguments the format is returned raw, and any placeholders in it stay as literal
        // text.
        if (args == null || args == null || args.Length <= 0)
        {
            return format;
        }
        StringBuilderCache.Clear(m_builder);
        // Standard composite formatting: a format "{0} x{1}" with args "A","3" gives "A x3". A
        // placeholder index beyond args makes AppendFormat throw a FormatException.
        m_builder.AppendFormat(format, args);
        return m_builder.ToString();
    }

    /// <summary>
    /// 支持三种格式
    /// 1:{object:language}
    /// 2:{object}
    /// 3:正常字符串
    /// 该方法已过时，请使用FormatStringByLanguage
    /// </summary>
    [ObsoleteAttribute("该方法已过时，请使用FormatStringByLanguage", false)]
    public static string FormatStringByIndex(string format, params string[] args)
    {
        // Turns the two-character sequence backslash-n, as stored in text data, into a real
        // newline before any substitution.
        format = format.Replace("\\n", "\n");
        if (args == null || args == null || args.Length <= 0 || string.IsNullOrEmpty(format))
        {
            return format;
        }

        // Only tokens of the form {@N:...} are matched; the colon is required by the pattern, so a
        // bare {@N} is left in place.
        MatchCollection elements = Regex.Matches(format, "\\{@\\d+:[^\\}]*\\}");
        List<string> parameters = new List<string>(args);
        int elementCount = elements.Count;
        int parameterCount = parameters.Count;
        for (int i = 0; i < elementCount; i++)
        {
            string element = elements[i].Value;
            // The first run of digits in a matched token is always its index N, because the
            // pattern places it straight after "{@".
            MatchCollection indexes = Regex.Matches(element, "\\d+");
            if (indexes.Count >= 1)
            {
                int paramIndex = 0;
                int.TryParse(indexes[0].Value, out paramIndex);
                if (paramIndex < parameterCount)
                {
                    // Splitting "{@1:name_}" on ':' gives "{@1" and "name_}". A key containing
                    // another colon yields more than two parts and takes the direct-substitution
                    // branch.
                    string[] splits = element.Split(new char[] { ':' });
                    //e.g. {@0:language}
                    if (splits.Length == 2 && !string.IsNullOrEmpty(splits[1]) && splits[1].Length > 1)
                    {
                        // The trailing '}' is cut from the key and the parameter appended: for
                        // "{@1:name_}" with parameter 1 equal to "1001", the language key is
                        // "name_1001" and its text replaces the token.
                        string language = string.Format("{0}{1}", splits[1].Substring(0, splits[1].Length - 1), parameters[paramIndex]);
                        string formatter = ConfigManager.Get<LanguagePackLoader>().GetConfig(language);
                        format = format.Replace(element, formatter);
                    }
                    else
                    {
                        // Reached for "{@0:}", where the part after the colon is just "}", so the
                        // parameter text is inserted verbatim.
                        format = format.Replace(element, parameters[paramIndex]);
                    }
                }
                else
                {
                    // String.Replace replaces every copy of the token, so a repeated token is
                    // handled on its first match and later matches find nothing left to replace.
                    format = format.Replace(element, "{@Error:param not enough}");
                }
            }
            else
            {
                format = format.Replace(element, "{@Error:param index error}");
            }
        }
        return format;
    }
    /// <summary>
    /// 通过configID求得玩家包里有多少这个物品
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int GetItemAmountByConfigID(int id)
    {
        // Counts items by config id in the bag view chosen from the item's Script field; an id
        // missing from ItemMainCfg logs an error and returns 0.
        ItemMainCfg itemMainCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(id);
        if (itemMainCfg == null)
        {
            Debug.LogError("没有配置:" + id);
            return 0;
        }

        NetView view = null;
        // Only the ToolItem, Jewel and GrowthEquip scripts map to a view; any other script leaves
        // view null and the count is 0.
        switch (itemMainCfg.Script)
        {
            case "ToolItem":
                view = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_TOOL);
                break;
            case "Jewel":
                view = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_JEWEL_BAG);
                break;
            case "GrowthEquip":
                view = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_GROWTH_BOX);
                break;
            default:
                break;
        } 
        if(view == null)
        {
            return 0;
        }
        return view.CountViewObjectConfigID(id);
    }

    /// <summary>
    /// 获取语言包内容
    /// </summary>
    public static string GetLanguage(string language)
    {
        // A null key gives an empty string without touching the language pack; any other key,
        // including an empty one, is passed to the loader.
        if(language == null)
        {
            return string.Empty;
        }
        LanguagePackLoader lg = ConfigManager.Get<LanguagePackLoader>();
        return lg.GetConfig(language);
    }
    /// <summary>
    /// 后台公告提示，根据语言模板显示
    /// </summary>
    public static void ShowSystemMessageByLanguage(string message,params string[] args)
    {
        // The message argument is a language key, not display text; it is resolved and formatted
        // before reaching the panel.
        string i18nMessage = GetLanguageThenFormat(message, args);
        ShowSystemMessage(i18nMessage);
    }

    /// <summary>
    /// 后台公告提示
    /// </summary>
    public static void ShowSystemMessage(string message)
    {
        // Opens the panel on the HIGH UI layer; if OpenPanel returns null the message is dropped
        // silently.
        SystemMessagePanel panel = PanelManager.OpenPanel<SystemMessagePanel>("SystemMessagePanel", UILAYER.HIGH);
        if(panel != null)
        {
            panel.ShowSystemMessage(message);
        }
    }

    /// <summary>
    /// 获取角色选择的职业
    /// </summary>
    public static int GetRoleKey(RoleInfo roleInfo)
    {
        // RoleParams is a comma-separated list of "type:value" pairs; the value of the first pair
        // whose type equals PLAYERKEY_KEY_0 is returned, or 0 when the string is empty or no pair
        // matches.
        int key = 0;
        string param = roleInfo.RoleParams;
        if (string.IsNullOrEmpty(param))
        {
            return key;
        }
        string[] keys = param.Split(new char[] { ',' });
        for (int i = 0; i < keys.Length; i++)
        {
            string[] temp = keys[i].Split(new char[] { ':' });
            if (temp.Length > 0)
            {
                // Each entry's type must be an integer, since int.Parse throws on other text. The
                // matching entry must also carry a value after its colon.
                int type = int.Parse(temp[0]);
                if (type == (int)NetCommand.COMMAND_PLAYERKEY_DEF.PLAYERKEY_KEY_0)
                {
                    key = int.Parse(temp[1]);
                    break;
                }
            }
        }
        return key;
    }

    /// <summary>
    /// 通过物品配置ID获取颜色显示后的字符串
    /// </summary>
    public static string GetItemName(int configId)
    {
        // 获得配色属性
        object Colordefault = EntityDefaultPropManager.GetDefaultProperty(configId, "Color");
        // 获得文本内容
        string itemName = GetLanguage(string.Format("name_{0}", configId));

        //没有配色属性显示默认白色
        if(Colordefault == null)
        {
            // Without a Color default property the plain language name is returned with no
            // rich-text tag.
            return itemName;
        }
        //拼装需要显示的颜色信息
        string Colordefault_temp = EntityDefaultPropManager.GetDefaultProperty(configId, "Color").ToString();
        // The colour value is itself a key suffix: a Color of 3 is looked up as "color_3", and
        // that text becomes the tag's colour value.
        string cl = GetLanguage(string.Format("color_{0}", Colordefault_temp));
        StringBuilderCache.Clear(m_builder);
        // Yields Unity rich text, e.g. "<color=" + text of color_3 + ">" + text of name_1001 +
        // "</color>".
        m_builder.AppendFormat("<color={0}>{1}</color>", cl, itemName);
        return m_builder.ToString();
    }

    /// <summary>
    /// Returns the largest power of ten not above number: 1050025 gives 1000000 and 7 gives 1. Zero
    /// and negative numbers give 1, because the loop test fails at once.
    /// </summary>
    public static long GetNumberDigit(long number)
    {
        long digitNumber = 1;
        for(;number/digitNumber >= 10; digitNumber *= 10)
        {
        }
        return digitNumber;
    }

    /// <summary>
    /// Packed property numbers store a type in their leading three digits and a value in the rest.
    /// For 1050025 the divisor is 1000000/100 = 10000, so the type is 105. A positive value below
    /// 100 makes the divisor 0 and the division throws.
    /// </summary>
    public static int GetPropertyType(long addProp)
    {
        if(addProp <= 0)
        {
            return 0;
        }
        // The division is integer, so the lower digits are discarded rather than rounded.
        return (int)(addProp/(GetNumberDigit(addProp)/100));
    }

    /// <summary>
    /// The counterpart of GetPropertyType: 1050025 % 10000 gives 25. It has the same rule that
    /// positive input needs at least three digits.
    /// </summary>
    public static int GetPropertyValue(long addProp)
    {
        if (addProp <= 0)
        {
            return 0;
        }
        return (int)(addProp % (GetNumberDigit(addProp) / 100));
    }

    //获得属性名称
    public static string GetPropName(int propertyId)
    {
        // Returns the localised name of a property; a sub-property whose Category is non-zero is
        // named after its parent category entry instead.
        RolePropCfgLoader rolepropLoader = ConfigManager.Get<RolePropCfgLoader>();
        RolePropCfg rolepropConfig = rolepropLoader.GetConfigInfo(propertyId);
        if (rolepropConfig == null)
        {
            return string.Empty;
        }
        // Only one level is followed. The parent is used as found, and it is not checked for null.
        if (rolepropConfig.Category != 0)
        {
            rolepropConfig = rolepropLoader.GetConfigInfo(rolepropConfig.Category);
        }
        return GetLanguage(rolepropConfig.Property);
    }

    ///<summary>
    //将PropValue转化成科学计算的提示字符串
    ///</summary>
    public static string GetPropValueContent(int propertyId, int propValue)
    {
        // Formats a raw property value for display. Percent-type properties, judged on the parent
        // category when there is one, are stored in hundredths of a percent.
        RolePropCfgLoader rolepropLoader = ConfigManager.Get<RolePropCfgLoader>();
        RolePropCfg rolepropConfig = rolepropLoader.GetConfigInfo(propertyId);
        if(rolepropConfig == null)
        {
            return string.Empty;
        }
        if(rolepropConfig.Category != 0)
        {
            rolepropConfig = rolepropLoader.GetConfigInfo(rolepropConfig.Category);
        }
        
        StringBuilderCache.Clear(m_builder);
        //需要百分比数据
        if (rolepropConfig.IsPercent == (int)RolePropUnitType.PROP_UNIT_TYPE_ALPHA)
        {
            // 1250 becomes 12.5 and is shown as "12.5%". Non-percent values are printed as the
            // plain integer.
            float value = (float)propValue / 100f;
            m_builder.AppendFormat("{0}%",value);
        }
        else
        {
            m_builder.Append(propValue);
        }
        return m_builder.ToString();
    }

    ///<summary>
    //将AddProp转换成属性名信息字符串，支持i18n
    ///</summary>
    public static string GetPropertyLanguage(long addProp)
    {
        // Returns the localised property name for a packed number. The result is null, not empty,
        // when the type is 0 (input 0 or negative) or has no config.
        string propertyString = null;

        RolePropCfgLoader rolepropLoader = ConfigManager.Get<RolePropCfgLoader>();
        int type = GetPropertyType(addProp);
        if(type == 0)
        {
            //0此为隔断识别符号
            return propertyString;
        }
        //如果匹配失败则返回错误信息
        RolePropCfg rolepropConfig = rolepropLoader.GetConfigInfo(type);
        if(rolepropConfig == null)
        {
            return propertyString;
        }
        
        if(rolepropConfig.Category != 0)
        {
            rolepropConfig = rolepropLoader.GetConfigInfo(rolepropConfig.Category);
        }
        propertyString = GetLanguage(rolepropConfig.Property);
        return propertyString;
    }

    /// <summary>
    /// format receives the property name as {0} and the value as {1}. For a percent type and value
    /// 1250, a format "{0}+{1}" yields name + "+12.5%". The '%' is appended after the whole
    /// formatted string, so it always ends the result.
    /// </summary>
    public static string GetPropertyFullFormat(long addProp, string format)
    {
        string propertyString = null;

        RolePropCfgLoader rolepropLoader = ConfigManager.Get<RolePropCfgLoader>();
        int type = GetPropertyType(addProp);
        if (type == 0)
        {
            //0此为隔断识别符号
            return propertyString;
        }
        //如果匹配失败则返回错误信息
        RolePropCfg rolepropConfig = rolepropLoader.GetConfigInfo(type);
        if (rolepropConfig == null)
        {
            return propertyString;
        }

        if (rolepropConfig.Category != 0)
        {
            rolepropConfig = rolepropLoader.GetConfigInfo(rolepropConfig.Category);
        }
        propertyString = GetLanguage(rolepropConfig.Property);
        int value = GetPropertyValue(addProp);
        StringBuilderCache.Clear(m_builder);
        //需要百分比数据
        if (rolepropConfig.IsPercent == (int)RolePropUnitType.PROP_UNIT_TYPE_ALPHA)
        {
            float percent = (float)value / 100f;
            // The value is preformatted with one decimal place, so 1200 shows as "12.0".
            m_builder.AppendFormat(format, propertyString, percent.ToString("0.0"));
            m_builder.Append("%");
        }
        else
        {
            m_builder.AppendFormat(format, propertyString, value);
        }
        return m_builder.ToString();
    }

    #region 装备强化相关方法
    /// <summary>
    /// 部件强化属性
    /// </summary>
    /// <param name="equipMainCfg">装备配置</param>
    /// <param name="row">部件配置第几行查询idx = row - 1</param>
    public static List<Prop_Info> GetEquipPropAddPartList(EquipMainCfg equipMainCfg, int row)
    {
        // Builds one display row per non-zero AddProp slot of the equipment. Each row holds the
        // base value plus the strengthening total accumulated up to the part's level, and the
        // increase the next level would add.
        List<Prop_Info> propInfoList = new List<Prop_Info>();
        int part_MaxLevel = equipMainCfg.MaxPartValue;                                                                                                      //强化最大等级
        // Column 1 of row `row` in the main player's part_level_rec record is the part's
        // strengthening level. Columns 4 to 9 below are per-slot caps paired with AddProp0 to
        // AddProp5.
        int actPartLevel = GameConvert.IntConvert(EntityManager.MainPlayer.NetObject.GetRecordValue("part_level_rec", row, 1), 0);             //强化等级
        // The level used for summing is clamped to the equipment's MaxPartValue.
        int partLevel = part_MaxLevel > actPartLevel ? actPartLevel : part_MaxLevel;
        float attribute_max_level_1 = GameConvert.FloatConvert(EntityManager.MainPlayer.NetObject.GetRecordValue("part_level_rec", row, 4), 0);     //属性加成最大总值
        float attribute_max_level_2 = GameConvert.FloatConvert(EntityManager.MainPlayer.NetObject.GetRecordValue("part_level_rec", row, 5), 0);     //当前属性加成最大总值
        float attribute_max_level_3 = GameConvert.FloatConvert(EntityManager.MainPlayer.NetObject.GetRecordValue("part_level_rec", row, 6), 0);     //..
        float attribute_max_level_4 = GameConvert.FloatConvert(EntityManager.MainPlayer.NetObject.GetRecordValue("part_level_rec", row, 7), 0);     //..
        float attribute_max_level_5 = GameConvert.FloatConvert(EntityManager.MainPlayer.NetObject.GetRecordValue("part_level_rec", row, 8), 0);     //..
        float attribute_max_level_6 = GameConvert.FloatConvert(EntityManager.MainPlayer.NetObject.GetRecordValue("part_level_rec", row, 9), 0);     //..

        float totalAdd_1 = 0, totalAdd_2 = 0, totalAdd_3 = 0, totalAdd_4 = 0, totalAdd_5 = 0, totalAdd_6 = 0;                                               //当前部件强化总属性加成数值
        float nextAdd_1 = 0, nextAdd_2 = 0, nextAdd_3 = 0, nextAdd_4 = 0, nextAdd_5 = 0, nextAdd_6 = 0;                                                     //当前等级下一级能加属性的数值
        
        FormulaCfgLoader formulaLoader = ConfigManager.Get<FormulaCfgLoader>();
        // Sums the value portion of each UpgradeValueN for levels 0 to partLevel-1. With partLevel
        // 3 and a value part of 10 each level, totalAdd_1 reaches 30. Empty upgrade strings add
        // nothing.
        for(int tempLv = 0; tempLv < partLevel; tempLv++)
        {
            FormulaCfg formulaConfig = formulaLoader.GetConfig(GameConvert.IntConvert(equipMainCfg.FormulaID), tempLv);
            
            Dictionary<string, float> SystemParam = new Dictionary<string, float>();
            SystemParam.Add("Level", (float)(tempLv));
            if (!string.IsNullOrEmpty(formulaConfig.UpgradeValue0))
            {
                totalAdd_1 += GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue0));
            }
            
            if (!string.IsNullOrEmpty(formulaConfig.UpgradeValue1))
            {
                totalAdd_2 += GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue1));
            }
            if (!string.IsNullOrEmpty(formulaConfig.UpgradeValue2))
            {
                totalAdd_3 += GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue2));
            }
            if (!string.IsNullOrEmpty(formulaConfig.UpgradeValue3))
            {
                totalAdd_4 += GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue3));
            }
            if (!string.IsNullOrEmpty(formulaConfig.UpgradeValue4))
            {
                totalAdd_5 += GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue4));
            }
            if (!string.IsNullOrEmpty(formulaConfig.UpgradeValue5))
            {
                totalAdd_6 += GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue5));
            }
        }
        

        // The next-level increase is read from the formula row at the current level and only when
        // the part is below its maximum. At maximum all nextAdd values stay 0, and GetNextPropInfo
        // then shows no "+N" text.
        if (part_MaxLevel > actPartLevel)
        {
            FormulaCfg formulaConfig = formulaLoader.GetConfig(GameConvert.IntConvert(equipMainCfg.FormulaID), actPartLevel);
            Dictionary<string, float> SystemParam = new Dictionary<string, float>();
            SystemParam.Add("Level", (float)(actPartLevel));
            
            nextAdd_1 = GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue0));
            nextAdd_2 = GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue1));
            nextAdd_3 = GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue2));
            nextAdd_4 = GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue3));
            nextAdd_5 = GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue4));
            nextAdd_6 = GetPropertyValue(GameConvert.LongConvert(formulaConfig.UpgradeValue5));
        }

        if (equipMainCfg.AddProp0 > 0)
        {
            // Each total is capped by its column: a total of 30 against a cap of 25 passes 25. A
            // cap that reads as 0 clamps the total to 0.
            GetNextPropInfo(propInfoList, equipMainCfg.AddProp0, totalAdd_1 < attribute_max_level_1 ? totalAdd_1 : attribute_max_level_1, nextAdd_1);
        }
        if (equipMainCfg.AddProp1 > 0)
        {
            GetNextPropInfo(propInfoList, equipMainCfg.AddProp1, totalAdd_2 < attribute_max_level_2 ? totalAdd_2 : attribute_max_level_2, nextAdd_2);
        }
        if (equipMainCfg.AddProp2 > 0)
        {
            GetNextPropInfo(propInfoList, equipMainCfg.AddProp2, totalAdd_3 < attribute_max_level_3 ? totalAdd_3 : attribute_max_level_3, nextAdd_3);
        }
        if (equipMainCfg.AddProp3 > 0)
        {
            GetNextPropInfo(propInfoList, equipMainCfg.AddProp3, totalAdd_4 < attribute_max_level_4 ? totalAdd_4 : attribute_max_level_4, nextAdd_4);
        }
        if (equipMainCfg.AddProp4 > 0)
        {
            GetNextPropInfo(propInfoList, equipMainCfg.AddProp4, totalAdd_5 < attribute_max_level_5 ? totalAdd_5 : attribute_max_level_5, nextAdd_5);
        }
        if (equipMainCfg.AddProp5 > 0)
        {
            GetNextPropInfo(propInfoList, equipMainCfg.AddProp5, totalAdd_6 < attribute_max_level_6 ? totalAdd_6 : attribute_max_level_6, nextAdd_6);
        }

        return propInfoList;
    }

    /// <summary>
    /// 下一个属性加成
    /// </summary>
    /// <param name="list">已有属性集合</param>
    /// <param name="addprop">属性ID和value值集合ID</param>
    /// <param name="totalpartvalue">部件当前强化等级加的默认值</param>
    /// <param name="nextPartadd">当前等级部件比之前强化一级能增加的属性</param>
    private static void GetNextPropInfo(List<Prop_Info> list, int addprop, float totalpartvalue, float nextPartadd = 0)
    {
        // Assumes the property type resolves to a config entry, as rolepropcfg is used without a
        // check. Totals are rounded half away from zero, so 2.5 becomes 3.
        RolePropCfg rolepropcfg = ConfigManager.Get<RolePropCfgLoader>().GetConfigInfo(GetPropertyType(addprop));
        double value = System.Math.Round(totalpartvalue, MidpointRounding.AwayFromZero);
        Prop_Info info;
        // Sub-properties of one category share a single row. The second one found extends the
        // first row's text instead of adding a new row.
        if (rolepropcfg.Category > 0)       //如果是子类
        {
            // Only rows created for a sub-property carry a non-zero Category, so top-level
            // properties never merge.
            info = list.Find(p => (p.Category == rolepropcfg.Category));                     //判断父类存在状态
            if (info != null)
            {
                RolePropCfg fiter = ConfigManager.Get<RolePropCfgLoader>().GetConfigInfo(rolepropcfg.Category);
                info.propname = ConfigManager.Get<LanguagePackLoader>().GetConfig(fiter.Property);
                StringBuilderCache.Clear(m_builder);
                // The merged text is a range: an existing "120" with total 20, joined by a
                // property whose base value is 150, becomes "120~170". The range's upper end uses
                // the first row's stored total.
                m_builder.Append(info.propvalue);
                m_builder.Append("~");
                m_builder.Append(GetPropertyValue(addprop) + info.total);
                info.propvalue = m_builder.ToString();
                return;
            }
        }
        // New row: the base value from the packed number plus the rounded strengthening total,
        // e.g. base 100 and total 24.6 give "125".
        info = new Prop_Info();
        info.total = (int)value;                                                             //总加成
        info.Category = rolepropcfg.Category;
        info.propname = ConfigManager.Get<LanguagePackLoader>().GetConfig(rolepropcfg.Property);
        StringBuilderCache.Clear(m_builder);
        m_builder.Append((GetPropertyValue(addprop) + value));
        info.propvalue = m_builder.ToString();
        //只有不是满级状态才显示Next加成
        if (nextPartadd > 0)
        {
            // nextPartadd is rounded the same way as the total and prefixed with '+', e.g. 7.5
            // shows as "+8".
            info.partvalue = string.Format("+{0}", System.Math.Round(nextPartadd, MidpointRounding.AwayFromZero));
        }
        else
        {
            info.partvalue = string.Empty;
        }
        list.Add(info);
    }
    #endregion

    /// <summary>
    /// 将AddProp转换成属性加成提示内容字符串
    /// </summary>
    public static string GetProStr(long addProp)
    {
        // Splits a packed number such as 1050025 into type 105 and value 25 and formats the value
        // for that type.
        int apptype = GetPropertyType(addProp);
        int appvalue = GetPropertyValue(addProp);

        return GetProStr(apptype, appvalue);
    }

    /// <summary>
    /// A type missing from config is treated as non-percent, so the value is printed as is.
    /// </summary>
    public static string GetProStr(int apptype, float appvalue)
    {
        bool isPercent = false;
        RolePropCfgLoader rolepropLoader = ConfigManager.Get<RolePropCfgLoader>();
        RolePropCfg propConfig = rolepropLoader.GetConfigInfo(apptype);
        if(propConfig != null)
        {
            isPercent = (propConfig.IsPercent == (int)RolePropUnitType.PROP_UNIT_TYPE_ALPHA);
        }
        
        StringBuilderCache.Clear(m_builder);
        //需要百分比数据
        if (isPercent)
        {
            appvalue = appvalue / 100f;
            // Percent values keep two decimals: 1250 becomes "12.50%".
            m_builder.AppendFormat("{0:F2}%", appvalue);
        }
        else
        {
            m_builder.Append(appvalue);
        }
        return m_builder.ToString();
    }
    #region 通用数据解析方法

    ///<summary>
    ///解析数据结构“item_id,item_count”
    ///</summary>
    public static bool SerializeItemString(string itemString, out int itemID, out int itemCount)
    {
        // Parses "1001,5" into id 1001 and count 5, returning true. Any text not made of exactly
        // two comma-separated parts returns false with both outputs 0. Non-numeric parts convert
        // to 0 but still return true.
        itemID = 0;
        itemCount = 0;
        if (string.IsNullOrEmpty(itemString))
        {
            return false;
        }
        string[] items = itemString.Split(new char[] { ',' });
        if (items.Length != 2)
        {
            return false;
        }
        itemID = GameConvert.IntConvert(items[0], 0);
        itemCount = GameConvert.IntConvert(items[1], 0);
        return true;
    }

    ///<summary>
    ///解析数据结构"item_id,item_count;item_id,item_count;"
    ///</summary>
    public static bool SerializeItemString(string itemString, out List<DropItem> items)
    {
        // Parses "1001,5;1002,3;" into two DropItems. Empty groups from trailing semicolons and
        // malformed groups are skipped, and the method returns true in every case where it
        // returns. The input must not be null, because Split is called on it directly.
        items = new List<DropItem>();
        string[] itemGroup = itemString.Split(new char[] { ';' });
        for (int i = 0; i < itemGroup.Length; i++)
        {
            if (string.IsNullOrEmpty(itemGroup[i]))
            {
                continue;
            }
            DropItem dropItem = new DropItem();
            bool success = SerializeItemString(itemGroup[i], out dropItem.ItemID, out dropItem.Count);
            if(!success)
            {
                continue;
            }
            items.Add(dropItem);
        }
        return true;
    }

    ///<summary>
    ///解析道具数据格式itemID,itemCount;itemID,itemCount;
    ///转换成Dictionary
    ///</summary>
    public static Dictionary<int, int> AnalyseItemString(string dropItem)
    {
        // Same format as the list overload, but repeated ids are summed: "1,2;1,3" gives {1: 5}.
        // Malformed groups are skipped, and the input must not be null.
        Dictionary<int, int> value = new Dictionary<int, int>();

        string[] dropItemsGroup = dropItem.Split(new char[] { ';' });
        for (int i = 0; i < dropItemsGroup.Length; i++)
        {
            if (string.IsNullOrEmpty(dropItemsGroup[i]))
            {
                continue;
            }
            string[] itemGroup = dropItemsGroup[i].Split(new char[] { ',' });
            if (itemGroup.Length != 2)
            {
                continue;
            }
            int itemID = GameConvert.IntConvert(itemGroup[0], 0);
            int itemCount = GameConvert.IntConvert(itemGroup[1], 0);
            if (value.ContainsKey(itemID))
            {
                value[itemID] += itemCount;
            }
            else
            {
                value.Add(itemID, itemCount);
            }
        }
        return value;
    }

    ///<summary>
    ///在地图中的坐标集合
    ///"X1,Z1;X2,Z2"
    ///</summary>
    public static ArrayList GetDistanceForPos(string pos)
    {
        // Parses "X1,Z1;X2,Z2" into four boxed floats: width, depth, X1, Z1. For "0,0;100,200" the
        // list is 100, 200, 0, 0. Any malformed part returns an empty list, and non-numeric text
        // makes float.Parse throw.
        ArrayList resultArr = new ArrayList();
        string[] poss = pos.Split(new char[] { ';' });
        if (poss.Length != 2)
        {
            return resultArr;
        }
        string[] pos1 = poss[0].Split(new char[] { ',' });
        if (pos1.Length != 2)
        {
            return resultArr;
        }
        float fWorldX1 = float.Parse(pos1[0]);
        float fWorldZ1 = float.Parse(pos1[1]);

        string[] pos2 = poss[1].Split(new char[] { ',' });
        if (pos2.Length != 2)
        {
            return resultArr;
        }
        float fWorldX2 = float.Parse(pos2[0]);
        float fWorldZ2 = float.Parse(pos2[1]);

        resultArr.Add((fWorldX2 - fWorldX1));
        resultArr.Add((fWorldZ2 - fWorldZ1));
        resultArr.Add(fWorldX1);
        resultArr.Add(fWorldZ1);
        return resultArr;
    }

    /// <summary>
    /// Maps a world position onto the big-map image of the current main scene. Both WorldPostion
    /// and MapPostion must parse to four values, since the lists are indexed without a length
    /// check. An empty WorldPostion returns Vector3.zero.
    /// </summary>
    public static Vector3 WorldPosTranslateToMapPoint(Vector3 pos)
    {
        int SceneID = GetMainSceneId();
        string id = string.Format("scene_{0}",SceneID);
        SceneListCfgLoader SceneListLoader = ConfigManager.Get<SceneListCfgLoader>();
        SceneListCfg data = SceneListLoader.GetConfig(id);
        string worldPos = data.WorldPostion;
        if(string.IsNullOrEmpty(worldPos))
        {
            return Vector3.zero;
        }
        string mapPos = data.MapPostion;
        ArrayList worldArr = GetDistanceForPos(worldPos);
        ArrayList mapArr = GetDistanceForPos(mapPos);
        Vector2 worldSize = new Vector2(GameConvert.FloatConvert(worldArr[0], 0f), GameConvert.FloatConvert(worldArr[1], 0f));        //世界坐标系中的范围X,Z轴的距离
        Vector3 worldStart = new Vector3(GameConvert.FloatConvert(worldArr[2], 0f), GameConvert.FloatConvert(worldArr[3], 0f), 0f);   //世界坐标系中的开始坐标
        Vector2 mapSize = new Vector2(GameConvert.FloatConvert(mapArr[0], 0f), GameConvert.FloatConvert(mapArr[1], 0f));              //地图坐标系中的范围X,Z轴的距离
        Vector3 mapStart = new Vector3(GameConvert.FloatConvert(mapArr[2], 0f), GameConvert.FloatConvert(mapArr[3], 0f), 0f);         //地图坐标系中的开始坐标
        //世界坐标系与地图坐标系的比例
        float xScale = worldSize.x / mapSize.x;
        float yScale = worldSize.y / mapSize.y;
        // With world "0,0;100,200" and map "0,0;50,100", both scales are 2. World (40, y, 60) maps
        // to (20, 30, 0). World Z becomes map Y, and the world height is dropped.
        float targetX = ((pos.x - worldStart.x) / xScale) + mapStart.x;
        float targetY = ((pos.z - worldStart.y) / yScale) + mapStart.y;
        return new Vector3(targetX, targetY, 0f);
    }

    /// <summary>
    /// Inverse of WorldPosTranslateToMapPoint, using the same two rectangles and preconditions.
    /// </summary>
    public static Vector3 MapPointTranslateToWorldPos(Vector2 pos)
    {
        int SceneID = GetMainSceneId();
        string id = string.Format("scene_{0}", SceneID);
        SceneListCfgLoader SceneListLoader = ConfigManager.Get<SceneListCfgLoader>();
        SceneListCfg data = SceneListLoader.GetConfig(id);
        string worldPos = data.WorldPostion;
        if (string.IsNullOrEmpty(worldPos))
        {
            return Vector3.zero;
        }
        string mapPos = data.MapPostion;

        ArrayList worldArr = GetDistanceForPos(worldPos);
        ArrayList mapArr = GetDistanceForPos(mapPos);
        Vector2 worldSize = new Vector2(GameConvert.FloatConvert(worldArr[0], 0f), GameConvert.FloatConvert(worldArr[1], 0f));        //世界坐标系中的范围X,Z轴的距离
        Vector3 worldStart = new Vector3(GameConvert.FloatConvert(worldArr[2], 0f), GameConvert.FloatConvert(worldArr[3], 0f), 0f);   //世界坐标系中的开始坐标
        Vector2 mapSize = new Vector2(GameConvert.FloatConvert(mapArr[0], 0f), GameConvert.FloatConvert(mapArr[1], 0f));              //地图坐标系中的范围X,Z轴的距离
        Vector3 mapStart = new Vector3(GameConvert.FloatConvert(mapArr[2], 0f), GameConvert.FloatConvert(mapArr[3], 0f), 0f);         //地图坐标系中的开始坐标
        //世界坐标系与地图坐标系的比例
        float xScale = worldSize.x / mapSize.x;
        float yScale = worldSize.y / mapSize.y;
        // Map (20, 30) with the example rectangles returns world (40, 0, 60). Height is always 0,
        // so callers needing ground height must supply it.
        float targetX = ((pos.x - mapStart.x) * xScale) + worldStart.x;
        float targetZ = ((pos.y - mapStart.y) * yScale) + worldStart.y;
        return new Vector3(targetX, 0f, targetZ);
    }

    /// <summary>
    /// 获取大地图地摄Id
    /// </summary>
    public static int GetMainSceneId()
    {
        // A scene whose config names a MainScene greater than 0 resolves to that scene, so
        // sub-scenes share their main scene's map data. The current scene must have a "scene_"
        // config entry, since its result is dereferenced directly.
        int SceneID = NetObjectManager.Scene.ConfigID;
        string id = string.Format("scene_{0}", SceneID);
        SceneListCfgLoader SceneListLoader = ConfigManager.Get<SceneListCfgLoader>();
        int MainSceneId = SceneListLoader.GetConfig(id).MainScene;
        if(MainSceneId > 0)
        {
            SceneID = MainSceneId;
        }
        return SceneID;
    }

    /// <summary>
    /// 名字配色
    /// </summary>
    public static Color SetNameColor(int colorId)
    {
        // Hard-coded name colours per E_COLOR_TYPE value; unknown ids get white.
        Color color = Color.white;
        switch (colorId)
        {
            case (int)E_COLOR_TYPE.E_COLOR_TYPE_ORANGE:
                {
                    color = Color.red;
                }
                break;
            case (int)E_COLOR_TYPE.E_COLOR_TYPE_GOLD:
                {
                    color = new Color(255 / 255f, 177 / 255f, 8 / 255f);
                }
                break;
            case (int)E_COLOR_TYPE.E_COLOR_TYPE_YELLOW:
                {
                    color = Color.yellow;
                }
                break;
            case (int)E_COLOR_TYPE.E_COLOR_TYPE_GREEN:
                {
                    color = Color.green;
                }
                break;
            case (int)E_COLOR_TYPE.E_COLOR_TYPE_BLUE:
                {
                    color = new Color(0, 255 / 255f, 210 / 255f);
                }
                break;
            case (int)E_COLOR_TYPE.E_COLOR_TYPE_PURPLE:
                {
                    color = Color.blue;
                }
                break;
            case (int)E_COLOR_TYPE.E_COLOR_TYPE_DEEP_BLUE:
                {
                    color = new Color(227 / 255f, 116 / 255f, 1);
                }
                break;
            default :
                {
                    color = Color.white;
                }
                break;
        }
        return color;
    }

    /// <summary>  
    /// 设置绝对方向  
    /// </summary>  
    /// <param name="transform"></param>  
    /// <param name="orient"></param>  
    public static void SetOrient(Transform transform, float orient)
    {
        // orient is in radians in the XZ plane, measured from +X toward +Z. 0 faces +X and π/2
        // faces +Z, with the up axis kept as world up.
        Vector3 forward = new Vector3(Mathf.Cos(orient), 0, Mathf.Sin(orient));
        transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
    }

    /// <summary>
    /// 时间转换
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string TimeFloatParseString(float time)
    {
        // Negative times clamp to zero and fractions are truncated: 3725.9 gives "01:02:05". D2 is
        // a minimum width, so 100 hours or more print all their digits.
        time = Mathf.Max(time, 0.0f);
        int seconds = (int)time;
        int hour = seconds / 3600;
        int minute = (seconds % 3600) / 60;
        int second = (seconds % 60);
        StringBuilderCache.Clear(m_builder);
        m_builder.AppendFormat("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        return m_builder.ToString();
    }

    /// <summary>
    /// 设置滚动条变速滚动
    /// </summary>
    /// <param name="timer">ObjectTimer</param>
    /// <param name="slider">需要变速滚动的滚动条</param>
    /// <param name="startValue">开始数值</param>
    /// <param name="endValue">结束数值</param>
    public static void SetSliderSlowMotion(ObjectTimer timer,Slider slider,float startValue, float endValue)
    {
        // Animates slider.value in steps of 0.05 per timer callback until endValue is reached,
        // then destroys the timer. Equal start and end values, or a null timer, start nothing.
        if (timer == null)
        {
            return;
        }
        if (startValue == endValue)
        {
            return;
        }
        // The lambda captures startValue, isIncreasing and isRunEnd, so each call has its own
        // running state.
        bool isIncreasing = startValue < endValue;
        bool isRunEnd = false;
        timer.Run(0.1f, 200, null, (object[] args) =>
        {
            // The slider is assigned after the end check, so the final value can pass endValue by
            // up to one step: start 0.2, end 0.33 ends at 0.35.
            startValue += 0.05f;
            if (isIncreasing)
            {
                if (startValue >= endValue)
                {
                    timer.Destroy();
                }
            }
            else
            {
                // When endValue is below startValue the bar fills to 1, wraps to 0 and climbs
                // again to endValue. From 0.8 to 0.3 it runs 0.85 … 1.0, then 0 … 0.3.
                if (startValue >= 1)
                {
                    startValue = 0;
                    isRunEnd = true;
                }
                if(isRunEnd && startValue >= endValue)
                {
                    timer.Destroy();
                }
            }
            slider.value = startValue;
        });
    }

    /// <summary>
    /// 得到道具的配置信息
    /// </summary>
    public static ItemMainCfg GetItemMainCfg(int itemId)
    {
        // Returns whatever the loader holds for itemId; the result may be null and is not checked
        // here.
        ItemMainCfgLoader configLoader = ConfigManager.Get<ItemMainCfgLoader>();
        return configLoader.GetValue(itemId);
    }

    /// <summary>
    /// 得到资源的配置信息
    /// </summary>
    public static CapitalCfg GetCapitalCfg(int capitalId)
    {
        CapitalCfgLoader configLoader = ConfigManager.Get<CapitalCfgLoader>();
        return configLoader.GetValue(capitalId);
    }



    /// <summary>
    /// 获取物品照片
    /// </summary>
    public static string GetItemPhoto(int itemID)
    {
        // Looks the id up as a plain item first (SmallPhoto), then as equipment (Photo), then as a
        // soul (Photo). An id found in none of the three returns an empty string.
        ItemMainCfg itemMainCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(itemID);
        if (itemMainCfg == null)
        {
            EquipMainCfg equipMainCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(itemID);
            if (equipMainCfg != null)
            {
                return equipMainCfg.Photo;
            }
            else
            {
                SoulMainCfg soulMainCfg = ConfigManager.Get<SoulMainCfgLoader>().GetConfig(itemID);
                if (soulMainCfg != null)
                {
                    return soulMainCfg.Photo;
                }
            }
        }
        else
        {
            return itemMainCfg.SmallPhoto;
        }
        return string.Empty;
    }

    /// <summary>
    /// 检测任务是否已经完成
    /// </summary>
    public static bool TaskIsComplete(int taskID)
    {
        // Scans the TaskCompleted record linearly and compares column 0 of each row with taskID.
        // With no main player the result is false.
        NetObject mainPlayer = NetObjectManager.MainPlayer;
        if(mainPlayer == null)
        {
            return false;
        }
        int rowCount = mainPlayer.GetRecordRowNum("TaskCompleted");
        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
        {
            List<object> rowValueList = new List<object>();
            bool isSuccessRowValue = mainPlayer.GetRecordRow("TaskCompleted", rowIndex, ref rowValueList);
            if (isSuccessRowValue)
            {
                int taskId = GameConvert.IntConvert(rowValueList[0], 0);
                if(taskId == taskID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 根据菜单名字，内容类型来统一控制红点是否显示
    /// panel：哪个界面BaseFunctionPanel
    /// m_scrollView：按钮对象
    /// leftContent：按钮所在都位置
    /// </summary>
    public static void ShowOrHideRedPoint(int num, LoopVerticalScrollView m_scrollView, Transform m_content, string panelName)
    {

        // Button rects are named by their image id. Each of the first num rects gets its child
        // named redPoint shown when that id is in the list GetRedPointDic returns for panelName,
        // and hidden otherwise.
        List<int> dic = GetRedPointDic(panelName);

        for (int i = 0; i < num; ++i)
        {
            //从m_scrollView里把按钮取出来
            RectTransform rect = m_scrollView.GetRect(i);
            // Rects the scroll view cannot supply for an index are skipped.
            if (null == rect)
            {
                continue;
            }
            //把按钮的替换的imagId取出来
            int imageId = GameConvert.IntConvert(rect.name);
            //遍历里面是否有把对象
            if (dic.Contains(imageId))
            {
                //如果有找到对象里面的红点把它显示出来
                rect.FindChild("redPoint").gameObject.SetActive(true);


            }
            else
            {
                //如果没找到的话执行隐藏
                rect.FindChild("redPoint").gameObject.SetActive(false);

            }

        }


    }

    /// <summary>
    /// 根据传来的界面name取到对应面板中按钮图片Id与imageRedPoint.title对比判断是否显示红点
    /// </summary>
    /// <param name="panelName"></param>
    /// <returns></returns>
    public static List<int> GetRedPointDic(string panelName)
    {
        List<int> list = new List<int>();
        RedPointCfgLoader redPointCfgLoader = ConfigManager.Get<RedPointCfgLoader>();

        // Without a RedPointCfgLoader an empty list is returned.
        if (redPointCfgLoader == null)
        {
            return list;
        }
        List<int> redDic = ConfigManager.Get<RedPointCfgLoader>().GetRedPointPanelDic(panelName);
        for (int i = 0; i < redDic.Count; ++i)
        {
            int num = redDic[i];
            RedPointCfg redPointInfo = redPointCfgLoader.GetValue(num);
            if (redPointInfo == null)
            {
                continue;
            }
        }
        return list;
    }


    /// <summary>
    /// 设置某一个panel里的一个红点
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="point"></param>
    public static void SetPanelOneRedPoint(Transform panel, redPoint point, int ConfigID = 0)
    {
        // Toggles one red point of a panel. The red point's config must name this panel, and the
        // marker is found at the child path "Button/RedPoint" from that config.
        RedPointCfg redPointConfig = ConfigManager.Get<RedPointCfgLoader>().GetValue(point.redPointId);
        if (redPointConfig == null)
        {
            return;
        }
        // A point configured for a different panel is left untouched, as is a panel lacking the
        // child path.
        if(redPointConfig.Panel != panel.name)
        {
            return;
        }
        Transform searchTransform = panel.FindChild(string.Format("{0}/{1}", redPointConfig.Button, redPointConfig.RedPoint));
        if (null == searchTransform)
        {
            return;
        }
        // With a ConfigID, the marker shows only when that id appears in the comma-separated
        // redPointStr and redPointStatus is positive. For "3,7", id 7 with status 1 shows and id 5
        // hides. An empty redPointStr always hides.
        if (ConfigID > 0)
        {
            if (string.IsNullOrEmpty(point.redPointStr))
            {
                searchTransform.gameObject.SetActive(false);
                return;
            }
            string[] redpoints = point.redPointStr.Split(new char[] { ',' });
            List<int> idList = new List<int>();
            for (int i = 0; i < redpoints.Length; ++i)
            {
                idList.Add(GameConvert.IntConvert(redpoints[i]));
            }

            if (idList.Contains(ConfigID))
            {
                searchTransform.gameObject.SetActive(point.redPointStatus > 0);
            }
            else
            {
                searchTransform.gameObject.SetActive(false);
            }
        }
        else
        {
            // Without a ConfigID only redPointStatus decides.
            searchTransform.gameObject.SetActive(point.redPointStatus > 0);
        }
    }

    /// <summary>
    /// 刷新面板按钮红点
    /// </summary>
    public static void SetPanelAllRedPoint(Transform panel, int ConfigID = 0)
    {
    }


    /// <summary>
    /// 查询每日表是否存在要显示的红点
    /// </summary>
    /// <returns></returns>
    public static bool ShowDailyRedPoint(string record)
    {
        // Returns true when any row of the named record has 0 in column 3. ActiveTime needs level
        // 50 and ActiveInfo level 55 before rows are checked at all.
        NetObject mainPlayer = NetObjectManager.MainPlayer;
        if (mainPlayer == null)
        {
            return false;
        }
        if (record == "ActiveTime") //特殊处理，ActiveTime等级没到50不显示红点
        {
            if(mainPlayer.GetProperty<int>("Level") < 50)
            {
                return false;
            }
        }
        else if (record == "ActiveInfo")//特殊处理，ActiveInfo等级没到55不显示红点
        {
            if (mainPlayer.GetProperty<int>("Level") < 55)
            {
                return false;
            }
        }
        int rowCount = mainPlayer.GetRecordRowNum(record);
        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
        {
            int num = GameConvert.IntConvert(mainPlayer.GetRecordValue(record, rowIndex, 3));
            if (num == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 得到数字的位数
    /// </summary>
    public static int GetNumberDigitCount(long number)
    {
        // Counts decimal digits: 0 gives 1 and 12345 gives 5. Negative numbers give 1, because the
        // quotient is never above 0.
        int result = 1;
        while (number / 10 > 0)
        {
            number /= 10;
            result++;
        }
        return result;
    }
    /// <summary>
    /// 格式化货币成指定自负窜
    /// </summary>
    /// <param name="money"></param>
    /// <returns></returns>
    public static string FormatMoneyToString(long money)
    {
        // Abbreviates with integer division: 123456789 (9 digits) shows as "1" followed by the
        // text of stringui_84. 56789 shows as "5" followed by the text of stringui_82, and up to 4
        // digits print in full.
        int count = GetNumberDigitCount(money);
        StringBuilderCache.Clear(m_builder);
        if (count > 8)
        {
            m_builder.AppendFormat("{0}{1}", money / 100000000L, GetLanguage("stringui_84"));
        }
        else if (count > 4)
        {
            m_builder.AppendFormat("{0}{1}", money / 10000L, GetLanguage("stringui_82"));
        }
        else
        {
            m_builder.Append(money);
        }
        return m_builder.ToString();
    }

    /// <summary>
    /// 更具传进来的事件 转化成
    /// 时分秒 或者 秒
    /// </summary>
    public static string FormatSecondToString(double second)
    {
        // Builds a string of day, hour, minute and second units. Below 60 seconds the raw value is
        // printed, fraction included, e.g. "45.5秒".
        string time = string.Empty;
        //小时数
        double hourNumber = second / 3600;
        // Days are added only above 24 hours, so exactly 86400 seconds stays "24小时0分0秒".
        if (hourNumber > 24)
        {
            int day = GameConvert.IntConvert(hourNumber / 24);
            second = second % 86400;
            time = day + "天";
        }
        //秒数
        int s = GameConvert.IntConvert((second % 60));

        //分钟数
        int m = GameConvert.IntConvert(((second - s) / 60) % 60);

        //小时数
        int h = GameConvert.IntConvert((second - s) / 3600);
        // Example: 125 gives "2分5秒", and 7325 gives "2小时2分5秒".
        if (second < 60)
        {
            return time + second + "秒";
        }
        else if (second >= 60 && second < 3600)
        {
            return time + m + "分" + s + "秒";
        }
        else
        {
            return time + h + "小时" + m + "分" + s + "秒";
        }
    }
    /// <summary>
    /// 格式化TinmSpan
    ///  例如：2天3小时11分
    /// </summary>
    /// <param name="timeSpan"></param>
    /// <returns></returns>
    public static string FormatTimeSpanToString(TimeSpan timeSpan)
    {
        // Zero parts are omitted: 2 days and 11 minutes gives "2天11分". A zero or negative span
        // gives an empty string, and milliseconds are ignored.
        string result = string.Empty;
        if (timeSpan.Days > 0)
        {
            result += timeSpan.Days + "天";
        }
        if (timeSpan.Hours > 0)
        {
            result += timeSpan.Hours + "小时";
        }
        if (timeSpan.Minutes > 0)
        {
            result += timeSpan.Minutes + "分";
        }
        if (timeSpan.Seconds > 0)
        {
            result += timeSpan.Seconds + "秒";
        }
        return result;
    }

    /// <summary>
    /// True when any of the properties Jewel0 to Jewel3 holds a value above 0. For example, Jewel2
    /// = 5 alone is enough.
    /// </summary>
    public static bool EquipJudge(NetObject equip)
    {
        for (int i = 0; i < 4; i++)
        {
            int jewelIdx = equip.GetProperty<int>(string.Format("Jewel{0}", i));
            if (jewelIdx <= 0)
            {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the current scene's EventID, finds its rule config and returns that rule's EventDefine
    /// as an int. It returns 0 when there is no event or no rule config.
    /// </summary>
    public static int GetCloneCommon()
    {
        NetObject scene = NetObjectManager.Scene;
        int currentEventId = scene.GetProperty<int>("EventID");
        if (currentEventId <= 0)
        {
            return 0;
        }
        RuleCfg ruleCfg = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(currentEventId);
        if (ruleCfg == null)
        {
            return 0;
        }
        return GameConvert.IntConvert(ruleCfg.GetProp("EventDefine"));
    }
    #endregion
}
