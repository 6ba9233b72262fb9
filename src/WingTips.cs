/*
 * Fills a wing item tooltip, either from a bare config id as a preview with an optional price or
 * from a live network object with its scores and rolled properties. Awake caches the child UI
 * elements once by their hierarchy paths, so it has to run before either ShowTips overload is
 * called. Each ShowTips sets the score, price, equipped-label and frame widgets. It then calls
 * ShowMessage for the name, level, icon, position, profession and description, and the matching
 * ShowBasicValue overload for the property text. The class is marked as an xLua stateless hotfix
 * target.
 */
using UnityEngine;
using XLua;

using System.Collections.Generic;
using UnityEngine.UI;
using System;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class WingTips : MonoBehaviour {

    Text wing_name;                   //名字
    Text wing_grade;                  //评分
    Text wing_curGrade;               //评分
    GameObject grade_game;            //评分
    GameObject curGrade_game;         //评分
    Text wing_level;                  //等级
    SImage wing_photo;                //图片
    SImage wing_frame;                //图片边框
    GameObject wing_lable;                //装备标签
    Text wing_basic;                  //基础属性
	Text wing_prompt;                 //穿戴条件

    GameObject currency;              //货币
    Text price_value;                 //价值

    Text profession;                  //职业
    Text poaition;                    //职位
    Text describe;                    //描述
    // Use this for initialization
    void Awake()
    {
        // Each path must match the prefab hierarchy; FindChild returns null for a missing child,
        // so the chained GetComponent or gameObject call would throw here instead of later.
        wing_name = transform.FindChild("Message/equip_name").GetComponent<Text>();

        grade_game = transform.FindChild("Message/grade/score1").gameObject;
        curGrade_game = transform.FindChild("Message/grade/score2").gameObject;
        wing_grade = transform.FindChild("Message/grade/score1/equip_Score").GetComponent<Text>();
        wing_curGrade = transform.FindChild("Message/grade/score2/synthesis_Score").GetComponent<Text>();
        wing_level = transform.FindChild("Message/grade/required1/level").GetComponent<Text>();
        wing_photo = transform.FindChild("Message/equip/equip_pattern").GetComponent<SImage>();
        wing_frame = transform.FindChild("Message/equip/equip_frame").GetComponent<SImage>();
        wing_lable = transform.FindChild("Message/equip_label").gameObject;

        wing_basic = transform.FindChild("Attribute_View/Viewport/Content/basis_value1").GetComponent<Text>();
		wing_prompt = transform.FindChild("Attribute_View/Viewport/Content/prompt").GetComponent<Text>();

        currency = transform.FindChild("down/currency").gameObject;
        price_value = transform.FindChild("down/currency/currency_num").GetComponent<Text>();

        profession = transform.FindChild("down/GameObject/profession/profession_name").GetComponent<Text>();
        poaition = transform.FindChild("down/GameObject/Position/Position_name").GetComponent<Text>();
        describe = transform.FindChild("down/describe").GetComponent<Text>();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Preview mode hides both score rows and the equipped label and always uses the quality_1
    /// frame. The price text is set even when the currency row is hidden; for example, price 0
    /// hides the row but still writes "0".
    /// </summary>
    public void  ShowTips(int wing_id,int price = 0)
    {
        grade_game.gameObject.SetActive(false);
        curGrade_game.gameObject.SetActive(false);

        currency.SetActive(price > 0);
        price_value.text = price.ToString();
        wing_lable.SetActive(false);
        wing_frame.SetSpriteName(string.Format("quality_1"));
        ShowMessage(wing_id);
        ShowBasicValue(wing_id);
    }
	/// <summary>
	/// Live mode reads the scores from the Grade and FightPower properties. WingColor is clamped to
	/// at least 1, so 0 or -2 gives quality_1 and 3 gives quality_3. The price row is always hidden
	/// here, and isWear alone decides the equipped label.
	/// </summary>
	public void  ShowTips(NetObject netobj, bool isWear)
	{
		grade_game.SetActive(true);
		curGrade_game.SetActive(true);
		wing_grade.text = netobj.GetProperty<int>("Grade").ToString();
		wing_curGrade.text = netobj.GetProperty<int>("FightPower").ToString();

        int wing_color = netobj.GetProperty<int>("WingColor");
		wing_color = wing_color <= 1 ? 1 :  wing_color;
		wing_frame.SetSpriteName(string.Format("quality_{0}",wing_color));

        currency.SetActive(false);
		wing_lable.SetActive(isWear);
		ShowMessage(netobj.ConfigID);
        ShowBasicValue(netobj);
	}

	/// <summary>
	/// With no config entry it returns before touching any text, so the labels keep whatever the
	/// previous call wrote.
	/// </summary>
	void ShowMessage(int id)
	{
        EquipMainCfgLoader mainCfgLoader = ConfigManager.Get<EquipMainCfgLoader>();
        var config = mainCfgLoader.GetValue(id);
		if (config == null)
		{
			return;
		}
        wing_name.text = GameItemUtil.GetLanguage(string.Format("name_{0}", id));
		wing_level.text = config.NeedLevel.ToString();
		wing_photo.SetSpriteName(config.Photo);

        // The position line is the localized equip type followed by the rank number, which is
        // passed through the PanelTextTools_44 format.
        string hint_color = GameItemUtil.GetLanguageThenFormat("PanelTextTools_44", GameItemUtil.GetLanguage(string.Format("public_num_{0}", config.Rank)));
        poaition.text = GameItemUtil.GetLanguage(config.EquipType) + hint_color;
        string prof_str = GameItemUtil.GetLanguage(GameItemUtil.GetGameStringBuilder().AppendFormat("profession_{0}_{1}", config.Prof, config.ProfRank).ToString());

        int prof = NetObjectManager.MainPlayer.GetProperty<int>("Prof");
        int profLevel = NetObjectManager.MainPlayer.GetProperty<int>("TransferProfessionLevel");
        // The profession text is tinted with words_color_2 when the main player's Prof differs or
        // their TransferProfessionLevel is below ProfRank. For example, a matching Prof at level 1
        // against ProfRank 2 is tinted, while level 2 is not.
        if (prof != config.Prof || (prof == config.Prof && profLevel < config.ProfRank))
        {
            profession.text = string.Format("<color={0}>{1}</color>", GameItemUtil.GetLanguage("words_color_2"), prof_str);
        }
        else
        {
            profession.text = prof_str;
        }
        // When ItemBaseTips is empty the prompt is hidden and its old text is left in place.
        if (!string.IsNullOrEmpty(config.ItemBaseTips))
        {
            wing_prompt.text = GameItemUtil.GetLanguage(config.ItemBaseTips);
        }
        wing_prompt.gameObject.SetActive(!string.IsNullOrEmpty(config.ItemBaseTips));
        describe.text = GameItemUtil.GetLanguage(config.ItemFunctionTips);
	}

	/// <summary>
	/// Preview text comes from the random-property template. AddProp0 is a single encoded value,
	/// and AddProp1 and AddProp2 are each "low,high" pairs of longs. A missing config or template
	/// returns and leaves wing_basic unchanged.
	/// </summary>
	void ShowBasicValue(int id)
	{
        var config = ConfigManager.Get<EquipMainCfgLoader>().GetValue(id);
		if (config == null)
		{
			return;
		}

		//属性
		int randomTemplateId = config.RandomProp;
        var cfgLoader = ConfigManager.Get<WingRandomPropCfgLoader>();
        var wingRandomConfig = cfgLoader.GetConfig(randomTemplateId);
        if (wingRandomConfig == null)
        {
            return;
        }

		long prop1 = 0L;
		long prop2 = 0L;
		long prop3 = 0L;
		long prop4 = 0L;
		// A pair that is not exactly two comma-separated parts leaves both of its values at 0.
		if(!string.IsNullOrEmpty(wingRandomConfig.AddProp1))
		{
			string[] str = wingRandomConfig.AddProp1.Split(',');
			if(str.Length == 2)
			{
				prop1 = GameConvert.LongConvert(str[0]);
				prop2 = GameConvert.LongConvert(str[1]);
			}
		}

		if(!string.IsNullOrEmpty(wingRandomConfig.AddProp2))
		{
			string[] str = wingRandomConfig.AddProp2.Split(',');
			if(str.Length == 2)
			{
				prop3 = GameConvert.LongConvert(str[0]);
				prop4 = GameConvert.LongConvert(str[1]);
			}
		}
		string propStr0 = string.Format("{0}:{1}\n", GameItemUtil.GetPropertyLanguage(wingRandomConfig.AddProp0), GameItemUtil.GetProStr(wingRandomConfig.AddProp0));
        // The name comes from the low entry, the value shown is the high entry, and the range in
        // brackets is low to high. For example, a pair of 10 and 20 reads "name:20[10-20]".
        string propStr1 = string.Format("{0}:{1}[{2}-{3}]\n",GameItemUtil.GetPropertyLanguage(prop1),GameItemUtil.GetProStr(prop2), 
			GameItemUtil.GetProStr(prop1), GameItemUtil.GetProStr(prop2));
        string propStr2 = string.Format("{0}:{1}[{2}-{3}]", GameItemUtil.GetPropertyLanguage(prop3), GameItemUtil.GetProStr(prop4),
			GameItemUtil.GetProStr(prop3), GameItemUtil.GetProStr(prop4));

		//添加文本
		wing_basic.text = propStr0 + propStr1 + propStr2;
	}

	/// <summary>
	/// Live text lists the rows actually stored in WingPropRec and attaches a template range to a
	/// row when its property type matches one of the template pairs. A missing config returns
	/// without changing the text, but a missing template skips the loop and sets wing_basic to
	/// null, clearing it.
	/// </summary>
	void ShowBasicValue(NetObject netobj)
	{
        var config = ConfigManager.Get<EquipMainCfgLoader>().GetValue(netobj.ConfigID);
		if (config == null)
		{
			return;
		}

		// Appending to a null string in C# behaves like appending to an empty one, so the first
		// row needs no special case.
		string strValue = null;

		//属性
		int randomTemplateId = config.RandomProp;
        var cfgLoader = ConfigManager.Get<WingRandomPropCfgLoader>();
        var wingRandomConfig = cfgLoader.GetConfig(randomTemplateId);
		if (wingRandomConfig != null)
		{
			// These zeros remain whenever a pair string is empty or does not split into two parts.
			int prop0 = 0;
			int value0 = 0;
			int prop1 = 0;
			int value1 = 0;
			int prop2 = 0;
			int value2 = 0;
			int prop3 = 0;
			int value3 = 0;
			if(!string.IsNullOrEmpty(wingRandomConfig.AddProp1))
			{
				string[] str = wingRandomConfig.AddProp1.Split(',');
				if(str.Length == 2)
				{
					long prop1_value = GameConvert.LongConvert(str[0]);
					long prop2_value = GameConvert.LongConvert(str[1]);
					// Each encoded long is split into a property type and a value, so each pair
					// yields a low and a high type/value.
					prop0 = GameItemUtil.GetPropertyType(prop1_value);
					value0 = GameItemUtil.GetPropertyValue(prop1_value);
					prop1 = GameItemUtil.GetPropertyType(prop2_value);
					value1 = GameItemUtil.GetPropertyValue(prop2_value);
				}
			}

			if(!string.IsNullOrEmpty(wingRandomConfig.AddProp2))
			{
				string[] str = wingRandomConfig.AddProp2.Split(',');
				if(str.Length == 2)
				{
					long prop3_value = GameConvert.LongConvert(str[0]);
					long prop4_value = GameConvert.LongConvert(str[1]);
					prop2 = GameItemUtil.GetPropertyType(prop3_value);
					value2 = GameItemUtil.GetPropertyValue(prop3_value);
					prop3 = GameItemUtil.GetPropertyType(prop4_value);
					value3 = GameItemUtil.GetPropertyValue(prop4_value);
				}
			}

			// Column 0 of each row is read as the property type and column 1 as the rolled value.
			// A fresh list is passed by ref for every row, and rows the read rejects are skipped.
			int propRowCount = netobj.GetRecordRowNum("WingPropRec");
			for (int i = 0; i < propRowCount; ++i)
			{
				List<object> rs = new List<object>();
				if (netobj.GetRecordRow("WingPropRec", i, ref rs))
				{
					int prop = GameConvert.IntConvert(rs[0]);
					int value = GameConvert.IntConvert(rs[1]);

					// A range is shown only when the row's type equals both the low and high types
					// of the first pair; failing that, the second pair is tried. For example, with
					// AddProp1 decoding to type 5 with values 10 and 20, the row (5, 15) renders
					// "name:15 [10-20]".
					if (prop == prop0 && prop == prop1)
					{
						string propStr = (new System.Text.StringBuilder()).AppendFormat("{0}:{1} [{2}-{3}]\n",
							GameItemUtil.GetPropName(prop),
							GameItemUtil.GetPropValueContent(prop,value),
							GameItemUtil.GetPropValueContent(prop0, value0),
							GameItemUtil.GetPropValueContent(prop1, value1)).ToString();
						strValue += propStr;
					}
					else if (prop == prop2 && prop == prop3)
					{
						string propStr = (new System.Text.StringBuilder()).AppendFormat("{0}:{1} [{2}-{3}]\n",
							GameItemUtil.GetPropName(prop),
							GameItemUtil.GetPropValueContent(prop,value),
							GameItemUtil.GetPropValueContent(prop2, value2),
							GameItemUtil.GetPropValueContent(prop3, value3)).ToString();
						strValue += propStr;
					}
					else
					{
						// Rows matching neither pair are listed with their value only.
						string propStr = (new System.Text.StringBuilder()).AppendFormat("{0}:{1}\n",
							GameItemUtil.GetPropName(prop),
							GameItemUtil.GetPropValueContent(prop, value)).ToString();
						strValue += propStr;
					}
				}
			}
		}

		//添加文本
		wing_basic.text = strValue;
	}
	
}
