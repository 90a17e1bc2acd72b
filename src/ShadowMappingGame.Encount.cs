/*
 * Populates the current stage with enemies through repeated calls to SetTekiPara, each given a
 * type number and a world position. UpdateTekiEncount works in two phases keyed on the shared
 * field encount_count. When it is 0, the method places a fixed, hand-authored layout for the stage
 * and sets it to 1. From then on, each unpaused call may add at most one more enemy at one of four
 * gate positions, as long as the stage's live-count caps in teki_ground_totalcount and
 * teki_hikou_totalcount allow it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShadowMapping
{
    public partial class ShadowMappingGame : Game
    {
        #region UpdateTekiEncount
        /// <summary>
        /// Does nothing while paused, so neither the initial layout nor gate spawning moves
        /// forward. encount_count is the only state this method writes. It reads stage, tuto, the
        /// two total counters, gate_pos and random.
        /// </summary>
        void UpdateTekiEncount(GameTime gameTime)
        {
            if(!paused)
            {
                // Initial placement happens once per 0 value of encount_count. This method never
                // sets it back to 0, so the layout is placed again only if other code resets the
                // field.
                if (encount_count == 0)
                {
                    // Stage 1 places its layout only when tuto is 0. Otherwise stage 1 places
                    // nothing, yet encount_count still becomes 1 below.
                    if (stage == 1 && tuto == 0)
                    {
                        //start
                        SetTekiPara(2, new Vector3(380, FLOOR, 400 * 7 + 136));
                        // Depth values are written as multiples of 400 plus an offset. Here 400 *
                        // 6 + 198 gives 2598, and the first call's 400 * 7 + 136 gives 2936.
                        SetTekiPara(2, new Vector3(0, FLOOR, 400 * 6 + 198));
                        SetTekiPara(2, new Vector3(-380, FLOOR, 400 * 7 + 136));
                        //pillar
                        SetTekiPara(5, new Vector3(0, FLOOR, 400 * 6 + 89));
                        SetTekiPara(5, new Vector3(463, FLOOR, 400 * 5 + 317));
                        SetTekiPara(5, new Vector3(-483, FLOOR, 400 * 5 + 317));
                    }

                    // Stage 2 places seven enemies here and gets no gate spawns later, because the
                    // spawning branch excludes stages 1 and 2.
                    if (stage == 2)
                    {
                        //row1
                        SetTekiPara(2, new Vector3(867, FLOOR, 400 * 1 + 276));
                        // Two of the three type-2 enemies share X 867 with the row below, and both
                        // end up at Z 1814 (400 * 4 + 214).
                        SetTekiPara(2, new Vector3(867, FLOOR, 400 * 4 + 214));
                        SetTekiPara(2, new Vector3(474, FLOOR, 400 * 4 + 214));
                        //row2
                        SetTekiPara(5, new Vector3(867, FLOOR, 400 * 2 + 257));
                        SetTekiPara(5, new Vector3(867, FLOOR, 400 * 3 + 377));
                        SetTekiPara(5, new Vector3(522, FLOOR, 400 * 3 + 377));
                        SetTekiPara(5, new Vector3(684, FLOOR, 400 * 4 + 227));
                    }

                    // Stage 3 has the largest fixed layout before stage 4: eight type 2, five type
                    // 5, six type 6 and three type 1 enemies.
                    if (stage == 3)
                    {
                        //hikou tank
                        SetTekiPara(2, new Vector3(400, FLOOR, -800 + 400 * 4 + 396));
                        // The first position in this group works out to -800 + 1600 + 396 = 1196
                        // in Z. The following positions are written as plain literals.
                        SetTekiPara(2, new Vector3(-511, FLOOR, 1581));
                        SetTekiPara(2, new Vector3(-511, FLOOR, 1987));
                        SetTekiPara(2, new Vector3(775, FLOOR, 1029));
                        SetTekiPara(2, new Vector3(2059, FLOOR, 1029));
                        SetTekiPara(2, new Vector3(775, FLOOR, 2006));
                        SetTekiPara(2, new Vector3(2059, FLOOR, 2006));
                        SetTekiPara(2, new Vector3(1435, FLOOR, 1519));
                        //hikou flier
                        SetTekiPara(5, new Vector3(-471, FLOOR, 1794));
                        SetTekiPara(5, new Vector3(-344, FLOOR, 2002));
                        SetTekiPara(5, new Vector3(1104, FLOOR, 1719));
                        SetTekiPara(5, new Vector3(1899, FLOOR, 1904));
                        SetTekiPara(5, new Vector3(1528, FLOOR, 1275));
                        //chi walker
                        SetTekiPara(6, new Vector3(-103, FLOOR, 1567));
                        SetTekiPara(6, new Vector3(267, FLOOR, 2002));
                        SetTekiPara(6, new Vector3(1104, FLOOR, -1294));
                        SetTekiPara(6, new Vector3(1528, FLOOR, 1767));
                        SetTekiPara(6, new Vector3(1814, FLOOR, 1275));
                        SetTekiPara(6, new Vector3(2108, FLOOR, 1602));
                        //drone
                        SetTekiPara(1, new Vector3(643, FLOOR + 349, 1513));
                        SetTekiPara(1, new Vector3(-819, FLOOR + 349, 2440));
                        SetTekiPara(1, new Vector3(1375, FLOOR + 349, 1545));

                    }

                    // Stage 4's layout is almost mirrored in X. Most positive-X positions have a
                    // matching negative-X twin with the same Z, for example 1330/-1330 at Z -115.
                    if (stage == 4)
                    {
                        //bike
                        SetTekiPara(2, new Vector3(1858, FLOOR, 400 * 1 + 304));
                        SetTekiPara(2, new Vector3(1170, FLOOR, 400 * 4 + 71));
                        SetTekiPara(2, new Vector3(2871, FLOOR, 622));
                        // -800 + 245 resolves to Z -555. The same expression reappears for the
                        // mirrored bike at X -2871.
                        SetTekiPara(2, new Vector3(2871, FLOOR, -800 + 245));
                        SetTekiPara(2, new Vector3(2871, FLOOR, -1500));
                        SetTekiPara(2, new Vector3(-864, FLOOR, 1111));
                        SetTekiPara(2, new Vector3(-1170, FLOOR, 1871));
                        SetTekiPara(2, new Vector3(-1353, FLOOR, 471));
                        SetTekiPara(2, new Vector3(-2871, FLOOR, -800 + 245));
                        SetTekiPara(2, new Vector3(-2871, FLOOR, -1500));

                        //chi
                        SetTekiPara(6, new Vector3(1330, FLOOR, -115));
                        SetTekiPara(6, new Vector3(2009, FLOOR, -115));
                        SetTekiPara(6, new Vector3(2252, FLOOR, 400 + 300));
                        SetTekiPara(6, new Vector3(910, FLOOR, 1330));
                        SetTekiPara(6, new Vector3(1212, FLOOR, 1568));
                        SetTekiPara(6, new Vector3(1375, FLOOR, 562));
                        SetTekiPara(6, new Vector3(3050, FLOOR, 634));
                        SetTekiPara(6, new Vector3(3050, FLOOR, 218));
                        SetTekiPara(6, new Vector3(3050, FLOOR, -548));
                        SetTekiPara(6, new Vector3(3050, FLOOR, -1600));
                        SetTekiPara(6, new Vector3(2854, FLOOR, -615));

                        // These two type-6 positions at X 693 and -693, both at Z 568, are the
                        // centre pair of the mirrored layout.
                        SetTekiPara(6, new Vector3(693, FLOOR, 568));
                        SetTekiPara(6, new Vector3(-1330, FLOOR, -115));
                        SetTekiPara(6, new Vector3(-2009, FLOOR, -115));
                        SetTekiPara(6, new Vector3(-2252, FLOOR, 400 + 300));
                        SetTekiPara(6, new Vector3(-910, FLOOR, 1330));
                        SetTekiPara(6, new Vector3(-1212, FLOOR, 1568));
                        SetTekiPara(6, new Vector3(-1375, FLOOR, 562));
                        SetTekiPara(6, new Vector3(-3050, FLOOR, 634));
                        SetTekiPara(6, new Vector3(-3050, FLOOR, 218));
                        SetTekiPara(6, new Vector3(-3050, FLOOR, -548));
                        SetTekiPara(6, new Vector3(-3050, FLOOR, -1600));
                        SetTekiPara(6, new Vector3(-2854, FLOOR, -615));

                        SetTekiPara(6, new Vector3(-693, FLOOR, 568));

                    }

                    // Stage 5 places two staggered rows of type 2. The back row of four sits 70
                    // units higher and 150 units deeper in Z, halfway between the front row's X
                    // positions.
                    if (stage == 5)
                    {
                        //bike
                        SetTekiPara(2, new Vector3(900, FLOOR, 325));
                        SetTekiPara(2, new Vector3(450, FLOOR, 325));
                        SetTekiPara(2, new Vector3(0, FLOOR, 325));
                        SetTekiPara(2, new Vector3(-450, FLOOR, 325));
                        SetTekiPara(2, new Vector3(-900, FLOOR, 325));

                        // X values 675, 225, -225 and -675 are midpoints of the front row's
                        // 450-unit spacing.
                        SetTekiPara(2, new Vector3(675, FLOOR + 70, 475));
                        SetTekiPara(2, new Vector3(225, FLOOR + 70, 475));
                        SetTekiPara(2, new Vector3(-225, FLOOR + 70, 475));
                        SetTekiPara(2, new Vector3(-675, FLOOR + 70, 475));
                    }

                    // Stage 6 places ten type 2, twenty type 8 and nine type 9 enemies in its
                    // fixed layout.
                    if (stage == 6)
                    {

                        //human
                        SetTekiPara(2, new Vector3(801, FLOOR, 2323));
                        SetTekiPara(2, new Vector3(1900, FLOOR, 1195));
                        SetTekiPara(2, new Vector3(0, FLOOR, 2469));
                        SetTekiPara(2, new Vector3(1520, FLOOR, 2469));
                        SetTekiPara(2, new Vector3(-1329, FLOOR, 2034));
                        // The only stage 6 position off the floor, raised by 155 units.
                        SetTekiPara(2, new Vector3(-1617, FLOOR + 155, -468));
                        SetTekiPara(2, new Vector3(-1315, FLOOR, -999));
                        SetTekiPara(2, new Vector3(-2305, FLOOR, -2099));
                        SetTekiPara(2, new Vector3(1340, FLOOR, -2074));
                        SetTekiPara(2, new Vector3(1296, FLOOR, -2529));
                        //hikou shell
                        SetTekiPara(8, new Vector3(-1979, FLOOR, 727));
                        SetTekiPara(8, new Vector3(203, FLOOR, 1312));
                        SetTekiPara(8, new Vector3(460, FLOOR, 2215));
                        SetTekiPara(8, new Vector3(-224, FLOOR, 2445));
                        SetTekiPara(8, new Vector3(1149, FLOOR, 1690));
                        SetTekiPara(8, new Vector3(1877, FLOOR, 2449));
                        SetTekiPara(8, new Vector3(2659, FLOOR, 2429));
                        SetTekiPara(8, new Vector3(2102, FLOOR, -358));
                        SetTekiPara(8, new Vector3(2659, FLOOR, -1006));
                        SetTekiPara(8, new Vector3(2693, FLOOR, -2444));
                        SetTekiPara(8, new Vector3(920, FLOOR, -1708));
                        SetTekiPara(8, new Vector3(1082, FLOOR, -2336));
                        SetTekiPara(8, new Vector3(1971, FLOOR, -1721));
                        SetTekiPara(9, new Vector3(0, FLOOR, -1393));
                        SetTekiPara(8, new Vector3(-1059, FLOOR, -2401));
                        SetTekiPara(8, new Vector3(-812, FLOOR, -1816));
                        SetTekiPara(8, new Vector3(-1880, FLOOR, -664));
                        SetTekiPara(8, new Vector3(-2724, FLOOR, 535));
                        SetTekiPara(8, new Vector3(-1005, FLOOR, 2395));
                        SetTekiPara(8, new Vector3(-1950, FLOOR, 1712));
                        SetTekiPara(8, new Vector3(208, FLOOR, -2381));
                        SetTekiPara(8, new Vector3(-1243, FLOOR, -1813));
                        //ay
                        SetTekiPara(9, new Vector3(1877, FLOOR, 1680));
                        SetTekiPara(9, new Vector3(2659, FLOOR, 835));
                        SetTekiPara(9, new Vector3(1162, FLOOR, -993));
                        SetTekiPara(9, new Vector3(-2003, FLOOR, -1765));
                        SetTekiPara(9, new Vector3(-2724, FLOOR, -1693));
                        SetTekiPara(9, new Vector3(-1880, FLOOR, -1190));
                        SetTekiPara(9, new Vector3(-2724, FLOOR, 2032));
                        SetTekiPara(9, new Vector3(-1950, FLOOR, 2454));
                    }
                    // Stage 7 places its enemies symmetrically around the origin. The four inner
                    // and four outer type-2 enemies sit at (±500, ±500) and (±1000, ±1000).
                    if (stage == 7)
                    {
                        //bike
                        SetTekiPara(2, new Vector3(500, FLOOR, 500));
                        SetTekiPara(2, new Vector3(500, FLOOR, -500));
                        SetTekiPara(2, new Vector3(-500, FLOOR, 500));
                        SetTekiPara(2, new Vector3(-500, FLOOR, -500));
                        SetTekiPara(2, new Vector3(1000, FLOOR, 1000));
                        SetTekiPara(2, new Vector3(1000, FLOOR, -1000));
                        SetTekiPara(2, new Vector3(-1000, FLOOR, 1000));
                        SetTekiPara(2, new Vector3(-1000, FLOOR, -1000));

                        //hikou1
                        SetTekiPara(8, new Vector3(0, FLOOR - 71, 600));
                        // The type-8 group sits 71 units below FLOOR, at ±430 and ±600 along one
                        // axis and then the other.
                        SetTekiPara(8, new Vector3(0, FLOOR - 71, 430));
                        SetTekiPara(8, new Vector3(460, FLOOR - 71, 0));
                        SetTekiPara(8, new Vector3(-460, FLOOR - 71, 0));
                        SetTekiPara(8, new Vector3(630, FLOOR - 71, 0));
                        SetTekiPara(8, new Vector3(-630, FLOOR - 71, 0));
                        SetTekiPara(8, new Vector3(0, FLOOR - 71, -430));
                        SetTekiPara(8, new Vector3(0, FLOOR - 71, -600));
                    }

                    // Stage 8 uses the widest spread of positions, with Z reaching from -6262 to
                    // 6087.
                    if (stage == 8)
                    {
                        //bikes
                        SetTekiPara(2, new Vector3(-3735, FLOOR, 400 * 4 + 106));
                        // The first bike of this stage resolves to Z 400 * 4 + 106 = 1706. The
                        // rest are literals.
                        SetTekiPara(2, new Vector3(-3735, FLOOR, -6262));
                        SetTekiPara(2, new Vector3(-2085, FLOOR, 3892));
                        SetTekiPara(2, new Vector3(-2085, FLOOR, -4087));
                        SetTekiPara(2, new Vector3(2277, FLOOR, 3892));
                        SetTekiPara(2, new Vector3(2277, FLOOR, -4087));
                        SetTekiPara(2, new Vector3(3837, FLOOR, 6087));
                        SetTekiPara(2, new Vector3(3837, FLOOR, -1893));

                        //ays
                        SetTekiPara(9, new Vector3(0, FLOOR, 3894));
                        SetTekiPara(9, new Vector3(0, FLOOR, -4086));
                        SetTekiPara(9, new Vector3(-2112, FLOOR, -5237));
                        SetTekiPara(9, new Vector3(2277, FLOOR, -5237));
                        SetTekiPara(9, new Vector3(-2084, FLOOR, -1933));
                        SetTekiPara(9, new Vector3(2284, FLOOR, 1701));
                        SetTekiPara(9, new Vector3(2284, FLOOR, 5029));

                        //drones
                        SetTekiPara(8, new Vector3(-2075, FLOOR, 2405));
                        SetTekiPara(8, new Vector3(-2075, FLOOR, 678));
                        SetTekiPara(8, new Vector3(-2075, FLOOR, -1329));
                        SetTekiPara(8, new Vector3(-2075, FLOOR, -4617));
                        SetTekiPara(8, new Vector3(2239, FLOOR, 2528));
                        SetTekiPara(8, new Vector3(2239, FLOOR, 678));
                        SetTekiPara(8, new Vector3(2239, FLOOR, -1329));
                        SetTekiPara(8, new Vector3(2239, FLOOR, -4617));
                        SetTekiPara(8, new Vector3(0, FLOOR, 2850));
                        SetTekiPara(8, new Vector3(0, FLOOR, -3309));

                    }
                    // Returning right after switching to 1 means gate spawning can first happen on
                    // the next call, never in the same call as the fixed layout.
                    encount_count = 1;
                    return;
                }

                // Gate spawning runs only outside tutorial mode and never for stages 1 and 2, so
                // those stages keep only their fixed layout.
                if (encount_count == 1 && tuto == 0 && stage != 1 && stage != 2)
                {
                    // Any stage value outside 3 to 8 that reaches this branch, such as 0 or 9,
                    // spawns nothing.
                    if (stage < 3 || stage > 8)
                    {
                        return;
                    }

                    // Each stage block below returns early when a cap is reached. The call then
                    // ends without drawing a random gate, so spawning simply waits until the
                    // counters drop.
                    if (stage == 3)
                    {
                        // Stage 3 has two caps: the combined count must stay below 20 and the
                        // hikou count below 6. For example, 15 ground plus 5 hikou stops spawning,
                        // and so does 2 ground plus 6 hikou.
                        if (teki_ground_totalcount + teki_hikou_totalcount >= 20)
                        {
                            return;
                        }
                        if (teki_hikou_totalcount >= 6)
                        {
                            return;
                        }
                    }

                    // Stage 4 limits only teki_hikou_totalcount, to fewer than 8. The ground count
                    // has no cap here.
                    if (stage == 4)
                    {
                        if (teki_hikou_totalcount >= 8)
                        {
                            return;
                        }
                    }

                    // Stage 5 allows spawning while fewer than 5 are counted in
                    // teki_hikou_totalcount.
                    if (stage == 5)
                    {
                        if (teki_hikou_totalcount >= 5)
                        {
                            return;
                        }
                    }

                    // Stage 6 uses the same two-cap rule as stage 3, but with a combined limit of
                    // 25.
                    if (stage == 6)
                    {
                        if (teki_ground_totalcount + teki_hikou_totalcount >= 25)
                        {
                            return;
                        }
                        if (teki_hikou_totalcount >= 6)
                        {
                            return;
                        }
                    }

                    // Stage 7 checks only the hikou count, which must be below 6.
                    if (stage == 7)
                    {
                        if (teki_hikou_totalcount >= 6)
                        {
                            return;
                        }
                    }

                    // Stage 8 has the highest hikou limit, spawning only while fewer than 10 are
                    // counted.
                    if (stage == 8)
                    {
                        if (teki_hikou_totalcount >= 10)
                        {
                            return;
                        }
                    }

                    // Next(4) returns 0 to 3, so gate_pos must hold at least four entries.
                    int rand = random.Next(4);

                    // A gate at exactly the origin counts as unset. The call just ends without
                    // trying another gate, so on average a stage with fewer set gates spawns less
                    // often per call.
                    if (gate_pos[rand] == new Vector3(0, 0, 0))
                    {
                        return;
                    }
                    // In stage 3 the type follows from the gate's height alone, not from chance.
                    if (stage == 3)
                    {
                        // Only a strictly negative Y picks type 5. A gate at Y 0 with a nonzero X
                        // or Z falls to the else branch and gets type 1.
                        if (gate_pos[rand].Y < 0)
                        {
                            SetTekiPara(5, gate_pos[rand]);
                        }
                        else
                        {
                            SetTekiPara(1, gate_pos[rand]);
                        }
                    }

                    // Stage 4 picks type 1 or type 3 with equal chance, about 50% each.
                    if (stage == 4)
                    {
                            // Next(2) returns 0 or 1.
                            int rand2 = random.Next(2);
                            if (rand2 == 0)
                            {
                                SetTekiPara(1, gate_pos[rand]);
                            }
                            else
                            {
                                SetTekiPara(3, gate_pos[rand]);
                            }
                        
                    }

                    // Stage 5 chooses from three types, each about one third of the time: 0 gives
                    // type 4, 1 gives type 7 and 2 gives type 3.
                    if (stage == 5)
                    {
                        // Next(3) returns 0, 1 or 2, so the final else covers only 2.
                        int rand3 = random.Next(3);
                        if (rand3 == 0)
                        {
                            SetTekiPara(4, gate_pos[rand]);
                        }
                        else if (rand3 == 1)
                        {
                            SetTekiPara(7, gate_pos[rand]);
                        }
                        else
                        {
                            SetTekiPara(3, gate_pos[rand]);
                        }
                    }

                    // Stages 6 to 8 share one rule: type 4 or type 7 with equal chance. Their caps
                    // above are the only spawning difference between them.
                    if (stage == 6 || stage == 7 || stage == 8)
                    {
                        // As in stage 4, Next(2) gives a 50/50 split. At most one SetTekiPara call
                        // happens per method call in this phase.
                        int rand2 = random.Next(2);
                        if (rand2 == 0)
                        {
                            SetTekiPara(4, gate_pos[rand]);
                        }
                        else
                        {
                            SetTekiPara(7, gate_pos[rand]);
                        }

                    }
                }
            }
        }
        #endregion
    }
}
