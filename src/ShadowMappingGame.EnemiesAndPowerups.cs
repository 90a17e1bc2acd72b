/*
 * Runs the per-frame step for enemies and items. Both steps are skipped while paused and scaled by
 * the frame's elapsed milliseconds. Enemies live in parallel arrays indexed by slot: each live
 * slot turns toward the player unless it is dodging a wall, then moves and spins. On a timer it
 * fires a bullet into the first free bullet slot and lights a flash, tied to that enemy, in the
 * first free flash slot. Items are tracked by powerup_show, which is both the slot's in-use mark
 * and its age. Touching an item applies it by kind and empties its slot.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShadowMapping
{
    public partial class ShadowMappingGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Moves, aims and fires every live enemy, and recounts the live flying (hikou) and ground
        /// enemies for the spawn caps. Does nothing while paused.
        /// </summary>
        private void UpdateTeki(GameTime gameTime)
        {
            if (paused == false)
            {
                float time = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                // The counts restart from zero each frame, so they only cover slots that are live
                // now. A paused frame leaves the previous counts in place.
                teki_hikou_totalcount = 0;
                teki_ground_totalcount = 0;
                for (int i = 0; i < teki_show.Length; i++)
                {
                    // A shown slot with no life left is skipped entirely: it neither counts, moves
                    // nor fires.
                    if (teki_show[i] == true && teki_life[i] > 0)
                    {
                        // Move types 20 and up are the flying enemies.
                        if (teki_movetype[i] >= 20)
                        {
                            teki_hikou_totalcount++;
                        }
                        else
                        {
                            teki_ground_totalcount++;
                        }

                        //自機の方向を向く。壁を避けている間は向き直さない。
                        if (teki_nowmoving[i] == 0f && teki_kinshi_time[i] == 0f)
                        {
                            Vector3 v = model_pos - teki_pos[i];
                            // Dropping Y keeps the facing flat, so the walk direction stays
                            // horizontal even when the player is above the enemy.
                            v.Y = 0;
                            // An enemy standing exactly on the player keeps the zero vector,
                            // because normalizing a zero vector would give NaN. Such an enemy then
                            // moves nowhere.
                            if (v != Vector3.Zero)
                            {
                                v.Normalize();
                            }
                            teki_muki[i] = v;
                            // Update times the leg out after 2000 ms.
                            teki_nowmoving[i] = 0.001f;
                        }

                        //壁よけ 2,12 と 3,13 で回る向きが逆。自機のその場回転と同じ速さ。
                        if (teki_kinshi_time[i] != 0f)
                        {
                            // Example: at 16 ms per frame each step turns 0.032 rad. A full circle
                            // therefore takes about 196 frames, roughly 3.1 s.
                            if (teki_moveptn[i] == 2 || teki_moveptn[i] == 12)
                            {
                                teki_muki[i] = Vector3.TransformNormal(teki_muki[i], Matrix.CreateRotationY(time * 0.002f));
                            }
                            if (teki_moveptn[i] == 3 || teki_moveptn[i] == 13)
                            {
                                teki_muki[i] = Vector3.TransformNormal(teki_muki[i], Matrix.CreateRotationY(-time * 0.002f));
                            }
                        }
                        else
                        {
                            // With the wall timer at zero the pattern falls back to 1. Neither
                            // turn above then applies until the pattern holds 2, 3, 12 or 13
                            // again.
                            teki_moveptn[i] = 1;
                        }

                        // Move type 0 (the targets) stands still; speed is in units per ms.
                        if (teki_movetype[i] % 10 != 0)
                        {
                            // Example: speed 0.1 over a 16 ms frame moves 1.6 units. The height is
                            // then restored from teki_posYbk, so the enemy stays at its saved
                            // height.
                            teki_pos[i] += teki_muki[i] * teki_speed[i] * time;
                            teki_pos[i].Y = teki_posYbk[i];
                        }

                        // Atan2(X, Z) gives the yaw with 0 facing +Z. This is the angle a Y
                        // rotation needs so the model faces its walk direction.
                        teki_Y_rot[i] = (float)Math.Atan2(teki_muki[i].X, teki_muki[i].Z);
                        // The spin advances 0.004 rad per ms, one turn in about 1571 ms.
                        // Subtracting 6.28518 keeps the angle at or below that value.
                        teki_rotate[i] += time * 0.004f;
                        if (teki_rotate[i] > 6.28518f)
                        {
                            teki_rotate[i] -= 6.28518f;
                        }

                        //敵の弾を発射する
                        if (teki_shoot[i] == true)
                        {
                            // The wait grows whether or not a shot is allowed. Once it passes the
                            // max it restarts at zero even if the checks below refuse the shot, so
                            // a blocked shot waits a full interval again.
                            teki_shoot_waittime[i] += time;
                            if (teki_shoot_waittime[i] > teki_shoot_waittimemax[i])
                            {
                                teki_shoot_waittime[i] = 0f;
                                // Enemy shots fly 0.15 units per ms for 4000 ms, so only a player
                                // within 600 units is shot at.
                                if (ready_screen == 0f && clear_screen == 0 && miss == 0f && gameover == 0f
                                    && Vector3.Distance(teki_pos[i], model_pos) < 600f)
                                {
                                    // efg records that a free bullet slot was taken, so only the
                                    // first free slot is used even though the loop runs on. With
                                    // no free slot, no bullet, sound or flash is produced.
                                    int efg = 0;
                                    for (int j = 0; j < teki_tama_show.Length; j++)
                                    {
                                        if (efg == 0 && teki_tama_show[j] == false)
                                        {
                                            efg = 1;
                                            teki_tama_show[j] = true;
                                            // The bullet starts 30 units up and 20 units ahead of
                                            // the enemy. It aims at the player's current position
                                            // in full 3D, so unlike the enemy's flat facing it can
                                            // slope up toward a jumping player.
                                            teki_tama_pos[j] = teki_pos[i] + new Vector3(0, 30, 0) + teki_muki[i] * 20;
                                            teki_tama_muki[j] = Vector3.Normalize(model_pos - teki_tama_pos[j]);
                                            teki_tama_life[j] = 0;
                                            // Far-off sentinel: no wall point measured yet.
                                            teki_tama_dis[j] = new Vector3(99999, 99999, 99999);
                                            teki_tama_dis_check[j] = false;
                                            // The volume is option_vol times 0.1, so a setting of
                                            // 7 plays at 0.7.
                                            se_teki_shoot.Play(option_vol * 0.1f, 0, 0);

                                            //フラッシュライト
                                            int efg2 = 0;
                                            // Only the first free flash slot is lit, in the same
                                            // way as the bullet. flashlight_pos stores the firing
                                            // enemy's slot number i rather than a point, and its
                                            // life starts just above zero.
                                            for (int k = 0; k < flashlight_show.Length; k++)
                                            {
                                                if (efg2 == 0 && flashlight_show[k] == false)
                                                {
                                                    efg2 = 1;
                                                    flashlight_show[k] = true;
                                                    flashlight_life[k] = 0.001f;
                                                    flashlight_pos[k] = i;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ages the items, empties them after 10000 ms (the 1UP excepted), and applies an item the
        /// player touches. Does nothing while paused.
        /// </summary>
        private void UpdatePowerup(GameTime gameTime)
        {
            if (paused == false)
            {
                float time = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                for (int i = 0; i < powerup_show.Length; i++)
                {
                    // powerup_show is both the in-use mark and the age in ms. Zero means the slot
                    // is empty; any other value counts up by the frame time.
                    if (powerup_show[i] != 0)
                    {
                        powerup_show[i] += time;
                        // Example: an item shown for 10001 ms disappears this frame. A 1UP (kind
                        // 4) is the exception: its age is set back to 0.001, so it stays and its
                        // slot never reads as empty.
                        bool kieru = powerup_show[i] > 10000;
                        if (kieru && powerup_syurui[i] == 4)
                        {
                            // 1UPは消えない
                            powerup_show[i] = 0.001f;
                            kieru = false;
                        }

                        //取得 高い所のアイテムはジャンプで取る
                        if (hp > 0 && miss == 0 && gameover == 0 && Vector3.Distance(model_pos, powerup_pos[i]) < 50)
                        {
                            // Pickup needs hp above zero and no miss or game over. A blocked item
                            // keeps ageing and can still vanish. Any touched item is used up, even
                            // one whose effect is capped below.
                            se_powerup.Play(option_vol * 0.1f, 0, 0);
                            kieru = true;
                            switch (powerup_syurui[i])
                            {
                                case 0:
                                case 1:
                                case 2://ショット
                                    // The first shot pickup gives 10 plus the kind; any later one
                                    // gives 20 plus the kind. Example: kind 1 with shot_powerup 0
                                    // gives 11, and a following kind 2 gives 22.
                                    shot_powerup = (shot_powerup == 0 ? 10 : 20) + powerup_syurui[i];
                                    break;
                                case 3://エネルギー
                                    // hp never rises past hpmax; at full hp the item is consumed
                                    // for nothing.
                                    if (hp < hpmax)
                                    {
                                        hp++;
                                    }
                                    break;
                                case 4://1UP
                                    zanki++;
                                    show_get1up = 0.001f;
                                    // The item's world position is projected to screen pixels
                                    // through the current view and projection, so get1up_pos holds
                                    // where the item appeared on screen.
                                    Vector3 v3 = GraphicsDevice.Viewport.Project(powerup_pos[i], projection, view, Matrix.Identity);
                                    get1up_pos = new Vector2(v3.X, v3.Y);
                                    break;
                                case 5://サポートユニット
                                    // There are at most two support units; a third one is taken
                                    // and lost.
                                    if (sgu < 2)
                                    {
                                        sgu++;
                                    }
                                    break;
                            }
                        }

                        if (kieru)
                        {
                            // Emptying a slot also resets its position and kind, so a freed slot
                            // reads as kind 0 at the origin with zero show time.
                            powerup_pos[i] = Vector3.Zero;
                            powerup_show[i] = 0;
                            powerup_syurui[i] = 0;
                        }
                    }
                }
            }
        }
    }
}
