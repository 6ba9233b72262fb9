/*
 * Checks the config tables' lookup rules through the shared ConfigManager. This covers sort order,
 * keys, default columns, joins, parsed costs, level bands and cross-table lookups. The constructor
 * calls CreateInstance before every test, and each test reads its loader through
 * ConfigManager.Get. One test instead builds a temporary asset root with two VIP files and points
 * STANDIN_ASSETS at it. It loads a new loader there and puts the environment back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The config tables as the program loads them: GameLauncher creates ConfigManager, which loads
/// every loader from Assets/StreamingAssets/config.bundle; the game then asks ConfigManager.Get.
/// </summary>
[Collection("Config")]
public class ConfigTests
{
    public ConfigTests()
    {
        MonoBehaviourSingleton<ConfigManager>.CreateInstance();
    }

    [Fact]
    public void ConfigManagerLoadsEveryLoader()
    {
        // Asserted right after creation, so the loading has to be finished by the time
        // CreateInstance returns.
        Assert.True(ConfigManager.isDone);

        // Shop 1 in SortID order; the other shop's rows are left out.
        List<StoreCfg> shop = ConfigManager.Get<StoreCfgLoader>().GetStoreCfgs(1);
        // Ordered by SortID, not by ID, so row 2 comes before row 1.
        Assert.Equal(new[] { 2, 1 }, shop.Select(s => s.ID));
        Assert.Equal("10", ConfigManager.Get<SystemCfgLoader>().GetSystemConfig("exp", "team2"));
    }

    [Fact]
    public void RuleListGroupsSceneRuleFilesByBundle()
    {
        ConfigManager manager = MonoBehaviourSingleton<ConfigManager>.Instance;
        // The result's type depends on the list type: scene rules give a list of bundles, and
        // others give one entry. Each call is cast to match.
        List<RuleReferenceInfo> scenes = manager.GetRuleList(RuleListType.SCENE_RULE) as List<RuleReferenceInfo>;
        Assert.Contains("scene_1_event.xml", scenes.Single(i => i.Name == "s1").RuleList);
        RuleReferenceInfo others = manager.GetRuleList(RuleListType.OTHERS_RULE) as RuleReferenceInfo;
        Assert.Equal("others", others.Name);
    }

    [Fact]
    public void VipLevelsAreKeyedByVipLevelAndMissingColumnsGetDefaults()
    {
        VipCfgLoader vip = ConfigManager.Get<VipCfgLoader>();
        // The lookup key is the VIP level, not the row ID, so level 1 finds the row with ID 2.
        Assert.Equal(2, vip.GetLevelInfo(1).ID);
        Assert.Equal(5, vip.GetLevelInfo(1).Reduce);
        Assert.Null(vip.GetLevelInfo(9));
        Assert.Equal(98, vip.GetCardInfo(2).Spend);

        VipPrivilegeCfg first = vip.GetAllPrivileges()[0];
        Assert.Equal("2", first.Privileges[2]);
        // Column 3 has no data in the row, so it falls back to the defaults "" and -1.
        Assert.Equal(0, first.PrivilegeShowFlag[2]);
        Assert.Equal("", first.Privileges[3]);
        Assert.Equal(-1, first.PrivilegeShowFlag[3]);
    }

    [Fact]
    public void AMissingTableLeavesOnlyItsOwnCollectionEmpty()
    {
        // A Guid in the folder name keeps runs from sharing a directory.
        string root = Path.Combine(Path.GetTempPath(), "cfgtest_" + Guid.NewGuid().ToString("N"));
        string exported = Path.Combine(root, "StreamingAssets", "config.bundle", "Exported");
        Directory.CreateDirectory(exported);
        // Only these two tables are copied, so the card table is missing in this root.
        foreach (string name in new[] { "vip_cfg.xml", "vip_level_cfg.xml" })
        {
            File.Copy(Path.Combine(Application.streamingAssetsPath, "config.bundle", "Exported", name), Path.Combine(exported, name));
        }
        string old = Environment.GetEnvironmentVariable("STANDIN_ASSETS");
        // A new loader, not the shared one, so the shared tables stay as they were.
        VipCfgLoader vip = new VipCfgLoader();
        try
        {
            Environment.SetEnvironmentVariable("STANDIN_ASSETS", root);
            // Paths are reset after the variable changes in both directions, so this load reads
            // the temp root and later tests read the real one.
            Application.StandInResetPaths();
            vip.Load();
        }
        finally
        {
            Environment.SetEnvironmentVariable("STANDIN_ASSETS", old);
            Application.StandInResetPaths();
            Directory.Delete(root, true);
        }
        // Only the missing card table comes back empty. The level and privilege tables still load.
        Assert.Empty(vip.CardInfos);
        Assert.Equal(3, vip.LevelInfos.Count);
        Assert.Equal(2, vip.GetAllPrivileges().Count);
    }

    [Fact]
    public void EventDropJoinsDropListsItemsAndNegatedCurrencies()
    {
        List<DropItem> drops = ConfigManager.Get<CommonEventDropCfgLoader>().GetDropItems(1);
        // Drop lists and items join in table order. A currency is written as its id negated,
        // giving -1x500.
        Assert.Equal(new[] { "10001x2", "10002x1", "10003x5", "10004x1", "-1x500" }, drops.Select(d => d.ItemID + "x" + d.Count));
        Assert.Null(ConfigManager.Get<CommonEventDropCfgLoader>().GetDropItems(99));
        // An unknown event gives null, but a drop with no rows gives an empty list.
        Assert.Empty(ConfigManager.Get<DropMainCfgLoader>().GetDropItems(101));
        Assert.Equal(new[] { 10001, 10002, 10003 }, ConfigManager.Get<DropShowLoader>().GetDrops(1));
    }

    [Fact]
    public void CostsAreParsedOnceIntoCapitalsAndItems()
    {
        ConsumeInfo cost = ConfigManager.Get<CommonConsumeLoader>().GetConfig(1);
        // Capitals are keyed by currency id and items by item id, each mapped to its count.
        Assert.Equal(100, cost.capitals[1]);
        Assert.Equal(2, cost.items[10001]);
        Assert.Equal(1, cost.items[10002]);
        Assert.Equal(15, ConfigManager.Get<CommonConsumeLoader>().GetConfig(2).capitals[2]);
        Assert.Null(ConfigManager.Get<CommonConsumeLoader>().GetConfig(3));
    }

    [Fact]
    public void GrowthTablesFindLevelBandsAndUnlockedSkills()
    {
        // Level 15 falls in the band whose top is 20. Level 31 is past the last band, so it gives
        // null.
        Assert.Equal(20, ConfigManager.Get<CommonGrowthLevelCfgLoader>().GetConfig(1, 15).Level);
        Assert.Null(ConfigManager.Get<CommonGrowthLevelCfgLoader>().GetConfig(1, 31));
        CommonGrowthUpgradeCfgLoader upgrade = ConfigManager.Get<CommonGrowthUpgradeCfgLoader>();
        Assert.Equal(3, upgrade.MaxCount(1));
        Assert.Equal(1003, upgrade.GetUnLockSkill(1).Single().Skill);
        Assert.Equal(new[] { 2001 }, ConfigManager.Get<CommonModelCfgLoader>().GetPet().Select(m => m.ID));
        Assert.Equal(20, ConfigManager.Get<UpgradeExpLoader>().GetConfig(1, 15).Level);
    }

    [Fact]
    public void RoleTablesResolveSkillsAndProfessions()
    {
        List<SkillMainCfg> skills = ConfigManager.Get<RoleSkillUiCfgLoader>().GetSkill(1, 1);
        Assert.Equal(new[] { 1002 }, skills.Select(s => s.ID));
        Assert.Equal(5f, skills[0].ShapeX);
        // Sex 0 with profession 2 resolves to config id 4.
        Assert.Equal(4, ConfigManager.Get<RoleKeyCfgLoader>().GetConfigIdBySexAndProf(0, 2));
        Assert.Equal(1, ConfigManager.Get<RolePropCfgLoader>().GetConfig("CritRate"));
        // Ordered before comparing, because the dictionary keys have no set order.
        Assert.Equal(new[] { "MaxHP", "PhyAttack" }, ConfigManager.Get<RolePropertyConversionCfgLoader>().GetValueForPropId(1).Keys.OrderBy(k => k));
    }

    [Fact]
    public void TreasureReadsFreeTimeAndSplitsShopGroups()
    {
        TreasureCfgLoader treasure = ConfigManager.Get<TreasureCfgLoader>();
        Assert.Equal(5400, treasure.IntervalTime);
        Assert.Equal(18, treasure.RuneConsume.ConsumeTenCount);
        Assert.Equal(new[] { "1:10001", "2:10002" }, treasure.GetShopItems().Select(i => i.ProfID + ":" + i.ItemID));
        // The second item's price is 0.
        Assert.Equal(0, treasure.GetItems()[1].Price);
    }

    [Fact]
    public void WingRankWithOneRowMatchesEveryProfession()
    {
        WingCompoundCfgLoader wings = ConfigManager.Get<WingCompoundCfgLoader>();
        // Rank 1 has a single row, so every profession gets it. Rank 2 has rows per profession,
        // and none matches profession 3.
        Assert.Equal("wing_type_1", wings.GetConfig(1, 2).TypeName);
        Assert.Equal("wing_type_2_2", wings.GetConfig(2, 2).TypeName);
        Assert.Null(wings.GetConfig(2, 3));
        Assert.Equal("1,100", ConfigManager.Get<WingRandomPropCfgLoader>().GetConfig(1).AddProp1);
    }

    [Fact]
    public void WeaponSkillsAreFoundThroughTheWeaponsEquipRow()
    {
        WeaponSkillLoader weapons = ConfigManager.Get<WeaponSkillLoader>();
        Assert.Equal(new[] { 1001 }, weapons.GetWeaponSkillList(10003));
        // The reload skill comes back as a string, not an int.
        Assert.Equal("1011", weapons.GetWeaponReloadSkillID(10003));
        Assert.Null(weapons.GetValue(10001));
    }

    [Fact]
    public void GuildTasksLoseTheAutoPathWithoutTheVipLimit()
    {
        // The task loader checks the VIP limit, so VipInfo must exist first.
        MonoBehaviourSingleton<VipInfo>.CreateInstance();
        TaskMainCfgLoader tasks = ConfigManager.Get<TaskMainCfgLoader>();
        Assert.Equal(1, tasks.GetValue(1).IsAcceptHrefevent);
        // Task 2 is on the guild line (4); no player has a VipLimitRec row for it.
        Assert.Equal(0, tasks.GetValue(2).IsSubmitHrefevent);
        // The hunt table follows the same rule for its guild task.
        Assert.Equal(0, ConfigManager.Get<TaskHuntCfgLoader>().GetValue(2).IsProcessHrefevent);
        Assert.Equal("task_accept_2", ConfigManager.Get<TaskDescriptionCfgLoader>().GetValue(2).AcceptDes);
        Assert.Equal("10001,1", ConfigManager.Get<TaskRewardsPackCfgLoader>().GetValue(1).Item);
    }
}
