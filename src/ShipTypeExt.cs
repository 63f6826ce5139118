/*
 * Converts ShipType values to short and long Japanese labels and back, and caches two arrays of
 * enum values. ToStrShort and ToStrLong fall back to the enum's own name for values they don't
 * list. ToStrShortInv reverses every label ToStrShort lists and throws ArgumentException for
 * anything else. InverseEnum accepts fewer labels, so 雷巡, 航巡, 戦艦, 潜母 and なし throw there. The
 * static constructor builds both arrays once, in the order Enum.GetValues returns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// ShipType列挙型に対する拡張メソッドクラス
/// </summary>
public static class ShipTypeExt {
	/// <summary>
	///  簡略化された文字列を返すメソッド(g)
	/// </summary>
	/// <returns>簡略化された文字列</returns>
	public static string ToStrShort(this ShipType e) {
		switch (e) {
		case ShipType.DD:
			return "駆逐";
		case ShipType.CL:
			return "軽巡";
		case ShipType.CA:
			return "重巡";
		case ShipType.CT:
			return "雷巡";
		case ShipType.CF:
			return "航巡";
		case ShipType.AV:
			return "水母";
		case ShipType.CVL:
			return "軽空母";
		case ShipType.CV:
			return "正規空母";
		case ShipType.CVA:
			return "装甲空母";
		case ShipType.LHA:
			return "揚陸";
		case ShipType.BB:
			return "戦艦";
		case ShipType.BV:
			return "航戦";
		case ShipType.SS:
			return "潜水";
		case ShipType.SSV:
			return "潜母";
		case ShipType.None:
			return "なし";
		default:
			// For a value with no enum name, ToString gives its number, for example "99" for
			// (ShipType)99; ToStrShortInv does not accept such strings.
			return e.ToString();
		}
	}

	/// <summary>
	/// 簡略化された文字列を返すメソッドの逆關數(g-)
	/// 逆關數が存在しないものが存在するので注意
	/// </summary>
	/// <returns>ShipType型。不明な文字列の時はArgumentExceptionを投げる</returns>
	public static ShipType ToStrShortInv(string x) {
		// Matching is exact, and a null string reaches default, so it throws ArgumentException
		// like any unknown label.
		switch (x) {
		case "駆逐":
			return ShipType.DD;
		case "軽巡":
			return ShipType.CL;
		case "重巡":
			return ShipType.CA;
		case "雷巡":
			return ShipType.CT;
		case "航巡":
			return ShipType.CF;
		case "水母":
			return ShipType.AV;
		case "軽空母":
			return ShipType.CVL;
		case "正規空母":
			return ShipType.CV;
		case "装甲空母":
			return ShipType.CVA;
		case "揚陸":
			return ShipType.LHA;
		case "戦艦":
			return ShipType.BB;
		case "航戦":
			return ShipType.BV;
		case "潜水":
			return ShipType.SS;
		case "潜母":
			return ShipType.SSV;
		case "なし":
			return ShipType.None;
		default:
			throw new ArgumentException();
		}
	}
	/// <summary>
	/// 詳細な文字列を返すメソッド
	/// </summary>
	/// <returns>詳細な文字列</returns>
	public static string ToStrLong(this ShipType e) {
		switch (e) {
		case ShipType.DD:
			return "駆逐艦";
		case ShipType.CL:
			return "軽巡洋艦";
		case ShipType.CA:
			return "重巡洋艦";
		case ShipType.CT:
			return "重雷装巡洋艦";
		case ShipType.CF:
			return "航空巡洋艦";
		case ShipType.AV:
			return "水上機母艦";
		case ShipType.CVL:
			return "軽空母";
		case ShipType.CV:
			return "正規空母";
		case ShipType.CVA:
			return "装甲空母";
		case ShipType.LHA:
			return "強襲揚陸艦";
		case ShipType.BB:
			return "戦艦";
		case ShipType.BV:
			return "航空戦艦";
		case ShipType.SS:
			return "潜水艦";
		case ShipType.SSV:
			return "潜水空母";
		case ShipType.None:
			return "なし";
		default:
			return e.ToString();
		}
	}

	/// <summary>
	/// ShipTypeExt.ToStrShortで返される文字列の逆關數
	/// </summary>
	public static ShipType InverseEnum(string s) {
		// Unlike ToStrShortInv, this switch has no cases for CT, CF, BB, SSV or None, so their
		// short labels are rejected.
		switch (s) {
		case "駆逐":
			return ShipType.DD;
		case "軽巡":
			return ShipType.CL;
		case "重巡":
			return ShipType.CA;
		case "水母":
			return ShipType.AV;
		case "軽空母":
			return ShipType.CVL;
		case "正規空母":
			return ShipType.CV;
		case "装甲空母":
			return ShipType.CVA;
		case "揚陸":
			return ShipType.LHA;
		case "航戦":
			return ShipType.BV;
		case "潜水":
			return ShipType.SS;
		default:
			throw new ArgumentException();
		}
	}

	/// <summary>
	/// ShipType列挙型の値をshipType[]型で返す
	///  ※SHipType.Noneは含まれない
	/// </summary>
	public static ShipType[] GetValues() {
		// Both getters return the same cached array on every call, so any caller that writes into
		// it changes it for all callers.
		return values_enum;
	}
	public static ShipType[] GetValuesIncludingNone() {
		return values_include_enum;
	}

	static ShipType[] values_enum;
	static ShipType[] values_include_enum;
	static ShipTypeExt() {
		var exceptNone = from p in (ShipType[])Enum.GetValues(typeof(ShipType)) where p != ShipType.None select p;
		values_enum = exceptNone.ToArray();
		var list = new List<ShipType>();
		// None is placed first, so index 0 is None and every other type sits one position later
		// than in values_enum.
		list.Add(ShipType.None);
		list.AddRange(values_enum);
		values_include_enum = list.ToArray();
	}
}
