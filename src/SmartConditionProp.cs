/*
 * Condition node that compares one property of the owner's NetObject against an operand. OnLoad
 * reads the property key, the operand, the operator and the numeric type from XML attributes.
 * OnExecute reads the property as that type, resolves the operand either as a literal or as a
 * second property, and passes both to the matching CompareValue overload. A missing owner or
 * NetObject fails the condition.
 */
using UnityEngine;
using System;
using System.Xml;
[XLua.Hotfix]
public class SmartConditionProp : SmartConditionBase
{
    /// <summary>
    /// The compare_type attribute must spell one of these names exactly, because Enum.Parse is case
    /// sensitive here.
    /// </summary>
    private enum SmartPropCompareType
    {
        Greater,        //大于
        GreaterEqual,   //大于等于
        Equal,          //等于
        Less,           //小于
        LessEqual,      //小于等于
        NotEqual,       //不等于
    }

    /// <summary>
    /// value_type picks how both sides are read. Byte values are widened to int and compared by the
    /// int overload.
    /// </summary>
    private enum SmartPropValueType
    {
        Byte,  //8位
        Int,    //32位
        Float, //浮点型
        Long,  //64位
        Double, //64位实数
    }

    private string propKey = string.Empty;
    /// <summary>
    /// Either a numeric literal or the key of another property on the same NetObject.
    /// </summary>
    private string propCompare = string.Empty;
    /// <summary>
    /// Equal and Int are the defaults when compare_type or value_type is absent or empty.
    /// </summary>
    private SmartPropCompareType compareType = SmartPropCompareType.Equal;
    private SmartPropValueType valueType = SmartPropValueType.Int;

    public SmartConditionProp()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        propKey = element.GetAttribute("prop");
        propCompare = element.GetAttribute("compare");

        string compareTypeStr = element.GetAttribute("compare_type");
        if (!string.IsNullOrEmpty(compareTypeStr))
        {
            // An unknown name throws ArgumentException, which OnLoad does not catch.
            compareType = (SmartPropCompareType)Enum.Parse(typeof(SmartPropCompareType), compareTypeStr);
        }
        string valueTypeStr = element.GetAttribute("value_type");
        if (!string.IsNullOrEmpty(valueTypeStr))
        {
            valueType = (SmartPropValueType)Enum.Parse(typeof(SmartPropValueType), valueTypeStr);
        }

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        BaseEntity owner = args.Owner;
        if (owner == null)
        {
            return false;
        }

        NetObject netObject = owner.NetObject;
        if (netObject == null)
        {
            return false;
        }

        switch (valueType)
        {
            case SmartPropValueType.Byte:
                {
                    // Example: with a property of 3, compare="2" and compare_type="Greater", the
                    // result is 3 > 2, which is true.
                    int v1 = netObject.GetProperty<byte>(propKey, 0);
                    int v2 = GetPropCompareByte(netObject, propCompare);
                    return CompareValue(v1, v2, compareType);
                }
            case SmartPropValueType.Int:
                {
                    int v1 = netObject.GetProperty<int>(propKey, 0);
                    int v2 = GetPropCompareInt(netObject, propCompare);
                    return CompareValue(v1, v2, compareType);
                }
            case SmartPropValueType.Float:
                {
                    float v1 = netObject.GetProperty<float>(propKey, 0);
                    float v2 = GetPropCompareFloat(netObject, propCompare);
                    return CompareValue(v1, v2, compareType);
                }
            case SmartPropValueType.Double:
                {
                    double v1 = netObject.GetProperty<double>(propKey, 0);
                    double v2 = GetPropCompareDouble(netObject, propCompare);
                    return CompareValue(v1, v2, compareType);
                }
            case SmartPropValueType.Long:
                {
                    long v1 = netObject.GetProperty<long>(propKey, 0);
                    long v2 = GetPropCompareLong(netObject, propCompare);
                    return CompareValue(v1, v2, compareType);
                }
        }

        // Reached only when valueType holds a value outside the five listed.
        return true;
    }

    /// <summary>
    /// The four overloads differ only in operand type. An operator outside the enum returns false.
    /// </summary>
    bool CompareValue(int v1, int v2, SmartPropCompareType type)
    {
        switch (type)
        {
            case SmartPropCompareType.Equal:
                return v1 == v2;
            case SmartPropCompareType.Greater:
                return v1 > v2;
            case SmartPropCompareType.GreaterEqual:
                return v1 >= v2;
            case SmartPropCompareType.Less:
                return v1 < v2;
            case SmartPropCompareType.LessEqual:
                return v1 <= v2;
            case SmartPropCompareType.NotEqual:
                return v1 != v2;
        }

        return false;
    }

    /// <summary>
    /// Equal and NotEqual compare the floats exactly, with no tolerance.
    /// </summary>
    bool CompareValue(float v1, float v2, SmartPropCompareType type)
    {
        switch (type)
        {
            case SmartPropCompareType.Equal:
                return v1 == v2;
            case SmartPropCompareType.Greater:
                return v1 > v2;
            case SmartPropCompareType.GreaterEqual:
                return v1 >= v2;
            case SmartPropCompareType.Less:
                return v1 < v2;
            case SmartPropCompareType.LessEqual:
                return v1 <= v2;
            case SmartPropCompareType.NotEqual:
                return v1 != v2;
        }

        return false;
    }

    bool CompareValue(double v1, double v2, SmartPropCompareType type)
    {
        switch (type)
        {
            case SmartPropCompareType.Equal:
                return v1 == v2;
            case SmartPropCompareType.Greater:
                return v1 > v2;
            case SmartPropCompareType.GreaterEqual:
                return v1 >= v2;
            case SmartPropCompareType.Less:
                return v1 < v2;
            case SmartPropCompareType.LessEqual:
                return v1 <= v2;
            case SmartPropCompareType.NotEqual:
                return v1 != v2;
        }

        return false;
    }

    bool CompareValue(long v1, long v2, SmartPropCompareType type)
    {
        switch (type)
        {
            case SmartPropCompareType.Equal:
                return v1 == v2;
            case SmartPropCompareType.Greater:
                return v1 > v2;
            case SmartPropCompareType.GreaterEqual:
                return v1 >= v2;
            case SmartPropCompareType.Less:
                return v1 < v2;
            case SmartPropCompareType.LessEqual:
                return v1 <= v2;
            case SmartPropCompareType.NotEqual:
                return v1 != v2;
        }

        return false;
    }
}
