/*
 * Holds the calculator's settings as static state and converts them to and from a serializable
 * snapshot. The static constructor of Option fills in defaults before first use: one minimal ship
 * per ship type, ten named fleet profiles, and level and map filters all switched on.
 * OptionSerial's constructor copies the current static settings into flat arrays, storing ships as
 * type plus name and airplanes as name. Import rebuilds live objects by looking those keys up in
 * ShipData.Ships and AirplaneData.Airplanes. Dump renders a snapshot as text.
 */
using System;
using System.Linq;
using System.Reflection.Emit;
using System.Text;

/// <summary>
/// All members are static, so all callers share one set of settings, and Import swaps in whole new
/// arrays rather than editing the existing ones in place.
/// </summary>
public class Option
{
    static Option()
    {
        // One entry per ShipType value, in the order GetValues returns them; Import depends on the
        // same count and order because it matches entries by index.
        var ts = ShipTypeExt.GetValues();
        SelectedShips = new Ship[ts.Length];

        for (int i = 0; i < ts.Length; ++i)
        {
            SelectedShips[i] = ShipData.Minimize(ts[i]);
        }

        GreatSuccessTimeLimit = 90;

        PrimarilyProb = 0.50;
        SecondaryProb = 0.50;
        Interval = 30;

        // Ten profiles, named with a 1-based number, so the first is プロファイル1; Import also reads
        // exactly ten back.
        Profile = new FleetProfile[10];
        for (int i = 0; i < Profile.Length; ++i)
        {
            Profile[i] = new FleetProfile("プロファイル" + (i + 1));
        }

        LevelBefore = 1;
        LevelAfter = 50;
        isAdmiral = false;
        // Three level filters, all enabled by default.
        LevelCheckBoxSetting = new bool[3];
        for (int i = 0; i < LevelCheckBoxSetting.Length; ++i)
        {
            LevelCheckBoxSetting[i] = true;
        }

        // One flag per entry of LevelData.Map, so the default length follows the map table.
        MapChecked = new bool[LevelData.Map.Length];
        for (int i = 0; i < MapChecked.Length; ++i)
        {
            MapChecked[i] = true;
        }

    }

    public static Ship[] SelectedShips { get; set; }
    public static int GreatSuccessTimeLimit { get; set; }
    public static double PrimarilyProb { get; set; }
    public static double SecondaryProb { get; set; }
    public static int Interval { get; set; }

    public static FleetProfile[] Profile { get; set; }

    public static int LevelBefore { get; set; }
    public static int LevelAfter { get; set; }

    public static bool isAdmiral { get; set; }
    public static bool[] LevelCheckBoxSetting { get; set; }

    public static bool[] MapChecked { get; set; }

    /// <summary>
    /// Replaces every setting from a serial snapshot. Properties are overwritten one after another,
    /// so if a lookup throws, the earlier ones are already replaced and the later ones, including
    /// the ships or profiles being looked up, keep their old values.
    /// </summary>
    public static void Import(OptionSerial serial)
    {
        // 初期化
        var selectedShips = new Ship[ShipTypeExt.GetValues().Length];

        // The count comes from the current ShipType values, not from the snapshot, so the
        // snapshot's SelectedShips arrays must hold at least that many entries or indexing throws.
        for (int i = 0; i < selectedShips.Length; ++i)
        {
            // A ship is found by both type and name. First throws if nothing matches and takes the
            // earliest ship if several match. The query runs inside First during the same
            // iteration, so the captured i is still current.
            var result = ShipData.Ships
                .Where(p => p.Type == serial.SelectedShips_Type[i])
                .Where(p => p.Name == serial.SelectedShips_Name[i]);
            
            selectedShips[i] = result.First();
        }
        // The array is assigned only after every lookup has succeeded, so a failed lookup leaves
        // the previous selection in place.
        SelectedShips = selectedShips;

        PrimarilyProb = serial.PrimarilyProb;
        SecondaryProb = serial.SecondaryProb;
        Interval = serial.Interval;
        GreatSuccessTimeLimit = serial.GreatSuccessTimeLimit;

        LevelBefore = serial.LevelBefore;
        LevelAfter = serial.LevelAfter;
        isAdmiral = serial.isAdmiral;

        // These two arrays take the snapshot's length, which may differ from the defaults of three
        // filters and LevelData.Map.Length maps.
        LevelCheckBoxSetting = new bool[serial.LevelCheckBoxSetting.Length];

        for (int i = 0; i < LevelCheckBoxSetting.Length; ++i)
        {
            LevelCheckBoxSetting[i] = serial.LevelCheckBoxSetting[i];
        }

        MapChecked = new bool[serial.MapChecked.Length];
        for (int i = 0; i < MapChecked.Length; ++i)
        {
            MapChecked[i] = serial.MapChecked[i];
        }

        // Fixed counts of ten profiles, six ships and four slots are read. A snapshot with fewer
        // entries makes indexing throw, and any extra entries are ignored.
        var profile = new FleetProfile[10];

        for (int i = 0; i < profile.Length; ++i)
        {
            var o = new FleetProfile();

            o.Name = serial.ProfileName[i];

            // The index order matches OptionSerial's constructor: 0 is little, 1 middle, 2 heavy
            // and 3 the airplane ratio. For ProfileDiv, 0 is fuel and 1 is bullet.
            o.LittleProb = serial.ProfileProb[i][0];
            o.MiddleProb = serial.ProfileProb[i][1];
            o.HeavyProb = serial.ProfileProb[i][2];
            o.AirplaneRatio = serial.ProfileProb[i][3];

            o.FuelDiv = serial.ProfileDiv[i][0];
            o.BulletDiv = serial.ProfileDiv[i][1];

            o.CVOnly = serial.ProfileCVOnly[i];

            o.Ships = new Ship[6];

            for (int j = 0; j < o.Ships.Length; ++j)
            {

                var op1 = ShipData.Ships
                        .Where(p => p.Type == serial.ProfileShipType[i][j])
                        .Where(p => p.Name == serial.ProfileShipName[i][j]);

                o.Ships[j] = op1.First();

                for (int k = 0; k < 4; ++k)
                {
                    // Airplanes are matched by name alone, and First throws when a stored name has
                    // no match.
                    var op2 = AirplaneData.Airplanes
                            .Where(p => p.Name == serial.ProfileAirplane[i][j][k]);

                    o.Equip[j, k] = op2.First();
                }
            }

            profile[i] = o;
        }
        Profile = profile;
    }
}

/// <summary>
/// Flattens Option's static settings into arrays of enums, strings, numbers and flags, so the
/// snapshot holds lookup keys rather than Ship or airplane objects.
/// </summary>
[Serializable()]
public class OptionSerial
{
    /// <summary>
    /// Reads Option when constructed and copies the values into new arrays, so the snapshot keeps
    /// the settings as they were at that moment.
    /// </summary>
    public OptionSerial()
    {
        int count_Selected = Option.SelectedShips.Length;

        SelectedShips_Type = new ShipType[count_Selected];
        SelectedShips_Name = new string[count_Selected];

        int n = 0;
        // n advances with the foreach, which keeps the type and name of the same ship at the same
        // index.
        foreach (var p in Option.SelectedShips)
        {
            SelectedShips_Type[n] = p.Type;
            SelectedShips_Name[n] = p.Name;

            n++;

        }

        PrimarilyProb = Option.PrimarilyProb;
        SecondaryProb = Option.SecondaryProb;
        Interval = Option.Interval;
        GreatSuccessTimeLimit = Option.GreatSuccessTimeLimit;

        ProfileShipType = new ShipType[Option.Profile.Length][];
        ProfileShipName = new string[Option.Profile.Length][];
        ProfileAirplane = new string[Option.Profile.Length][][];

        for (int i = 0; i < Option.Profile.Length; ++i)
        {
            // Sizes follow each profile's current Ships array and Equip dimensions. Import reads
            // back six ships by four slots, so profiles of that shape round-trip.
            ProfileShipType[i] = new ShipType[Option.Profile[i].Ships.Length];
            ProfileShipName[i] = new string[Option.Profile[i].Ships.Length];

            for (int j = 0; j < Option.Profile[i].Ships.Length; ++j)
            {
                ProfileShipType[i][j] = Option.Profile[i].Ships[j].Type;
                ProfileShipName[i][j] = Option.Profile[i].Ships[j].Name;
            }

            ProfileAirplane[i] = new string[Option.Profile[i].Equip.GetLength(0)][];

            for (int j = 0; j < Option.Profile[i].Equip.GetLength(0); ++j)
            {
                ProfileAirplane[i][j] = new string[Option.Profile[i].Equip.GetLength(1)];

                for (int k = 0; k < Option.Profile[i].Equip.GetLength(1); ++k)
                {
                    // Only the airplane name is stored, because it is the sole key Import uses to
                    // find the airplane again.
                    ProfileAirplane[i][j][k] = Option.Profile[i].Equip[j, k].Name;
                }
            }
        }

        ProfileName = new string[Option.Profile.Length];
        ProfileProb = new double[Option.Profile.Length][];
        ProfileDiv = new int[Option.Profile.Length][];
        ProfileCVOnly = new bool[Option.Profile.Length];

        for (int i = 0; i < Option.Profile.Length; ++i)
        {
            ProfileName[i] = Option.Profile[i].Name;

            ProfileProb[i] = new double[4];
            ProfileProb[i][0] = Option.Profile[i].LittleProb;
            ProfileProb[i][1] = Option.Profile[i].MiddleProb;
            ProfileProb[i][2] = Option.Profile[i].HeavyProb;
            ProfileProb[i][3] = Option.Profile[i].AirplaneRatio;

            ProfileDiv[i] = new int[2];
            ProfileDiv[i][0] = Option.Profile[i].FuelDiv;
            ProfileDiv[i][1] = Option.Profile[i].BulletDiv;

            ProfileCVOnly[i] = Option.Profile[i].CVOnly;
        }

        LevelBefore = Option.LevelBefore;
        LevelAfter = Option.LevelAfter;
        isAdmiral = Option.isAdmiral;
        LevelCheckBoxSetting = new bool[Option.LevelCheckBoxSetting.Length];

        for (int i = 0; i < LevelCheckBoxSetting.Length; ++i)
        {
            LevelCheckBoxSetting[i] = Option.LevelCheckBoxSetting[i];
        }

        MapChecked = new bool[Option.MapChecked.Length];
        for (int i = 0; i < MapChecked.Length; ++i)
        {
            MapChecked[i] = Option.MapChecked[i];
        }


    }

    /// <summary>
    /// Builds a multi-line text of every field, writes it to the console and also returns it.
    /// </summary>
    public string Dump()
    {
        StringBuilder b = new StringBuilder();

        b.AppendLine("--- Dump : Option Serial ---");

        b.AppendLine("SelecetedShips_Type");
        var q1 = SelectedShips_Type.Select(p => p.ToStrShort());
        b.AppendLine(String.Join(" ", q1.ToArray()));
        b.AppendLine("SelectedShips_Name");
        b.AppendLine(String.Join(" ", SelectedShips_Name));

        b.AppendLine("PrimarilyProb " + PrimarilyProb);
        b.AppendLine("SecondaryProb " + SecondaryProb);
        b.AppendLine("Interval " + Interval);
        b.AppendLine("GreatSuccessTimeLimit " + GreatSuccessTimeLimit);

        b.AppendLine("---------------------");

        b.AppendLine("ProfileShipType");

        // For a jagged array GetLength(0) equals Length, so each of these loops writes one line
        // per profile.
        for (int i = 0; i < ProfileShipType.GetLength(0); ++i)
        {
            var q = ProfileShipType[i].Select(p => p.ToStrShort());
            b.AppendLine(String.Join(" ", q.ToArray()));
        }

        b.AppendLine("ProfileShipName");

        for (int i = 0; i < ProfileShipName.GetLength(0); ++i)
        {
            b.AppendLine(String.Join(" ", ProfileShipName[i]));
        }

        b.AppendLine("ProfileName");

        b.AppendLine(String.Join(" ", ProfileName));

        b.AppendLine("ProfileProb - ProfileDiv - ProfileCVOnly");

        for (int i = 0; i < ProfileProb.GetLength(0); ++i)
        {
            b.AppendLine(String.Join(" ", ProfileProb[i]) + " - " + String.Join(" ", ProfileDiv[i]) + " - " + ProfileCVOnly[i]);
        }

        b.AppendLine("ProfileAirplane");

        // Each profile becomes one line, with ship groups separated by tabs and the slot names
        // within a group separated by spaces. Six ships of four slots therefore give six
        // tab-separated groups of four names.
        for (int i = 0; i < ProfileAirplane.GetLength(0); ++i)
        {
            var arr = new string[ProfileAirplane[i].Length];
            for (int j = 0; j < arr.Length; ++j)
            {
                arr[j] = String.Join(" ", ProfileAirplane[i][j]);
            }

            b.AppendLine(String.Join("\t", arr));
        }

        b.AppendLine("---------------------");

        b.AppendLine("LevelBefore - LevelAfter - isAdmiral");
        b.AppendLine(LevelBefore + " - " + LevelAfter + " - " + isAdmiral);
        b.AppendLine("LevelCheckBoxSetting");
        b.AppendLine(String.Join(" ", LevelCheckBoxSetting));
        b.AppendLine("MapChecked");

        var marr = new string[MapChecked.Length];
        for (int i = 0; i < marr.Length; ++i)
        {
            marr[i] = (MapChecked[i] == true) ? "True" : "False";
        }

        b.AppendLine(String.Join(" ", marr));

        Console.WriteLine(b.ToString());

        return b.ToString();
    }

    /// <summary>
    /// The type and name at the same index together identify one selected ship.
    /// </summary>
    public ShipType[] SelectedShips_Type;
    public string[] SelectedShips_Name;

    public double PrimarilyProb;
    public double SecondaryProb;
    public int Interval;
    public int GreatSuccessTimeLimit;

    /// <summary>
    /// The outer index is the profile and the inner index is the ship slot.
    /// </summary>
    public ShipType[][] ProfileShipType;
    public string[][] ProfileShipName;
    public string[] ProfileName;
    /// <summary>
    /// Four values per profile: little, middle and heavy probability, then the airplane ratio.
    /// </summary>
    public double[][] ProfileProb;
    public int[][] ProfileDiv;
    public bool[] ProfileCVOnly;
    /// <summary>
    /// Indexed by profile, then ship, then equipment slot.
    /// </summary>
    public string[][][] ProfileAirplane;

    public int LevelBefore;
    public int LevelAfter;
    public bool isAdmiral;
    public bool[] LevelCheckBoxSetting;
    public bool[] MapChecked;

}
