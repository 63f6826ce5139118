/// <summary>
/// 船の状態列挙型に対する拡張メソッドクラス
/// </summary>
public static class ShipDamageExt {
	/// <summary>
	/// 修復回復割合を返却するメソッド
	/// </summary>
	/// <returns>入渠係數</returns>
	public static double Ratio(this ShipDamage e) {
		switch (e) {
		case ShipDamage.Little:
			return 0.5;
		case ShipDamage.Middle:
			return 0.75;
		case ShipDamage.Heavy:
			return 1.0;
		// Any other state gives 0.0, so CalcRepairFuel and CalcRepairSteel return 0 for it.
		default:
			return 0.0;
		}
	}
}
