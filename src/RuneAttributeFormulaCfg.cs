using System;

/// <summary>
/// rune_attribute_formula_cfg.xml对应的配置xml文件
/// </summary>
public class RuneAttributeFormulaCfg
{
    /// <summary>
    /// 类型
    /// </summary>
    public int FormulaID;
    /// <summary>
    /// 升级属性1
    /// </summary>
    public string UpgradeAddProp0;
    /// <summary>
    /// 升级属性2
    /// </summary>
    public string UpgradeAddProp1;
    /// <summary>
    /// 升级属性3
    /// </summary>
    public string UpgradeAddProp2;
    
    /// <summary>
    /// Always allocated with three slots, one for each of UpgradeAddProp0 to UpgradeAddProp2.
    /// </summary>
    public String[] UpgradeAddProp = new String[3];
	
}
