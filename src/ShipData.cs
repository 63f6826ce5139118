/*
 * Loads ship rows once from a Shift_JIS comma-separated file into a fixed array, with a
 * placeholder ship at index 0, and answers which ship of a given type has the lowest or highest
 * fuel plus bullet. FleetProfile starts every one of its six positions on that placeholder and
 * every equipment slot on the first airplane entry. It then sums an air value over chosen ships
 * and slots. The divisor classes turn battle counts into fuel and bullet divisors, and the enums
 * name the ship, airplane and result categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;

public static class ShipData
{
	private static Ship[] ships;

	public static Ship[] Ships
	{
		get
		{
			return ships;
		}
	}

	static ShipData()
	{
		List<Ship> list = new List<Ship>();
		// The placeholder goes in first, so rows read from the file start at index 1 and
		// FleetProfile can use index 0 for empty positions.
		list.Add(Ship.Dummy);
		using (TextFieldParser parser = new TextFieldParser("data\\\\艦船データ.csv", Encoding.GetEncoding("Shift_JIS")))
		{
			parser.TextFieldType = FieldType.Delimited;
			parser.SetDelimiters(",");
			// Starting at -1 makes the first row read number 0, which the check below skips as a
			// header.
			int lineNo = -1;
			while (!parser.EndOfData)
			{
				lineNo++;
				string[] fields = parser.ReadFields();
				ShipType type;
				int fuel;
				int bullet;
				int hp;
				int slot1;
				int slot2;
				int slot3;
				int slot4;
				int pow;
				// A row is kept only if it has at least ten fields, column 0 parses as a ShipType
				// and columns 2 to 9 parse as integers; any other row is dropped without notice.
				if (lineNo != 0 && fields.Length >= 10 && Enum.TryParse<ShipType>(fields[0], out type) && int.TryParse(fields[2], out fuel) && int.TryParse(fields[3], out bullet) && int.TryParse(fields[4], out hp) && int.TryParse(fields[5], out slot1) && int.TryParse(fields[6], out slot2) && int.TryParse(fields[7], out slot3) && int.TryParse(fields[8], out slot4) && int.TryParse(fields[9], out pow))
				{
					list.Add(new Ship(type, fields[1], fuel, bullet, hp, slot1, slot2, slot3, slot4, pow));
				}
			}
		}
		ShipData.ships = list.ToArray();
	}

	public static void Show()
	{
		for (int i = 0; i < ShipData.ships.Length; i++)
		{
			Ship ship = ShipData.ships[i];
			Console.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}", ship.Type.ToStrLong(), ship.Name, ship.Fuel, ship.Bullet, ship.HP);
		}
	}

	public static Ship Minimize(ShipType shiptype)
	{
		// Ties in fuel plus bullet go to the row that comes first, because LINQ ordering is
		// stable; First throws if no ship has this type.
		IEnumerable<Ship> source = from p in ShipData.ships
		where p.Type == shiptype
		let x = p.Fuel + p.Bullet
		orderby x
		select p;
		return source.First();
	}

	public static Ship Maximize(ShipType shiptype)
	{
		// Same ordering reversed, so ties still go to the earlier row.
		IEnumerable<Ship> source = from p in ShipData.ships
		where p.Type == shiptype
		let x = p.Fuel + p.Bullet
		orderby x descending
		select p;
		return source.First();
	}
}

public class FleetProfile
{
	public string Name
	{
		get;
		set;
	}

	public Ship[] Ships
	{
		get;
		set;
	}

	public double HeavyProb
	{
		get;
		set;
	}

	public double MiddleProb
	{
		get;
		set;
	}

	public double LittleProb
	{
		get;
		set;
	}

	public double AirplaneRatio
	{
		get;
		set;
	}

	public int FuelDiv
	{
		get;
		set;
	}

	public int BulletDiv
	{
		get;
		set;
	}

	public bool CVOnly
	{
		get;
		set;
	}

	public Airplane[,] Equip
	{
		get;
		set;
	}

	public static FleetProfile Dummy { get; private set; }

	public FleetProfile()
	{
		// Reading ShipData.Ships here runs ShipData's static constructor first, so the file is
		// loaded before any fleet is built.
		this.Ships = new Ship[6];
		for (int i = 0; i < this.Ships.Length; i++)
		{
			this.Ships[i] = ShipData.Ships[0];
		}
		this.Name = "";
		this.FuelDiv = 4;
		this.BulletDiv = 5;
		this.CVOnly = true;
		// Row i of Equip pairs with Ships[i], and the air value reads Ships[i].Slot at the same
		// slot index j.
		this.Equip = new Airplane[this.Ships.Length, 4];
		for (int j = 0; j < this.Equip.GetLength(0); j++)
		{
			for (int k = 0; k < this.Equip.GetLength(1); k++)
			{
				this.Equip[j, k] = AirplaneData.Airplanes[0];
			}
		}
	}

	public FleetProfile(string name) : this()
	{
		this.Name = name;
	}

	public string Show()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(this.Name).Append("\n");
		// Probabilities are written in little, middle, heavy order, the reverse of how the
		// properties are declared.
		stringBuilder.Append(this.LittleProb).Append("-").Append(this.MiddleProb).Append("-").Append(this.HeavyProb).Append("\n");
		for (int i = 0; i < this.Ships.Length; i++)
		{
			Ship ship = this.Ships[i];
			stringBuilder.Append(ship.Type.ToStrLong()).Append("\t").Append(ship.Name).Append("\n");
		}
		stringBuilder.Append(this.FuelDiv).Append("-").Append(this.BulletDiv).Append("\n");
		return stringBuilder.ToString();
	}

	public int CalcFleetAirSupValue(int shipidx, int slotidx)
	{
		// -1 selects every ship, and any other value must be a valid ship index. For example (-1,
		// 2) sums slot 2 over all six ships, and (1, -1) sums all four slots of ship 1.
		if (shipidx < -1 || shipidx > this.Ships.Length - 1)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (slotidx < -1 || slotidx > this.Equip.GetLength(1) - 1)
		{
			throw new ArgumentOutOfRangeException();
		}
		int firstShip;
		int lastShip;
		if (shipidx == -1)
		{
			firstShip = 0;
			lastShip = this.Ships.Length - 1;
		}
		else
		{
			firstShip = shipidx;
			lastShip = shipidx;
		}
		int firstSlot;
		int lastSlot;
		if (slotidx == -1)
		{
			firstSlot = 0;
			lastSlot = this.Equip.GetLength(1) - 1;
		}
		else
		{
			firstSlot = slotidx;
			lastSlot = slotidx;
		}
		int value = 0;
		for (int i = firstShip; i <= lastShip; i++)
		{
			for (int j = firstSlot; j <= lastSlot; j++)
			{
				// Each slot adds anti-air times the square root of the slot count, cut to an integer
				// per slot; for example a slot of 18 with anti-air 10 adds 42.
				value += (int)(this.Equip[i, j].AntiAir * Math.Sqrt(this.Ships[i].Slot[j]));
			}
		}
		return value;
	}
}

public class ConsumeBase
{
	public double Fuel
	{
		get;
		set;
	}

	public double Bullet
	{
		get;
		set;
	}

	public double Steel
	{
		get;
		set;
	}

	public double Bauxite
	{
		get;
		set;
	}

	public ConsumeBase()
	{
	}

	public ConsumeBase(double fuel, double bullet, double steel, double bauxite)
	{
		this.Fuel = fuel;
		this.Bullet = bullet;
		this.Steel = steel;
		this.Bauxite = bauxite;
	}
}

public class DivisorBase
{
	public int Fuel
	{
		get;
		set;
	}

	public int Bullet
	{
		get;
		set;
	}

	public DivisorBase()
	{
	}

	public DivisorBase(int fuel, int bullet)
	{
		this.Fuel = fuel;
		this.Bullet = bullet;
	}
}

public class CombatConsumeDivisor
{
	public int NumBattle
	{
		get;
		set;
	}

	public int NumNightBattle
	{
		get;
		set;
	}

	public static DivisorBase AirCover = new DivisorBase(5, 4);

	public static DivisorBase FireCover = new DivisorBase(5, 8);

	public static DivisorBase TorpedoCover = new DivisorBase(5, 8);

	/// <summary>
	/// Two fuel per battle, and two bullet per battle plus one per night battle; 3 battles with 1
	/// night battle give 6 and 7.
	/// </summary>
	public DivisorBase Calc()
	{
		return new DivisorBase(this.NumBattle * 2, this.NumBattle * 2 + this.NumNightBattle);
	}

	public DivisorBase Calc(DivisorBase div)
	{
		// Returns the given divisor unchanged, ignoring NumBattle and NumNightBattle.
		return div;
	}
}

public enum AirplaneType
{

	Battle,

	Attack,

	Bomb,

	Surveillance,

	FloatBomb,

	FloatSurveillance,

	AutoGyro,

	PatrolAntiSubmarine,

	None
}

public enum BattleRank
{

	S,

	A,

	B,

	C,

	D,

	E
}

public enum EnemyShipType
{

	DD,

	CL,

	CT,

	CA,

	CVL,

	BB,

	BV,

	CV,

	LSU,

	SS,

	Fort
}

public enum EnemyStrength
{

	Normal,

	Elite,

	Flagship
}

public enum EnseiItem
{

	Repair,

	Construct,

	Devfelop,

	Furniture,

	None
}

public enum FurnitureBox
{

	Small,

	Middle,

	Large
}

public enum ShipDamage
{

	Little,

	Middle,

	Heavy
}

public enum ShipType
{

	/// <summary>
	/// None takes -1 so DD starts at 0; the loader's Enum.TryParse matches column 0 against these
	/// names.
	/// </summary>
	None = -1,

	DD,

	CL,

	CA,

	CT,

	CF,

	AV,

	CVL,

	CV,

	CVA,

	LHA,

	BB,

	BV,

	SS,

	SSV
}
