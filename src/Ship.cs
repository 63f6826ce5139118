using System;

/// <summary>
/// 船クラス
/// 船の種類(ShipType)・船の名前(Name)・建造に利用した燃料(Fuel)・弾薬(Bullet)・搭水値(Airplane)・耐久値(HP)
/// </summary>
public class Ship {
	/// <summary>
	/// 船種(読取専用のプロパティです)
	/// </summary>
	public ShipType Type {
		get;
		private set;
	}

	/// <summary>
	/// 名前(読取専用のプロパティです)
	/// </summary>
	public string Name {
		get;
		private set;
	}

	/// <summary>
	/// 使用した燃料(読取専用のプロパティです)
	/// </summary>
	public int Fuel {
		get;
		private set;
	}

	/// <summary>
	/// 使用した弾薬(読取専用のプロパティです)
	/// </summary>
	public int Bullet {
		get;
		private set;
	}

	/// <summary>
	/// 耐久値(読取専用のプロパティです)
	/// </summary>
	public int HP {
		get;
		private set;
	}

	/// <summary>
	/// スロット数(読取専用のプロパティです)
	/// </summary>
	public int[] Slot {
		get;
		private set;
	}

	public int Pow {
		get;
		private set;
	}

	/// <summary>
	/// 搭水値(読取専用のプロパティです)
	/// </summary>
	public int Airplane {
		// Sum of the four slot capacities; for example, slots 18, 18, 18, 12 give 66.
		get {
			int sum = 0;
			foreach (var p in Slot) {
				sum += p;
			}
			return sum;
		}
	}

	static Ship() {
		// Placeholder ship with type None and all stats zero.
		Dummy = new Ship(ShipType.None, "なし", 0, 0, 0, 0, 0, 0, 0, 0);
	}

	public static Ship Dummy {
		get;
		private set;
	}

	/// <summary>
	/// Shipクラスのコンストラクタ
	/// </summary>
	/// <param name="type">船種</param>
	/// <param name="name">名前</param>
	/// <param name="fuel">燃料</param>
	/// <param name="bullet">弾薬</param>
	/// <param name="hp">耐久値</param>
	/// <param name="slot1">スロット1に搭載出来る艦載機数</param>
	/// <param name="slot2">スロット2に搭載出来る艦載機数</param>
	/// <param name="slot3">スロット3に搭載出来る艦載機数</param>
	/// <param name="slot4">スロット4に搭載出来る艦載機数</param>
	public Ship(ShipType type, string name, int fuel, int bullet, int hp, int slot1, int slot2, int slot3, int slot4, int pow) {
		this.Type = type;
		this.Name = name;
		this.Fuel = fuel;
		this.Bullet = bullet;
		this.HP = hp;
		// Always exactly four slots, so Airplane sums a fixed-length array.
		this.Slot = new int[4];
		this.Slot[0] = slot1;
		this.Slot[1] = slot2;
		this.Slot[2] = slot3;
		this.Slot[3] = slot4;
		this.Pow = pow;
	}

	/// <summary>
	/// 指定した海域|難易度を係數とし、艦隊での燃料消費量を計算します
	/// </summary>
	/// <param name="division">海域|難易度の係數</param>
	/// <returns>艦隊での燃料消費量</returns>
	public int CalcFuel(int division) {
		if (division < 0) {
			throw new ArgumentException();
		}
		// Integer division drops the fraction; for example, Fuel 25 and division 3 give 75/10 = 7.
		return Fuel * division / 10;
	}

	/// <summary>
	/// 指定した海域|難易度を係數とし、艦隊での弾薬消費量を計算します
	/// </summary>
	/// <param name="division">海域|難易度の係數</param>
	/// <returns>艦隊での弾薬消費量</returns>
	public int CalcBullet(int division) {
		if (division < 0) {
			throw new ArgumentException();
		}
		// Integer arithmetic here as well; for example, Bullet 25 and division 8 give 200/10 = 20.
		return Bullet * division / 10;
	}

	/// <summary>
	/// 指定した状態での入渠ドックでの燃料消費量を計算します
	/// </summary>
	/// <param name="damage">入渠時の状態</param>
	/// <returns>入渠ドックでの燃料消費量</returns>
	public int CalcRepairFuel(ShipDamage damage) {
		// 回復HP
		int getHP = (int)(damage.Ratio() * HP);
		// 消費燃料
		double getFuel = getHP * Fuel / 5.0 * 0.16;
		return (int)getFuel;
	}

	/// <summary>
	/// 指定した状態での入渠ドックでの鉄消費量を計算します
	/// </summary>
	/// <param name="damage">入渠時の状態</param>
	/// <returns>入渠ドックでの鉄消費量</returns>
	public int CalcRepairSteel(ShipDamage damage) {
		// 回復HP
		int getHP = (int)(damage.Ratio() * HP);
		// 消費鐵
		double getSteel = getHP * Fuel / 5.0 * 0.3;
		return (int)getSteel;
	}
}
