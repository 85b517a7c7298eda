/*
 * Reflection helpers that turn enum members into display text. GetEnumTextList collects members
 * marked with EnumTextAttribute into EnumTextItem entries sorted by value, and GetEnumItemText
 * looks one value up in that list. GetDescription, GetFieldText and EnumToDictionary read
 * DescriptionAttribute instead and fall back to the member name when it is absent.
 */
using System.ComponentModel;
using System.Reflection;
namespace VELSANIA.DashCam.Core.Extensions;
public static class EnumExtension {
    /// <summary>
    /// 获取枚举类型的项的描述文本
    /// </summary>
    public static List<EnumTextItem> GetEnumTextList<TEnum>() where TEnum : struct {
        List<EnumTextItem> items = new();

        foreach (FieldInfo fieldInfo in typeof(TEnum).GetFields()) {
            EnumTextAttribute? attr = (EnumTextAttribute?)Attribute.GetCustomAttribute(fieldInfo, typeof(EnumTextAttribute));
            // The argument to GetValue is ignored for static enum members; the boxed member's
            // string is its name, which TryParse turns back into TEnum.
            if (attr != null && Enum.TryParse(Convert.ToString(fieldInfo.GetValue(fieldInfo.Name)), true, out TEnum item)) {
                items.Add(new EnumTextItem(Convert.ToInt32(item), attr.Text));
            }
        }
        // Sorts by ItemValue through EnumTextItem.CompareTo; List.Sort is not stable, so members
        // sharing a value may come out in either order.
        items.Sort();
        return items;
    }

    /// <summary>
    /// 获取枚举类型项的描述文本。
    /// </summary>
    /// <typeparam name="TEnum">枚举类型。</typeparam>
    /// <param name="e">枚举项。</param>
    /// <returns>枚举项的描述文本。</returns>
    public static string? GetEnumItemText<TEnum>(this Enum e) where TEnum : struct {
        if (!typeof(TEnum).IsEnum) {
            throw new ArgumentException("泛型参数的类型必须是一个枚举类型。");
        }
        // Rebuilds the whole list by reflection on each call and returns the text of the first
        // item whose value matches, or null if no attributed member has it.
        foreach (EnumTextItem item in GetEnumTextList<TEnum>()) {
            // Format with "d" gives the numeric value as a string, e.g. a member with value 2
            // yields "2", which is parsed and compared with ItemValue.
            if (int.TryParse(Enum.Format(typeof(TEnum), e, "d"), out int eValue) && item.ItemValue == eValue) {
                return item.ItemName;
            }
        }
        return null;
    }

    public static string GetDescription(Enum value) {
        // value must match a declared member name, since the field is looked up by its ToString
        // result.
        object[] objs = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

        if (objs.Length == 0) {    //当描述属性没有时，直接返回名称
            return value.ToString();
        } else {
            DescriptionAttribute descriptionAttribute = (DescriptionAttribute)objs[0];
            return descriptionAttribute.Description;
        }
    }
}

/// <summary>
/// 枚举转换工具类
/// </summary>
/// <typeparam name="T"></typeparam>
public static class EnumExtensionStruct<T> where T : struct {
    /// <summary>
    /// 根据值转换KEY，
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string GetKeyByValue(string value) {
        //先将字符串转换成枚举对象
        return Enum.Parse(typeof(T), value, true).ToString();
    }

    /// <summary>
    /// 获取枚举值对应的文本
    /// </summary>
    /// <param name="enumValue">值</param>
    /// <returns></returns>
    public static string GetFieldText(object enumValue) {
        // Accepts a name or a numeric string, ignoring case, so enumValue may be a boxed member or
        // its number.
        T tmp = (T)Enum.Parse(typeof(T), enumValue.ToString(), true);

        object[] objs = tmp.GetType().GetField(tmp.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

        if (objs.Length == 0) { //当描述属性没有时，直接返回名称
            return tmp.ToString();
        } else {
            DescriptionAttribute enumAttr = (DescriptionAttribute)objs[0];
            return enumAttr.Description;
        }

    }

    /// <summary>
    /// Enum转化成Dictionary 
    /// </summary>
    /// <param name="enumType">枚举类型</param>
    /// <returns></returns>
    public static Dictionary<string,string> EnumToDictionary(Type enumType) {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        foreach (System.Enum value in Enum.GetValues(enumType)) {
            // Keys are the numeric values as strings; two members sharing one value give the same
            // key and Add throws.
            string key = Convert.ToInt32(value).ToString();
            // Each value is passed by its name to GetFieldText, so member names of enumType must
            // parse as T.
            string text = EnumExtensionStruct<T>.GetFieldText(value);
            dictionary.Add(key, text);
        }
        return dictionary;
    }
}

[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
[Serializable]
[System.Runtime.InteropServices.ComVisible(false)]
public class EnumTextAttribute : Attribute {
    public EnumTextAttribute(string text) {
        this.Text = text;
    }
    /// <summary>
    /// 获取 枚举文本。
    /// </summary>
    public string Text { get; private set; }
}

/// <summary>
/// 描述枚举值和描述(文本)数据的数据项。
/// </summary>
public class EnumTextItem : IComparable<EnumTextItem> {
    /// <summary>
    /// 使用指定的枚举值和描述初始化数据项类的新实例。
    /// </summary>
    /// <param name="itemValue">枚举项的值。</param>
    /// <param name="itemText">枚举项的描述。</param>
    public EnumTextItem(int itemValue, string itemText) {
        ItemValue = itemValue;
        ItemName = itemText;
    }
    /// <summary>
    /// 获取或设置枚举项的值。
    /// </summary>
    public int ItemValue { get; set; }
    /// <summary>
    /// 获取或设置枚举项的名称。
    /// </summary>
    public string ItemName { get; set; }
    /// <summary>
    /// 用排序值与当前数据项的排序值进行比较。
    /// </summary>
    /// <param name="other">待比较的数据项。</param>
    /// <returns>返回一个值，该值指示当前实例的排序值与 other 的排序值中哪个较大。</returns>
    public int CompareTo(EnumTextItem other) {
        // A null other counts as smaller, so nulls sort first.
        if (other == null) {
            return 1;
        }
        return ItemValue.CompareTo(other.ItemValue);
    }
}
