/*
 * Holds fixed DGS coefficient tables for thirteen named dual probes and picks one set for a probe
 * and a registration level. GetCoefficients asks GetAllCoefficients to build a fresh list for the
 * probe name. It rejects that list unless it has exactly seven entries and the last one has a zero
 * registration level. It then returns either that last entry (levels above 0.02 m) or the entry
 * whose registration level lies nearest the requested one. Nothing is cached or shared between
 * calls: each call allocates new objects and arrays, and an unrecognised name ends as null.
 */
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration.Dgs
{
    /// <summary>
    /// One coefficient set: the registration level it belongs to, the range it covers and its
    /// coefficient values, with lengths in meters. Only the tables in GetAllCoefficients create
    /// instances, because the constructor is private. The properties have getters only, so a set
    /// cannot be reassigned after construction.
    /// </summary>
    public class DualProbeDgsCoefficients
    {
        /// <summary>
        /// GetCoefficients matches this against the requested level by absolute difference. A value
        /// of 0 is reserved for the set that GetCoefficients also reads by its fixed position.
        /// </summary>
        public double RegistrationLevelInMeter { get; }
        /// <summary>
        /// The range travels with each entry. Where a probe's entries differ here, the range a
        /// caller receives depends on which set was chosen rather than on the request itself.
        /// </summary>
        public double RangeStartInMeter { get; }
        /// <summary>
        /// For eleven of the thirteen probes this is 0.203200612853048 at every level. For DL2R-11
        /// and MSEB2-4DEG it grows with the registration level up to 0.152400459639786 and stays
        /// there for the higher levels and the zero set.
        /// </summary>
        public double RangeEndInMeter { get; }
        /// <summary>
        /// Exposes the array the constructor received, not a copy. GetAllCoefficients builds new
        /// arrays on every call, so changing one only affects the object that a single call
        /// returned.
        /// </summary>
        public double[] Coefficients { get; }

        /// <summary>
        /// Stores the given values and the array reference as they are. No check on the array
        /// length or on the range order is made here, so the tables below alone decide those.
        /// </summary>
        private DualProbeDgsCoefficients(double registrationLevelInMeter, double rangeStartInMeter, double rangeEndInMeter, double[] coefficients)
        {
            RegistrationLevelInMeter = registrationLevelInMeter;
            RangeStartInMeter = rangeStartInMeter;
            RangeEndInMeter = rangeEndInMeter;
            Coefficients = coefficients;
        }

        /// <summary>
        /// Return correct coefficients for a certain probe depending on the evaluation registration level.
        /// </summary>
        /// <param name="probeName">Probe name.</param>
        /// <param name="registrationLevelInMeter">Registration level in meters.</param>
        public static DualProbeDgsCoefficients GetCoefficients(string probeName, double registrationLevelInMeter)
        {
            // Rebuilds every set for this probe on each call. The name is compared ignoring case,
            // so "seb2-0deg" finds the SEB2-0DEG table.
            var allCoefficients = GetAllCoefficients(probeName);
            if (allCoefficients == null)
            {
                return null;
            }

            // An unknown probe name yields an empty list, which fails this check and returns null.
            // A table with more or fewer sets is refused the same way, which protects the direct
            // reads of index 6 below.
            if (allCoefficients.Count != 7)
            {
                return null;
            }

            // Check if there is no corrupt data (last set meaning "no amplitude" should register with 0 level).
            if (allCoefficients[6].RegistrationLevelInMeter != 0)
            {
                // Reached when the seventh set has a nonzero level. Returning null here stops the
                // fixed-position branch for large levels from handing back an ordinary level set.
                return null;
            }

            // The index is chosen in one of two ways: a fixed position for large levels, or a
            // nearest-value search over all seven sets, the zero-level one included.
            int index;
            // The comparison is strict. At exactly 0.02, the search runs, and the nearest level is
            // 0.008 (difference 0.012, against 0.02 for the zero set). At 0.0201, index 6 is taken
            // directly. Every level between 0.008 and 0.02 therefore picks the 0.008 set, and the
            // result jumps to the zero set just above 0.02.
            if (registrationLevelInMeter > 0.02)
            {
                // Index 6 is the zero-level set whose level the check above has just confirmed.
                index = 6;
            }
            else
            {
                // Nullable, so the first set is always accepted as the initial best without
                // needing a sentinel distance.
                double? minimumDifferenceInReflector = null;
                // The -1 never reaches the indexer. With seven sets, the first iteration always
                // overwrites it, even for NaN input, because the null test alone makes that
                // condition true.
                int indexOfSmallestDifferenceInReflector = -1;

                // Scans all seven sets, the zero-level one too, so small or negative levels can
                // select it. For 0.0004 the distances are 0.0006 to the 0.001 set and 0.0004 to
                // the zero set, giving index 6. For -0.001 the zero set is also nearest.
                for (int i = 0; i < allCoefficients.Count; i++)
                {
                    // Distance in meters between the table level and the request. For 0.0012 it is
                    // 0.0002 to the 0.001 set, 0.0003 to the 0.0015 set and 0.0012 to the zero
                    // set, so index 0 wins.
                    double differenceInReflector = Math.Abs(allCoefficients[i].RegistrationLevelInMeter - registrationLevelInMeter);

                    // Strict less-than keeps the earlier index on a tie. 0.0005 lies exactly
                    // 0.0005 from both the 0.001 set and the zero set, so index 0 is kept. A NaN
                    // level makes every comparison after the first false, so index 0 is returned.
                    if (minimumDifferenceInReflector == null || differenceInReflector < minimumDifferenceInReflector)
                    {
                        minimumDifferenceInReflector = differenceInReflector;
                        indexOfSmallestDifferenceInReflector = i;
                    }
                }

                index = indexOfSmallestDifferenceInReflector;
            }

            // The returned entry carries its own range and coefficients, so callers receive the
            // range of the selected level set, not one derived from the requested level.
            return allCoefficients[index];
        }

        /// <summary>
        /// Returns all the DGS coefficients in a list.
        /// The order of the list is important.
        /// The first six entries are those for the 6 predefined registration levels.
        /// The last set of coefficients means "no amplitude" so it should register with a 0 registration level.
        /// </summary>
        private static List<DualProbeDgsCoefficients> GetAllCoefficients(string probeName)
        {
            // Capacity 7 matches the count GetCoefficients requires. If no branch below matches
            // the name, the list is returned empty.
            List<DualProbeDgsCoefficients> listCoefficients = new List<DualProbeDgsCoefficients>(7);
            // Uses exact, case-insensitive equality rather than a prefix test, so "DL2R-7X18-0"
            // and "DL2R-7X18" reach different branches whichever is tested first. Within every
            // branch the sets follow the same order: levels 0.001, 0.0015, 0.002, 0.003, 0.005,
            // 0.008, then 0. Only the position of the zero set is read by index; the first six are
            // matched by value, so their order only matters for ties.
            if (String.Equals("DL2R-7X18-0", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // This is the only DL2R-7X18-0 set whose range starts at 0.00609601824933482 m;
                // the other six start at 0.00406401216622321 m. The range start a caller sees for
                // this probe therefore changes between a request of 0.001 and one of 0.0015. This
                // set covers requests from 0.0005 up to about 0.00125.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00609601824933482, 0.203200612853048,
                    new[] {
                        0,
                        -9.74683570861816,
                        93.8992156982421,
                        -339.773895263671,
                        550.773254394531,
                        -380.890167236328,
                        38.3631935119628
                    }));
                // Shares its first six coefficients with the 0.001 set and differs only in the
                // last value: 43.9068412780761 against 38.3631935119628. It is chosen for requests
                // between about 0.00125 and 0.00175.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -9.74683570861816,
                        93.8992156982421,
                        -339.773895263671,
                        550.773254394531,
                        -380.890167236328,
                        43.9068412780761
                    }));
                // Begins with two zero coefficients. The 0.003 set below repeats all six of its
                // leading values, and the pair differs only in the final one.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        14.9169731140136,
                        -93.8749847412109,
                        187.595443725585,
                        -127.575317382812,
                        -17.1105079650878
                    }));
                // Differs from the 0.002 set only in the last coefficient, -10.0668573379516
                // against -17.1105079650878. A request of 0.0024 is 0.0004 from 0.002 and 0.0006
                // from 0.003, so it still returns the 0.002 set; 0.0026 returns this one.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        14.9169731140136,
                        -93.8749847412109,
                        187.595443725585,
                        -127.575317382812,
                        -10.0668573379516
                    }));
                // Has seven nonzero coefficients, and the 0.008 set repeats the first six.
                // Requests from about 0.004 to 0.0065, the midpoints to the neighbouring levels,
                // land here.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        -40.2137947082519,
                        377.573059082031,
                        -1428.8251953125,
                        2779.05419921875,
                        -2945.01220703125,
                        1644.03601074218,
                        -408.408935546875
                    }));
                // Differs from the 0.005 set only in the last value, -401.563812255859. It serves
                // every request from about 0.0065 up to and including 0.02.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        -40.2137947082519,
                        377.573059082031,
                        -1428.8251953125,
                        2779.05419921875,
                        -2945.01220703125,
                        1644.03601074218,
                        -401.563812255859
                    }));
                // The zero-level set must stay seventh. GetCoefficients refuses the whole table if
                // index 6 has a nonzero level, and it returns index 6 for any level above 0.02 as
                // well as for levels below 0.0005.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        0,
                        5.29099750518798,
                        -44.6663932800292,
                        104.551620483398,
                        -74.787239074707
                    }));
            }
            else if (String.Equals("DL2R-7X18", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // For DL2R-7X18, without the -0 suffix, all seven sets share the range
                // 0.00406401216622321 to 0.203200612853048 m, so only the coefficients change with
                // the level.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -0.000121292323456145,
                        3.22627186775207,
                        -16.6272258758544,
                        11.4651021957397,
                        21.545295715332,
                        -58.1793708801269
                    }));
                // Every nonzero coefficient differs from the 0.001 set. Unlike the pairs further
                // down, these two sets share no values.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -1.3843399756297E-05,
                        4.7486720085144,
                        -28.2988395690917,
                        41.1547813415527,
                        -6.88659811019897,
                        -44.8376159667968
                    }));
                // Paired with the 0.003 set: both begin 0, 0, 7.47121334075927 and differ only in
                // the final value. Requests from about 0.00175 to 0.0025 select it.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        7.47121334075927,
                        -42.4026298522949,
                        65.6527252197265,
                        -22.9061584472656,
                        -36.5800857543945
                    }));
                // Only the last value, -29.5364360809326, separates this set from the 0.002 set.
                // Each array is a separate literal, so editing a shared value in one set leaves
                // the other unchanged.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        7.47121334075927,
                        -42.4026298522949,
                        65.6527252197265,
                        -22.9061584472656,
                        -29.5364360809326
                    }));
                // Paired with the 0.008 set in the same way, with only the final coefficient
                // differing.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        4.02674579620361,
                        -21.7228775024414,
                        20.8478641510009,
                        18.4315567016601,
                        -34.3139724731445
                    }));
                // The last of the six level sets. For this probe it serves every request from
                // about 0.0065 to 0.02.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        4.02674579620361,
                        -21.7228775024414,
                        20.8478641510009,
                        18.4315567016601,
                        -28.4688491821289
                    }));
                // The zero-level set for DL2R-7X18. It is selected for levels above 0.02, for
                // levels nearer 0 than 0.001, and for negative levels.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        0,
                        4.71696996688842,
                        -36.1812133789062,
                        70.6190185546875,
                        -41.1461791992187
                    }));
            }
            else if (String.Equals("DL4R-6X20-0", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // In DL4R-6X20-0 every set has seven nonzero coefficients and the same range,
                // 0.00406401216622321 to 0.203200612853048 m. A request of 0.0009 is 0.0001 from
                // this level, against 0.0009 from the zero set, so it lands here.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        -1.59801948070526,
                        13.1192474365234,
                        -43.2772903442382,
                        85.3257293701171,
                        -141.148574829101,
                        168.279891967773,
                        -122.17707824707
                    }));
                // Covers requests from about 0.00125 to 0.00175, the midpoints to the 0.001 and
                // 0.002 levels.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        -0.176406800746917,
                        1.58455634117126,
                        -5.6569972038269,
                        24.0694217681884,
                        -92.8656692504882,
                        156.333999633789,
                        -118.043899536132
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        -0.159990206360816,
                        1.37521004676818,
                        -4.53840351104736,
                        16.9264392852783,
                        -69.9381561279296,
                        127.472511291503,
                        -101.569068908691
                    }));
                // Covers requests from about 0.0025 to 0.004. At 0.0035, for example, the
                // distances are 0.0005 to this set and 0.0015 to the 0.005 set.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0.811804056167602,
                        -7.6430811882019,
                        28.9180507659912,
                        -45.2632255554199,
                        -11.3385906219482,
                        104.022048950195,
                        -93.2244415283203
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        -0.232428714632987,
                        1.96756637096405,
                        -6.75977993011474,
                        23.5833091735839,
                        -85.6734542846679,
                        148.732055664062,
                        -98.7499542236328
                    }));
                // Any request from about 0.0065 to 0.02 selects this set, because 0.008 is the
                // largest level in the table.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        1.08039486408233,
                        -10.1827230453491,
                        38.4906158447265,
                        -63.7156791687011,
                        6.98582077026367,
                        97.7678146362304,
                        -82.9915390014648
                    }));
                // The zero-level set for DL4R-6X20-0. Moving it away from the seventh position
                // would make GetCoefficients return null for this probe.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        2.66235756874084,
                        -23.8293437957763,
                        86.1305313110351,
                        -147.438583374023,
                        83.7064971923828,
                        62.3777236938476,
                        -69.8316116333007
                    }));
            }
            else if (String.Equals("DL4R-6X20", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // In DL4R-6X20 the first coefficient is 0 in every set, and the range is
                // 0.00406401216622321 to 0.203200612853048 m throughout.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        6.62205929984338E-05,
                        -0.000504230265505611,
                        6.12723970413208,
                        -40.1730804443359,
                        65.5021438598632,
                        -68.5509796142578
                    }));
                // Shares the third value 9.99999996004197E-12 with the 0.002 set, but the other
                // coefficients differ, so the two sets are not interchangeable.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        9.99999996004197E-12,
                        7.21993732452392,
                        -45.2942390441894,
                        73.1156921386718,
                        -65.0582962036132
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        9.99999996004197E-12,
                        8.31412315368652,
                        -50.4175186157226,
                        80.7306747436523,
                        -63.6120834350585
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        0.000103930397017393,
                        -0.000791876052971929,
                        11.5990180969238,
                        -65.790672302246,
                        103.577880859375,
                        -67.2230072021484
                    }));
                // Serves requests from about 0.004 to 0.0065. Its second and third coefficients
                // are small but nonzero, unlike the fixed zeros in the first position.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -5.12440010425052E-06,
                        2.54034293902805E-05,
                        12.6908321380615,
                        -71.6143417358398,
                        113.824989318847,
                        -65.4277954101562
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        1.26532404465251E-05,
                        -9.9731063528452E-05,
                        13.7853469848632,
                        -77.597053527832,
                        124.61131286621,
                        -66.313133239746
                    }));
                // The zero-level set for DL4R-6X20, kept last so that index 6 resolves to it.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        3.67694483429659E-05,
                        -5.64409828186035,
                        47.1628227233886,
                        -146.073150634765,
                        182.832138061523,
                        -79.0744476318359
                    }));
            }
            else if (String.Equals("DL2R-11", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // For DL2R-11, unlike most probes, the range end grows with the level:
                // 0.0711202132873969 m at 0.001, then 0.101600306426524, 0.127000383033155, and
                // 0.152400459639786 from 0.003 on. A request of 0.0018 is 0.0008, 0.0003 and
                // 0.0002 from the first three levels. It therefore returns the 0.002 set and its
                // 0.127000383033155 end.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00406401216622321, 0.0711202132873969,
                    new[] {
                        0,
                        0,
                        0,
                        10.3079996109008,
                        -58.6080017089843,
                        77.088996887207,
                        -56.9550018310546
                    }));
                // The first three coefficients are 0 here, as in the other sets below 0.005 and in
                // the zero set. The 0.005 and 0.008 sets use all seven positions.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00406401216622321, 0.101600306426524,
                    new[] {
                        0,
                        0,
                        0,
                        10.5600004196166,
                        -58.8450012207031,
                        76.3880004882812,
                        -50.0900001525878
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00406401216622321, 0.127000383033155,
                    new[] {
                        0,
                        0,
                        0,
                        10.8120002746582,
                        -59.0810012817382,
                        75.6869964599609,
                        -45.2709999084472
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00406401216622321, 0.152400459639786,
                    new[] {
                        0,
                        0,
                        0,
                        12.366000175476,
                        -65.3529968261718,
                        83.427001953125,
                        -41.5489997863769
                    }));
                // The first DL2R-11 set with all seven coefficients nonzero. It shares the
                // 0.152400459639786 m range end with the 0.003, 0.008 and zero-level sets.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00406401216622321, 0.152400459639786,
                    new[] {
                        13.5749998092651,
                        -105.139999389648,
                        325.619995117187,
                        -504.929992675781,
                        375.700012207031,
                        -99.1460037231445,
                        -9.60830020904541
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00406401216622321, 0.152400459639786,
                    new[] {
                        -17.3430004119873,
                        148,
                        -501.700012207031,
                        867.830017089843,
                        -837.150024414062,
                        443.470001220703,
                        -103.129997253417
                    }));
                // The zero-level set. Its range end, 0.152400459639786 m, is what a caller
                // receives for any DL2R-11 request above 0.02.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00406401216622321, 0.152400459639786,
                    new[] {
                        0,
                        0,
                        0,
                        10.4969997406005,
                        -56.9300003051757,
                        83.4970016479492,
                        -37.076000213623
                    }));
            }
            else if (String.Equals("DL4R-3.5X10", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // For DL4R-3.5X10 the range starts at 0.00254000769851216 m at every level, lower
                // than the 0.00406401216622321 m used by most other probes. The range ends at
                // 0.203200612853048 m.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -4.36584281921386,
                        32.7052192687988,
                        -84.4333572387695,
                        74.2563400268554,
                        -4.85823059082031,
                        -39.838638305664
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -4.36598396301269,
                        33.2133407592773,
                        -87.4987258911132,
                        80.250633239746,
                        -8.44876956939697,
                        -32.6404800415039
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -2.22947311401367,
                        19.1936702728271,
                        -52.9223403930664,
                        40.3328208923339,
                        13.7213649749755,
                        -32.6366882324218
                    }));
                // From this level on, the second coefficient is close to zero. The 0.008 and
                // zero-level sets below set the first three positions to 0 outright.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -0.000144784760777838,
                        -0.452728122472763,
                        11.0722780227661,
                        -56.4511337280273,
                        82.7900238037109,
                        -44.3162689208984
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -0.000159237024490721,
                        0.0951921269297599,
                        9.75441360473632,
                        -59.0388450622558,
                        91.511001586914,
                        -44.342487335205
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        0,
                        6.75536012649536,
                        -44.7423706054687,
                        73.5625915527343,
                        -35.7433624267578
                    }));
                // The zero-level set for DL4R-3.5X10, kept seventh for the index 6 check and the
                // branch for levels above 0.02.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        0,
                        0,
                        4.70517349243164,
                        -32.7581253051757,
                        54.5152397155761,
                        -26.7433853149414
                    }));
            }
            else if (String.Equals("SEB2-0DEG", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // SEB2-0DEG is the only probe that starts its range at 0.00609601824933482 m at
                // every level; DL2R-7X18-0 uses that start only at 0.001. These coefficients carry
                // more decimal places than most tables, but they are read in the same way.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00609601824933482, 0.203200612853048,
                    new[] {
                        0,
                        -2.4903399437653,
                        32.7416836911286,
                        -136.129193824407,
                        221.764823910853,
                        -126.404707349855,
                        -35.9797254266302
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00609601824933482, 0.203200612853048,
                    new[] {
                        0,
                        -0.146469345467032,
                        15.3050901997954,
                        -87.0679028764269,
                        158.054326979992,
                        -89.6849203782828,
                        -37.7224831814625
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00609601824933482, 0.203200612853048,
                    new[] {
                        0,
                        -2.73477401981871,
                        33.7446320703712,
                        -136.769048169315,
                        221.343554652276,
                        -127.085410004525,
                        -25.4399921446254
                    }));
                // Its final coefficient, 4.50500372755511, is the only positive last value in the
                // SEB2-0DEG table. The set serves requests from about 0.0025 to 0.004.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00609601824933482, 0.203200612853048,
                    new[] {
                        0,
                        -7.23620624109512,
                        67.7704664810648,
                        -234.810607685186,
                        355.420247458145,
                        -214.143050756728,
                        4.50500372755511
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00609601824933482, 0.203200612853048,
                    new[] {
                        0,
                        -0.716746290334365,
                        14.7430952280274,
                        -67.7741705378917,
                        101.252325754997,
                        -26.1574673720047,
                        -43.3749161687599
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00609601824933482, 0.203200612853048,
                    new[] {
                        0,
                        -2.84017821167168,
                        32.2224320692902,
                        -122.440218570408,
                        181.713072037106,
                        -81.5490440081999,
                        -21.9443913080784
                    }));
                // The zero-level set for SEB2-0DEG. A request of 0.0003 is 0.0007 from the 0.001
                // level but only 0.0003 from this one, so it returns this set.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00609601824933482, 0.203200612853048,
                    new[] {
                        0,
                        -2.29753874269133,
                        26.1872651147819,
                        -100.811167227193,
                        154.649098292161,
                        -71.8645613361654,
                        -15.8818932541325
                    }));
            }
            else if (String.Equals("SEB2-4DEG", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // For SEB2-4DEG the range is 0.00406401216622321 to 0.203200612853048 m at every
                // level, and the first coefficient is 0 in every set.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -13.3281123023053,
                        105.633755521174,
                        -311.175027210027,
                        397.931058394668,
                        -202.182030435684,
                        -14.6309658097706
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -7.54598267447692,
                        64.1928653235814,
                        -199.2980869977,
                        259.225300425533,
                        -126.519174658973,
                        -21.8700834160842
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -11.8931449154132,
                        92.0207852047783,
                        -265.781422256423,
                        333.850706359098,
                        -167.16345889241,
                        -7.96157021633375
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -7.98439296939,
                        65.8874174134708,
                        -199.91564563284,
                        256.070956292635,
                        -123.000630372268,
                        -11.0585280249894
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -5.66428145191873,
                        47.6269699507201,
                        -145.457699144147,
                        180.759700388423,
                        -75.3258611196248,
                        -14.5000520674113
                    }));
                // Its final coefficient, 2.64478530401065, is the only positive last value in this
                // table. Requests from about 0.0065 to 0.02 return it.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -8.48866887840607,
                        69.58145170826,
                        -210.142422125154,
                        269.356959559277,
                        -129.598895150457,
                        2.64478530401065
                    }));
                // The zero-level set for SEB2-4DEG, which must remain seventh.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -3.50703768652636,
                        27.8501066197815,
                        -79.6988179222526,
                        85.0196162045493,
                        -11.5301152814622,
                        -20.1970993857225
                    }));
            }
            else if (String.Equals("SEB4-0DEG", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // SEB4-0DEG starts its range at 0.00457201397086909 m at every level, a start
                // shared only with MSEB4-0DEG. All of its coefficients are nonzero.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -11.8267936706542,
                        97.8081359863281,
                        -323.012725830078,
                        559.068786621093,
                        -583.568298339843,
                        396.140014648437,
                        -176.722702026367
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -10.4904022216796,
                        87.1175155639648,
                        -289.103332519531,
                        505.541839599609,
                        -541.620422363281,
                        384.180969238281,
                        -172.419555664062
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -14.3568696975708,
                        123.683280944824,
                        -427.911315917968,
                        775.014343261718,
                        -822.802307128906,
                        534.077026367187,
                        -199.661499023437
                    }));
                // Covers requests from about 0.0025 to 0.004. For 0.0031 the distance is 0.0001
                // here, against 0.0019 to the 0.005 set.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -10.2431335449218,
                        88.2342376708984,
                        -305.456665039062,
                        559.766906738281,
                        -622.520568847656,
                        443.138122558593,
                        -178.127777099609
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -9.2610969543457,
                        79.4365692138671,
                        -270.803894042968,
                        480.64614868164,
                        -513.587585449218,
                        363.09390258789,
                        -148.402725219726
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -11.4325704574584,
                        98.1030807495117,
                        -332.703735351562,
                        579.218200683593,
                        -587.436279296875,
                        383.603942871093,
                        -144.073989868164
                    }));
                // The zero-level set for SEB4-0DEG. Every table has one at this position, so a
                // single index 6 check serves all probes.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -5.40857219696044,
                        43.8355522155761,
                        -139.773162841796,
                        235.635925292968,
                        -265.36962890625,
                        230.930572509765,
                        -108.209632873535
                    }));
            }
            else if (String.Equals("SEB4-4DEG", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // For SEB4-4DEG the range is 0.00406401216622321 to 0.203200612853048 m
                // throughout, with a zero first coefficient in every set.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -3.20879030227661,
                        23.6156692504882,
                        -54.8507614135742,
                        19.0627517700195,
                        55.0751152038574,
                        -73.2669677734375
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -2.69470858573913,
                        17.6812381744384,
                        -31.3447856903076,
                        -21.9708595275878,
                        87.0799484252929,
                        -76.4556579589843
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -2.91961979866027,
                        18.9776458740234,
                        -33.8028259277343,
                        -20.8932819366455,
                        89.540542602539,
                        -74.2423400878906
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -2.73832440376281,
                        18.2575454711914,
                        -31.6363143920898,
                        -29.261920928955,
                        104.697677612304,
                        -75.6838836669921
                    }));
                // Serves requests from about 0.004 to 0.0065. For 0.006 the distances are 0.001
                // here and 0.002 to the 0.008 set.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -1.50765407085418,
                        7.04238319396972,
                        7.17820358276367,
                        -91.4755325317382,
                        152.981201171875,
                        -85.1255722045898
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -1.11552953720092,
                        5.44675922393798,
                        7.48335266113281,
                        -86.0613784790039,
                        147.625244140625,
                        -79.3215255737304
                    }));
                // The zero-level set for SEB4-4DEG, returned for levels above 0.02 and below
                // 0.0005.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00406401216622321, 0.203200612853048,
                    new[] {
                        0,
                        -8.93674659729003,
                        65.046401977539,
                        -170.2685546875,
                        176.1201171875,
                        -45.04732131958,
                        -17.9877471923828
                    }));
            }
            else if (String.Equals("MSEB2-4DEG", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // MSEB2-4DEG uses the same growing range ends as DL2R-11: 0.0711202132873969 at
                // 0.001, 0.101600306426524 at 0.0015, 0.127000383033155 at 0.002, and then
                // 0.152400459639786 for 0.003, 0.005, 0.008 and zero. A request of 0.0011
                // therefore returns the shortest range, 0.0711202132873969 m.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00406401216622321, 0.0711202132873969,
                    new[] {
                        -1.51593887805938,
                        12.0139722824096,
                        -37.8474426269531,
                        71.8116455078125,
                        -120.119598388671,
                        120.180801391601,
                        -73.5402755737304
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00406401216622321, 0.101600306426524,
                    new[] {
                        -1.19999361038208,
                        6.78049993515014,
                        -12.5959968566894,
                        17.5084705352783,
                        -62.552188873291,
                        89.7542190551757,
                        -59.9762306213378
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00406401216622321, 0.127000383033155,
                    new[] {
                        2.48027205467224,
                        -23.2452907562255,
                        85.8012237548828,
                        -147.980773925781,
                        89.4287719726562,
                        15.1875467300415,
                        -39.4121017456054
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00406401216622321, 0.152400459639786,
                    new[] {
                        0.66496866941452,
                        -6.41162347793579,
                        24.9139232635498,
                        -36.98388671875,
                        -20.876443862915,
                        74.3560256958007,
                        -45.205337524414
                    }));
                // Its last coefficient, 67.8411178588867, is positive, as is that of the
                // zero-level set. Requests from about 0.004 to 0.0065 select it.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00406401216622321, 0.152400459639786,
                    new[] {
                        24.7708892822265,
                        -208.371994018554,
                        707.341003417968,
                        -1227.31994628906,
                        1111.30749511718,
                        -479.669860839843,
                        67.8411178588867
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00406401216622321, 0.152400459639786,
                    new[] {
                        -6.14754438400268,
                        44.7684211730957,
                        -119.977836608886,
                        145.443283081054,
                        -101.54100036621,
                        62.9459838867187,
                        -25.6851367950439
                    }));
                // The zero-level set for MSEB2-4DEG, with range end 0.152400459639786 m, returned
                // for any request above 0.02.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00406401216622321, 0.152400459639786,
                    new[] {
                        11.1957912445068,
                        -103.227363586425,
                        381.718475341796,
                        -711.89208984375,
                        678.676696777343,
                        -297.026428222656,
                        40.3736038208007
                    }));
            }
            else if (String.Equals("MSEB4-0DEG", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // MSEB4-0DEG shares the range start 0.00457201397086909 m with SEB4-0DEG and ends
                // at 0.203200612853048 m at every level.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -2.49511694908142,
                        16.1045207977294,
                        -26.4813728332519,
                        -20.4663906097412,
                        66.8295364379882,
                        -16.4688396453857,
                        -45.5237312316894
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        2.24803781509399,
                        -28.4093761444091,
                        141.028564453125,
                        -341.763885498046,
                        395.348327636718,
                        -185.197448730468,
                        -5.7517967224121
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        3.58620429039001,
                        -37.5118179321289,
                        159.63279724121,
                        -340.971221923828,
                        348.876678466796,
                        -131.983352661132,
                        -19.2913818359375
                    }));
                // Covers requests from about 0.0025 to 0.004, the midpoints to the 0.002 and 0.005
                // levels.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -2.06524181365966,
                        14.4105587005615,
                        -32.1296615600585,
                        23.195011138916,
                        -25.8529033660888,
                        67.0435943603515,
                        -55.7360801696777
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -2.11927342414855,
                        13.5229082107543,
                        -19.465763092041,
                        -30.8021755218505,
                        76.404182434082,
                        -18.2566375732421,
                        -24.9837055206298
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        0.533954501152038,
                        -1.08198177814483,
                        -2.60230898857116,
                        4.58115768432617,
                        -15.5615215301513,
                        47.4526214599609,
                        -36.7187919616699
                    }));
                // The zero-level set for MSEB4-0DEG, kept seventh for the index 6 check.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00457201397086909, 0.203200612853048,
                    new[] {
                        -5.56981468200683,
                        45.268253326416,
                        -141.80955505371,
                        219.422668457031,
                        -196.829513549804,
                        127.115173339843,
                        -50.9978370666503
                    }));
            }
            else if (String.Equals("MSEB4-4DEG", probeName, StringComparison.InvariantCultureIgnoreCase))
            {
                // MSEB4-4DEG shares the range start 0.00254000769851216 m with DL4R-3.5X10 and has
                // a zero first coefficient in every set.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.001, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -3.87567639350891,
                        34.306541442871,
                        -105.259819030761,
                        119.582962036132,
                        -40.5432319641113,
                        -29.2512626647949
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.0015, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -3.62223052978515,
                        32.6193771362304,
                        -100.441291809082,
                        111.519477844238,
                        -33.6593322753906,
                        -24.2034816741943
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.002, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -6.39990997314453,
                        49.8990783691406,
                        -138.121124267578,
                        145.457046508789,
                        -44.0400924682617,
                        -19.943546295166
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.003, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -5.31224584579467,
                        41.5724296569824,
                        -113.385963439941,
                        107.868492126464,
                        -11.0294942855834,
                        -26.5933742523193
                    }));
                listCoefficients.Add(new DualProbeDgsCoefficients(0.005, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -6.01621294021606,
                        45.0154342651367,
                        -119.146369934082,
                        111.628631591796,
                        -9.05724620819091,
                        -24.706745147705
                    }));
                // The only set in this table with a positive second coefficient, 3.97169709205627.
                // It serves requests from about 0.0065 to 0.02.
                listCoefficients.Add(new DualProbeDgsCoefficients(0.008, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        3.97169709205627,
                        -24.7442207336425,
                        60.5054054260253,
                        -94.3130722045898,
                        93.1574325561523,
                        -39.2175254821777
                    }));
                // The zero-level set for MSEB4-4DEG, the last entry of the last table.
                listCoefficients.Add(new DualProbeDgsCoefficients(0, 0.00254000769851216, 0.203200612853048,
                    new[] {
                        0,
                        -1.46120572090148,
                        13.6865139007568,
                        -42.5483932495117,
                        43.2215385437011,
                        -1.30209946632385,
                        -12.0604066848754
                    }));
            }

            // Returned even when no branch matched. The empty list then fails the seven-entry
            // check in GetCoefficients, and that is how an unknown name becomes null.
            return listCoefficients;
        }
    }
}
