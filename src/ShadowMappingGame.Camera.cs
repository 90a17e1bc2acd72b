/*
 * Advances one frame of play for the player's craft and the camera that follows it, working only
 * through fields shared with the rest of the partial game class. First come the float millisecond
 * timers, where 0 means idle and a small value such as 0.001f starts one. These are game over, the
 * miss that costs a life and may write the save record, and the damage delay that can start a
 * miss. Then the orbiting sgu slots remove nearby teki_tama, the triggers spawn shot slots, and
 * the camera turns. After that come twin-stick or keyboard movement and the jump, the easing of
 * the craft's tilt, the stage triggers and the jump arc. Last, the view matrix and frustum are
 * rebuilt. Explosions, flashlights, arrows and shots all live in fixed arrays, and a new one takes
 * the first slot whose show flag is false; when none is free, nothing is spawned.
 */
#region Using Statements

using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

#endregion

namespace ShadowMapping
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class ShadowMappingGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Runs once per frame. Every timer advances by the frame's elapsed milliseconds, so a rate
        /// such as 0.25f means units per millisecond. Nothing here runs while paused is true. The
        /// order matters: shooting reads cameraRight and flatFront before they are rebuilt for this
        /// frame. The turn value that the controls set is applied to cameraForward only in the next
        /// frame's camera step.
        /// </summary>
        private void UpdateCamera(GameTime gameTime)
        {
            if (paused == false)
            {
                // Elapsed time in milliseconds as a float; at 60 frames a second this is about
                // 16.7, the value used in the worked numbers below.
                float timeDifference = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                //ゲームオーバー
                if (gameover != 0)
                {
                    // Once started with a non-zero value, gameover only counts up and is held at
                    // 5000 ms. Nothing in this method sets it back to 0, so the many gameover == 0
                    // tests below keep play stopped while it is non-zero.
                    gameover = gameover + timeDifference;
                    if (gameover > 5000)
                    {
                        gameover = 5000;
                    }
                }

                // miss counts the time since the craft was lost. While it runs, dmgtime and turn
                // are forced to 0 every frame, so the damage timer stops and the camera no longer
                // spins. Once more than 4000 ms have passed, the timer is cleared and one life is
                // taken from zanki.
                if (miss != 0)
                {
                    miss = miss + timeDifference;
                    dmgtime = 0; turn = 0;
                    // Example: with zanki at 0 when the miss ends, it drops to -1, is clamped to 0
                    // and the game-over branch runs, setting hp to 0 and starting gameover at
                    // 0.001f. With zanki at 2 it becomes 1 and the else branch restarts the stage
                    // with full hp.
                    if (miss > 4000)
                    {
                        miss = 0;
                        zanki = zanki - 1;
                        if (zanki < 0)
                        {
                            zanki = 0;
                            hp = 0;
                            gameover = 0.001f;
                            // The current volume settings are copied into save_option2 and
                            // save_option3 so that they are written as the last two fields of the
                            // record.
                            save_option2 = option_vol;
                            save_option3 = option_bgm_vol;

                            //ハイスコア記録
                            if (saveok&&device.IsConnected)
                            {
                                // BeginOpenContainer is asynchronous, but WaitOne blocks this
                                // update until it completes, so the frame that ends the game waits
                                // for the storage device. EndOpenContainer must come after the
                                // wait to get the container, and the wait handle is closed only
                                // after that.
                                IAsyncResult result = device.BeginOpenContainer("D_STORM_BLASTER", null, null);

                                result.AsyncWaitHandle.WaitOne();

                                StorageContainer container = device.EndOpenContainer(result);

                                result.AsyncWaitHandle.Close();

                                string filename = "savedata";

                                // Any existing savedata file is deleted first, so OpenOrCreate
                                // starts from an empty file and none of the bytes of an earlier,
                                // longer record remain after the new one.
                                if (container.FileExists(filename))
                                    container.DeleteFile(filename);

                                Stream stream = container.OpenFile(filename, FileMode.OpenOrCreate);

                                BinaryWriter writer = new BinaryWriter(stream);

                                // BinaryWriter.Write(string) stores the whole text as one
                                // length-prefixed string. The record has 20 fields joined by '|':
                                // high, highstage, bestscore[0] to [7], besttime[0] to [7],
                                // save_option2 and save_option3. A reader must read it back as one
                                // string and split on '|' in that order, and both arrays need at
                                // least 8 elements here.
                                writer.Write(high.ToString() + "|" + highstage.ToString() + "|" + bestscore[0].ToString() + "|" + bestscore[1].ToString() + "|" + bestscore[2].ToString()
                                        + "|" + bestscore[3].ToString() + "|" + bestscore[4].ToString() + "|" + bestscore[5].ToString() + "|" + bestscore[6].ToString()
                                        + "|" + bestscore[7].ToString() + "|" + besttime[0].ToString() + "|" + besttime[1].ToString() + "|" + besttime[2].ToString()
                                        + "|" + besttime[3].ToString() + "|" + besttime[4].ToString() + "|" + besttime[5].ToString() + "|" + besttime[6].ToString()
                                        + "|" + besttime[7].ToString() + "|" + save_option2.ToString() + "|" + save_option3.ToString());

                                // The stream is closed before the container it was opened from is
                                // disposed.
                                stream.Close();

                                container.Dispose();

                            }

                        }
                        //残機プラス
                        else
                        {
                            //ステージの初期化
                            HensuSyokika(0);

                            //HPを最大に戻す
                            hp = hpmax;

                            // The craft is shown again and ready_screen is started at 0.001f. That
                            // makes the view code at the end of this method take its ready_screen
                            // > 0 branch from this frame on.
                            ziki_show = true;

                            ready_screen = 0.001f;
                        }
                    }
                }

                // Two free-running angles in radians that wrap once they pass 6.283184, which is
                // 2π. hanyo_rot turns at 0.00005 rad per ms, one full turn in about 126 s, and
                // hanyo_rot_hi at 0.0002 rad per ms, about 31 s. Only one 2π is subtracted per
                // frame, which is enough while a frame adds less than that. Both keep turning
                // during a miss and after game over.
                hanyo_rot = hanyo_rot + timeDifference * 0.00005f;
                if (hanyo_rot > 6.283184f)
                {
                    hanyo_rot = hanyo_rot - 6.283184f;
                }

                hanyo_rot_hi = hanyo_rot_hi + timeDifference * 0.0002f;
                if (hanyo_rot_hi > 6.283184f)
                {
                    hanyo_rot_hi = hanyo_rot_hi - 6.283184f;
                }

                //目標ボックスの方向に矢印を出す
                if (paused == false)
                {
                    if (main_screen == true)
                    {


                        // The arrow slots are rebuilt from scratch each frame while yazirushi_open
                        // is true. Every slot is cleared first, so an arrow whose teki has gone
                        // disappears on the next frame. Any press that moves, jumps or shoots
                        // clears yazirushi_open, and nothing in this method sets it back.
                        if (yazirushi_open == true)
                        {
                            for (int i = 0; i < yazirushi_show.Length; i++)
                            {
                                yazirushi_show[i] = false;
                            }
                            // Each visible teki whose teki_no equals clear_target.teki_no1 gets
                            // the first free arrow slot. If more teki match than there are arrow
                            // slots, the extra ones get no arrow.
                            for (int i = 0; i < teki_show.Length; i++)
                            {
                                if (teki_show[i] == true && teki_no[i] == clear_target.teki_no1)
                                {
                                    // yfg marks that this teki has already taken a slot, so the
                                    // inner loop keeps scanning but fills just one.
                                    int yfg = 0;
                                    for (int k = 0; k < yazirushi_show.Length; k++)
                                    {
                                        if (yazirushi_show[k] == false && yfg == 0)
                                        {
                                            yfg = 1;
                                            yazirushi_show[k] = true;
                                            // The vector runs from the teki to the player
                                            // (model_pos minus teki_pos). Y is zeroed before
                                            // Normalize so the arrow lies flat, and its yaw is
                                            // Atan2(X, Z). Example: a teki at the origin with the
                                            // player at (0, 50, 100) gives (0, 0, 1) and a yaw of
                                            // 0.
                                            yazirushi_pos[k] = model_pos - teki_pos[i];
                                            yazirushi_pos[k].Y = 0;
                                            yazirushi_pos[k].Normalize();
                                            yazirushi_rot[k] = (float)Math.Atan2(yazirushi_pos[k].X, yazirushi_pos[k].Z);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }

                // Nothing in this method starts dmgtime; once it is non-zero it runs only in
                // normal play and is cleared after more than 1000 ms. hp is checked only at that
                // moment, so an hp below 1 starts a miss when the damage timer ends, not on the
                // frame hp dropped.
                if (paused == false && main_screen == true && gameover == 0 && dmgtime != 0 && miss == 0)
                {
                    dmgtime = dmgtime + timeDifference;
                    if (dmgtime > 1000)
                    {
                        dmgtime = 0;
                        if (hp < 1)
                        {
                            hp = 0;
                            miss = 0.001f; // 0だと開始しない
                        }
                    }
                }

                // Each visible sgu slot circles the player. sgu_r is an angle in degrees: index 0
                // turns one way and every other index the other way, at 0.3 degrees per ms, which
                // is a full circle in 1.2 s.
                for (int i = 0; i < sgu_show.Length; i++)
                {
                    if (sgu_show[i] == true)
                    {
                        //回転値を更新する
                        if (i == 0)
                        {
                            // The wrap adds or subtracts 360 once, keeping the angle in [0, 360)
                            // for index 0 and in (0, 360] for the others.
                            sgu_r[i] = sgu_r[i] + timeDifference * 0.3f;
                            if (sgu_r[i] >= 360)
                            {
                                sgu_r[i] = sgu_r[i] - 360;
                            }
                        }
                        else
                        {
                            sgu_r[i] = sgu_r[i] - timeDifference * 0.3f;
                            if (sgu_r[i] <= 0)
                            {
                                sgu_r[i] = sgu_r[i] + 360;
                            }
                        }


                        // The orbit radius is 100, except 70 for index 1.
                        float kyori = 100;
                        if (i == 1) kyori = 70;

                        //回転値から自機のまわりに円を描くような 位置情報に変換する //回転の半径100
                        sgu_pos[i].X = model_pos.X + (float)(Math.Cos(MathHelper.ToRadians(sgu_r[i])) * Math.PI / MathHelper.ToRadians(180)) * kyori;
                        sgu_pos[i].Z = model_pos.Z + (float)(Math.Sin(MathHelper.ToRadians(sgu_r[i])) * Math.PI / MathHelper.ToRadians(180)) * kyori;
                        sgu_pos[i].Y = model_pos.Y + 10;

                        //盾の腕が打ち消すかを判定する
                        for (int j = 0; j < teki_tama_show.Length; j++)
                        {
                            // Any visible teki_tama within 28 units of this orbiting slot is
                            // removed. A removed slot has its show flag cleared at once, so a
                            // later sgu index in the same frame skips it.
                            if (teki_tama_show[j] == true)
                            {
                                //Vector3でも距離が求められます。
                                if (Vector3.Distance(teki_tama_pos[j], sgu_pos[i]) < 28)
                                {
                                    //盾の腕に玉が当たった
                                    int efg2 = 0;


                                    // efg2 limits this to one explosion slot, placed at the
                                    // teki_tama's position with life 0.01f. If every explosion
                                    // slot is busy, no explosion appears.
                                    for (int k = 0; k < explosion_show.Length; k++)
                                    {
                                        if (efg2 == 0 && explosion_show[k] == false)
                                        {
                                            efg2 = 1;
                                            explosion_show[k] = true;
                                            explosion_pos[k] = teki_tama_pos[j];
                                            explosion_life[k] = 0.01f;
                                            teki_tama_life[j] = 9999;

                                        }
                                    }
                                    // SoundEffect.Play takes volume, pitch and pan. option_vol *
                                    // 0.1f maps an option_vol of 10 to full volume 1.0; the same
                                    // scaling is used for every sound in this method.
                                    se_teki_shoot.Play(option_vol * 0.1f, 0, 0);



                                    // The reset runs whether or not an explosion slot was free, so
                                    // contact always clears the teki_tama. Its distance is set to
                                    // 99999 on each axis and its distance check to false.
                                    teki_tama_life[j] = 0;
                                    teki_tama_show[j] = false;
                                    teki_tama_pos[j] = Vector3.Zero;

                                    teki_tama_dis_check[j] = false;
                                    teki_tama_dis[j] = new Vector3(99999, 99999, 99999);
                                }
                            }
                        }



                    }
                }

                // Ground shots set shoot_waittime to 0.01f, and it is cleared once it passes 300
                // ms. While the trigger is held, ground shots therefore repeat about every 300 ms.
                if (shoot_waittime != 0)
                {
                    shoot_waittime = shoot_waittime + timeDifference;
                    if (shoot_waittime > 300)
                    {
                        shoot_waittime = 0;
                    }
                }

                // A jump shot sets shoot_waittime_b to -250, and it is cleared only after it
                // passes 150. It therefore runs about 400 ms: from -250 at 16.7 ms a frame, it
                // exceeds 150 after about 25 frames.
                if (shoot_waittime_b != 0)
                {
                    shoot_waittime_b = shoot_waittime_b + timeDifference;
                    if (shoot_waittime_b > 150)
                    {
                        shoot_waittime_b = 0;
                    }
                }

                if (paused == false)
                {
                    // Explosions, shot smoke and flashlights advance only during normal play while
                    // miss is below 3000 ms. In the last second of a miss and after game over
                    // these effects stop advancing.
                    if (main_screen == true && miss <3000 &&gameover == 0)
                    {
                        UpdateExplosions(gameTime);
                        UpdateShootSmoke();


                        UpdateFlashLight(gameTime);
                    }
                }

                //玉を発射する
                if (paused == false)
                {
                    // Both shot blocks share these conditions. A shot cannot start on a frame
                    // where hp is already 0, even though the miss timer only begins when the
                    // damage timer ends.
                    if (main_screen == true && miss == 0 && gameover == 0 && hp > 0 && clear_screen == 0 && ending_screen == false)
                    {
                        // The gamepad trigger or the fire key fires this shot only when the
                        // craft is on the ground. Shots while jumping are handled by the second
                        // block below.
                        if (jump_fg == 0 && (gpState.Triggers.Right > 0.4 || (keyctrl && keyState.IsKeyDown(keyRB))))
                        {
                            // Holding the trigger fires again each time shoot_waittime returns to
                            // 0. Every press that fires also clears yazirushi_open, which hides
                            // the target arrows.
                            if (shoot_waittime == 0)
                            {
                                se_shoot.Play(option_vol * 0.1f, 0, 0);
                                yazirushi_open = false;


                                //tuto
                                if (tuto == 12 && tuto_time == 1000)
                                {
                                    // The tutorial pattern used throughout: step N is done when
                                    // tuto equals N and tuto_time is exactly 1000, and it is
                                    // marked by setting tuto_time to 9999 and playing se_enter. N
                                    // is 12 for a ground shot, 13 for a jump shot, 11 for a jump,
                                    // and 1 to 10 for the movement branches.
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }

                                //弾
                                if (shot_powerup == 0)
                                {
                                    // shot_powerup 0 fires one slot; efg makes the loop fill only
                                    // the first free tama slot. If none is free, the sound has
                                    // already played, nothing is spawned and shoot_waittime stays
                                    // 0.
                                    int efg = 0;
                                    for (int i = 0; i < tama_show.Length; i++)
                                    {
                                        if (tama_show[i] == false && efg == 0)
                                        {
                                            efg = 1;
                                            tama_show[i] = true;
                                            // The slot starts 10 above model_pos and 20 ahead
                                            // along flatFront and uses flatFront as its direction,
                                            // so it travels level. flatFront here still holds the
                                            // value built in the previous frame.
                                            tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20; //水平方向で発射
                                            tama_muki[i] = flatFront;
                                            tama_muki[i].Normalize();
                                            tama_life[i] = 0;
                                            // tama_lifemax is 800 for every ground shot and 1200
                                            // for the jump shot; tama_life starts again from 0.
                                            tama_lifemax[i] = 800;
                                            tama_rot[i] = (float)Math.Atan2(flatFront.X, flatFront.Z);
                                            // tama_dis starts at 99999 on each axis with
                                            // tama_dis_check false, the same reset used for
                                            // teki_tama. tama_ground_type is false for every
                                            // ground shot and true for the jump shot.
                                            tama_dis[i] = new Vector3(99999, 99999, 99999);
                                            tama_dis_check[i] = false;
                                            tama_ground_type[i] = false;

                                            shoot_waittime = 0.01f;

                                            //フラッシュライト
                                            int efg2 = 0;
                              
                                            // The first free flashlight slot starts with life
                                            // 0.001f and pos 99. One flashlight starts per shot,
                                            // and none if every slot is busy.
                                            for (int j = 0; j < flashlight_show.Length; j++)
                                            {
                                                if (efg2 == 0 && flashlight_show[j] == false)
                                                {
                                                    efg2 = 1;
                                                    flashlight_show[j] = true;
                                                    flashlight_life[j] = 0.001f;
                                                    flashlight_pos[j] = 99;
                                                }
                                            }


                                        }
                                    }
                                }
                                else if (shot_powerup >= 10 && shot_powerup < 20)
                                {
                                    // shot_powerup 10 to 19 fills up to three free slots in one
                                    // pass. x counts them, and its value 1, 2 or 3 gives each slot
                                    // its role; slot 1 is the centre shot. For 10, slots 2 and 3
                                    // fly parallel, 16 to either side along cameraRight and 10
                                    // ahead. For 11, all three start at one point and fan out. For
                                    // 12, slots 2 and 3 start 22 to each side and fly straight
                                    // along +cameraRight and -cameraRight.
                                    int x = 0;
                                    for (int i = 0; i < tama_show.Length; i++)
                                    {
                                        if (tama_show[i] == false && x < 3)
                                        {
                                            x = x + 1;
                                            tama_show[i] = true;
                                            if (x == 1)
                                            {
                                                tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20;
                                                tama_muki[i] = flatFront;
                                            }
                                            if (x == 2)
                                            {
                                                if (shot_powerup == 10)
                                                {
                                                    tama_pos[i] = model_pos + cameraRight * 16 + new Vector3(0, 10, 0) + flatFront * 10;
                                                    tama_muki[i] = flatFront;
                                                }
                                                if (shot_powerup == 11)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20;
                                                    // flatFront + 0.4 × cameraRight is normalized below.
                                                    // Since the two axes are flat, at right angles and
                                                    // of unit length when cameraForward is flat, this
                                                    // turns the shot by atan 0.4, about 21.8 degrees.
                                                    tama_muki[i] = flatFront + cameraRight * 0.4f;
                                                }
                                                else if (shot_powerup == 12)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20 + cameraRight * 22;
                                                    tama_muki[i] = cameraRight;
                                                }
                                            }
                                            if (x == 3)
                                            {
                                                if (shot_powerup == 10)
                                                {
                                                    tama_pos[i] = model_pos + cameraRight * -16 + new Vector3(0, 10, 0) + flatFront * 10;
                                                    tama_muki[i] = flatFront;
                                                }
                                                if (shot_powerup == 11)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20;
                                                    tama_muki[i] = flatFront + cameraRight * -0.4f;
                                                }
                                                else if (shot_powerup == 12)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20 + cameraRight * -22;
                                                    tama_muki[i] = -cameraRight;
                                                }
                                            }
                                            // Normalize gives every direction length 1, whatever
                                            // mix of flatFront and cameraRight built it.
                                            tama_muki[i].Normalize();
                                            tama_life[i] = 0;
                                            tama_lifemax[i] = 800;
                                            // tama_rot repeats the choice of direction. Atan2 of
                                            // the mix before normalizing gives the same yaw as
                                            // after, since scaling a vector does not change its
                                            // angle.
                                            if (x == 1)
                                            {
                                                tama_rot[i] = (float)Math.Atan2(flatFront.X, flatFront.Z);
                                            }
                                            if (x == 2)
                                            {
                                                if (shot_powerup == 10)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X, flatFront.Z);
                                                }
                                                if (shot_powerup == 11)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X + cameraRight.X * 0.4f, flatFront.Z + cameraRight.Z * 0.4f);
                                                }
                                                else if (shot_powerup == 12)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(cameraRight.X, cameraRight.Z);
                                                }
                                            }
                                            if (x == 3)
                                            {
                                                if (shot_powerup == 10)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X, flatFront.Z);
                                                }
                                                if (shot_powerup == 11)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X + cameraRight.X * -0.4f, flatFront.Z + cameraRight.Z * -0.4f);
                                                }
                                                if (shot_powerup == 12)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(-cameraRight.X, -cameraRight.Z);
                                                }

                                            }
                                            tama_dis[i] = new Vector3(99999, 99999, 99999);
                                            tama_dis_check[i] = false;
                                            tama_ground_type[i] = false;

                                            // shoot_waittime is set on every slot filled, so the
                                            // cooldown starts even if only one slot of the spread
                                            // was free.
                                            shoot_waittime = 0.01f;

                                            //端弾だけフラッシュライト
                                            if (x == 1)
                                            {
                                                // Only the centre shot (x == 1) starts a flashlight,
                                                // so a spread uses one flashlight slot, not three.
                                                int efg2 = 0;
                                                for (int j = 0; j < flashlight_show.Length; j++)
                                                {
                                                    if (efg2 == 0 && flashlight_show[j] == false)
                                                    {
                                                        efg2 = 1;
                                                        flashlight_show[j] = true;
                                                        flashlight_life[j] = 0.001f;
                                                        flashlight_pos[j] = 99;
                                                    }
                                                }
                                            }


                                        }
                                    }
                                }
                                else if (shot_powerup >= 20 && shot_powerup < 30)
                                {
                                    // shot_powerup 20 to 29 works the same way with up to five
                                    // slots. For 20: the centre shot, two parallel shots 16 to
                                    // each side and 20 ahead, and two more 32 to each side and 10
                                    // ahead. For 21: all five start at one point, the side ones
                                    // mixed with ±0.4 and ±0.8 of cameraRight, about 21.8 and 38.7
                                    // degrees. For 22: the centre shot, then two pairs flying
                                    // sideways along ±cameraRight, 22 to the side, one pair from
                                    // 25 ahead and one from 25 behind.
                                    int x = 0;
                                    for (int i = 0; i < tama_show.Length; i++)
                                    {
                                        if (tama_show[i] == false && x < 5)
                                        {
                                            x = x + 1;
                                            tama_show[i] = true;
                                            if (x == 1)
                                            {
                                                tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20;
                                                tama_muki[i] = flatFront;
                                            }
                                            if (x == 2)
                                            {
                                                if (shot_powerup == 20)
                                                {
                                                    tama_pos[i] = model_pos + cameraRight * 16 + new Vector3(0, 10, 0) + flatFront * 20;
                                                    tama_muki[i] = flatFront;
                                                }
                                                if (shot_powerup == 21)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20;
                                                    tama_muki[i] = flatFront + cameraRight * 0.4f;
                                                }
                                                else if (shot_powerup == 22)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 25 + cameraRight * 22;
                                                    tama_muki[i] = cameraRight;
                                                }
                                            }
                                            if (x == 3)
                                            {
                                                if (shot_powerup == 20)
                                                {
                                                    tama_pos[i] = model_pos + cameraRight * -16 + new Vector3(0, 10, 0) + flatFront * 20;
                                                    tama_muki[i] = flatFront;
                                                }
                                                if (shot_powerup == 21)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20;
                                                    tama_muki[i] = flatFront + cameraRight * -0.4f;
                                                }
                                                else if (shot_powerup == 22)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 25 + cameraRight * -22;
                                                    tama_muki[i] = -cameraRight;
                                                }
                                            }
                                            if (x == 4)
                                            {
                                                if (shot_powerup == 20)
                                                {
                                                    tama_pos[i] = model_pos + cameraRight * 32 + new Vector3(0, 10, 0) + flatFront * 10;
                                                    tama_muki[i] = flatFront;
                                                }
                                                if (shot_powerup == 21)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20;
                                                    tama_muki[i] = flatFront + cameraRight * 0.8f;
                                                }
                                                else if (shot_powerup == 22)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * -25 + cameraRight * 22;
                                                    tama_muki[i] = cameraRight;
                                                }

                                            }
                                            if (x == 5)
                                            {
                                                if (shot_powerup == 20)
                                                {
                                                    tama_pos[i] = model_pos + cameraRight * -32 + new Vector3(0, 10, 0) + flatFront * 10;
                                                    tama_muki[i] = flatFront;
                                                }
                                                if (shot_powerup == 21)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * 20;
                                                    tama_muki[i] = flatFront + cameraRight * -0.8f;
                                                }
                                                else if (shot_powerup == 22)
                                                {
                                                    tama_pos[i] = model_pos + new Vector3(0, 10, 0) + flatFront * -25 + cameraRight * -22;
                                                    tama_muki[i] = -cameraRight;
                                                }
                                            }

                                            // Example: with flatFront (0, 0, 1) and cameraRight
                                            // (1, 0, 0), slot 4 of pattern 21 has the direction
                                            // (0.8, 0, 1). Normalized that is about (0.62, 0,
                                            // 0.78), with a yaw of Atan2(0.8, 1), about 0.675 rad.
                                            tama_muki[i].Normalize();
                                            tama_life[i] = 0;
                                            tama_lifemax[i] = 800;
                                            if (x == 1)
                                            {
                                                tama_rot[i] = (float)Math.Atan2(flatFront.X, flatFront.Z);
                                            }
                                            if (x == 2)
                                            {
                                                if (shot_powerup == 20)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X, flatFront.Z);
                                                }
                                                if (shot_powerup == 21)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X + cameraRight.X * 0.4f, flatFront.Z + cameraRight.Z * 0.4f);
                                                }
                                                else if (shot_powerup == 22)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(cameraRight.X, cameraRight.Z);
                                                }
                                            }
                                            if (x == 3)
                                            {
                                                if (shot_powerup == 20)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X, flatFront.Z);
                                                }
                                                if (shot_powerup == 21)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X + cameraRight.X * -0.4f, flatFront.Z + cameraRight.Z * -0.4f);
                                                }
                                                if (shot_powerup == 22)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(-cameraRight.X, -cameraRight.Z);
                                                }

                                            }
                                            if (x == 4)
                                            {
                                                if (shot_powerup == 20)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X, flatFront.Z);
                                                }
                                                if (shot_powerup == 21)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X + cameraRight.X * 0.8f, flatFront.Z + cameraRight.Z * 0.8f);
                                                }
                                                else if (shot_powerup == 22)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(cameraRight.X, cameraRight.Z);
                                                }

                                            }
                                            if (x == 5)
                                            {
                                                if (shot_powerup == 20)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X, flatFront.Z);
                                                }
                                                if (shot_powerup == 21)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(flatFront.X + cameraRight.X * -0.8f, flatFront.Z + cameraRight.Z * -0.8f);
                                                }
                                                if (shot_powerup == 22)
                                                {
                                                    tama_rot[i] = (float)Math.Atan2(-cameraRight.X, -cameraRight.Z);
                                                }

                                            }
                                            tama_dis[i] = new Vector3(99999, 99999, 99999);
                                            tama_dis_check[i] = false;
                                            tama_ground_type[i] = false;

                                            shoot_waittime = 0.01f;

                                            //端弾だけフラッシュライト
                                            if (x == 1)
                                            {
                                                // As in the three-shot spread, only the centre shot
                                                // starts a flashlight.
                                                int efg2 = 0;
                                                for (int j = 0; j < flashlight_show.Length; j++)
                                                {
                                                    if (efg2 == 0 && flashlight_show[j] == false)
                                                    {
                                                        efg2 = 1;
                                                        flashlight_show[j] = true;
                                                        flashlight_life[j] = 0.001f;
                                                        flashlight_pos[j] = 99;
                                                    }
                                                }
                                            }


                                        }
                                    }
                                }
                            }
                        }

                        //玉を発射する バー
                        if (jump_fg > 100 && (gpState.Triggers.Right > 0.4 || (keyctrl && keyState.IsKeyDown(keyRB))))
                        {
                            // The jump shot needs jump_fg above 100, that is, more than 100 ms
                            // into a jump. Between 0 and 100 ms neither shot block fires, and
                            // ground shots need jump_fg at exactly 0.
                            if (shoot_waittime_b == 0)
                            {
                                se_shoot_b.Play(option_vol * 0.1f, 0, 0);
                                yazirushi_open = false;

                                //tuto
                                if (tuto == 13 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }
                                

                                //弾
                                int efg = 0;
                                // A jump shot always uses just one slot, whatever shot_powerup is.
                                // It starts 20 ahead along flatFront at model height, without the
                                // 10 lift, and points at syojun_vec3. Unlike the ground shots it
                                // can therefore travel down toward the aim point.
                                for (int i = 0; i < tama_show.Length; i++)
                                {
                                    if (tama_show[i] == false && efg == 0)
                                    {
                                        efg = 1;
                                        tama_show[i] = true;
                                        tama_pos[i] = model_pos + flatFront * 20;
                                        tama_muki[i] = syojun_vec3 - tama_pos[i];
                                        tama_muki[i].Normalize();
                                        tama_life[i] = 0;
                                        tama_lifemax[i] = 1200;
                                        tama_rot[i] = (float)Math.Atan2(flatFront.X, flatFront.Z);
                                        tama_dis[i] = new Vector3(99999, 99999, 99999);
                                        tama_dis_check[i] = false;
                                        tama_ground_type[i] = true;

                                        // Starting below zero is what makes this cooldown longer
                                        // than the ground one. The cooldown step treats any
                                        // non-zero value as running and clears it only above 150.
                                        shoot_waittime_b = -250;

                                        //フラッシュライト
                                        int efg2 = 0;
                                        for (int j = 0; j < flashlight_show.Length; j++)
                                        {
                                            if (efg2 == 0 && flashlight_show[j] == false)
                                            {
                                                efg2 = 1;
                                                flashlight_show[j] = true;
                                                flashlight_life[j] = 0.001f;
                                                flashlight_pos[j] = 99;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }

                //マウスと同じ方向
                cameraRight = Vector3.Cross(Vector3.Up, cameraForward);
                // cameraRight and flatFront are rebuilt from cameraForward before this frame's
                // turn is applied. Cross(Up, f) gives (f.Z, 0, -f.X), and crossing that with Up
                // gives (f.X, 0, f.Z). So flatFront is cameraForward with Y dropped, and
                // cameraRight is flat and at right angles to it. Example: f = (0, 0, 1) gives
                // cameraRight (1, 0, 0) and flatFront (0, 0, 1).
                flatFront = Vector3.Cross(cameraRight, Vector3.Up);

                //マウス入力でカメラが動く
                turnMatrix = Matrix.CreateFromAxisAngle(Vector3.Up, turn);
                // turn is in radians and was set by the controls in the previous frame, or zeroed
                // by a miss. TransformNormal ignores translation and rotates cameraForward about
                // world up. A positive turn θ maps (0, 0, 1) to (sin θ, 0, cos θ), swinging
                // forward toward +cameraRight. KaitenVector is reused below to push the aim point.
                Vector3 KaitenVector = Vector3.TransformNormal(this.cameraForward, turnMatrix);
                cameraForward = Vector3.Normalize(KaitenVector);

                //マウス入力で自機が回転
                if (paused == false && main_screen == true && miss == 0 && gameover == 0)
                {
                    // Atan2(X, Z) is the same yaw convention used for tama_rot and yazirushi_rot,
                    // so the model faces along cameraForward. It follows the camera only during
                    // normal play.
                    model_Y_rot = (float)Math.Atan2(cameraForward.X, cameraForward.Z);
                }




                if (paused == false)
                {

                    if (main_screen == true && miss == 0 && gameover == 0 && clear_screen == 0 && ending_screen == false)
                    {

                        // turn is cleared every frame of normal play and set again only by a
                        // branch whose input is held. Releasing the controls stops the spin on the
                        // next frame.
                        turn = 0; //カメラの回転初期化

                        //操作
                        if (jump_fg != 0)
                        {
                            // While airborne the controls move the aim base syojun_vec3_base
                            // instead of the craft. Forward and back act from the start of the
                            // jump, 12 units per frame along KaitenVector, counted per frame and
                            // not per millisecond.
                            yazirushi_open = false;
                            if (keyctrl)
                            {
                                if (keyState.IsKeyDown(keyUp))
                                {
                                    syojun_vec3_base = syojun_vec3_base + (KaitenVector * 12);
                                }
                                if (keyState.IsKeyDown(keyDown))
                                {
                                    syojun_vec3_base = syojun_vec3_base - (KaitenVector * 12);
                                }
                            }
                            else
                            {
                                // The gamepad path scales the same 12 by the right stick's Y, from
                                // -1 to 1, so a half-tilted stick moves the aim 6 per frame.
                                syojun_vec3_base = syojun_vec3_base + (KaitenVector * gpState.ThumbSticks.Right.Y * 12);
                            }

                            // Sideways aim moves are allowed only after 350 ms of the jump.
                            // keyRight adds -cameraRight and keyLeft +cameraRight, the same signs
                            // as the D and A strafe branches, which move the craft by -cameraRight
                            // and +cameraRight.
                            if (jump_fg > 350)
                            {
                                if (keyctrl)
                                {
                                    if (keyState.IsKeyDown(keyRight))
                                    {
                                        syojun_vec3_base = syojun_vec3_base + (-cameraRight * 12);
                                    }
                                    if (keyState.IsKeyDown(keyLeft))
                                    {
                                        syojun_vec3_base = syojun_vec3_base - (-cameraRight * 12);
                                    }

                                }
                                else
                                {
                                    syojun_vec3_base = syojun_vec3_base + (-cameraRight * gpState.ThumbSticks.Right.X * 12);
                                }
                            }


                            //画面隅っぽでも動けるようにする作戦
                            if (syojun_pos.Y > windowHeight)
                            {
                                // syojun_pos is compared with windowHeight on Y and with 128 and
                                // 1152 on X. Past any of these bounds, the base is pushed by the
                                // overshoot, so the further past, the harder the push. Example: a
                                // syojun_pos.X of 100 is 28 under 128, so the base moves 28 units
                                // along -cameraRight.
                                float ue = syojun_pos.Y - windowHeight;
                                syojun_vec3_base = syojun_vec3_base + (KaitenVector * ue);
                            }

                            if (syojun_pos.X < 128)
                            {
                                float hidari = 128 - syojun_pos.X;
                                syojun_vec3_base = syojun_vec3_base - ((cameraRight) * hidari);
                            }
                            if (syojun_pos.X > 1152)
                            {
                                float migi = syojun_pos.X - 1152;
                                syojun_vec3_base = syojun_vec3_base + ((cameraRight) * migi);
                            }
                        }

                        //右スティック前と左スティック前
                        //上下左右
                        if ((gpState.ThumbSticks.Right.Y > 0.4f && gpState.ThumbSticks.Left.Y > 0.4f) || (keyctrl && keyState.IsKeyDown(keyUp) && keyState.IsKeyDown(keyW)))
                        {
                            // Ground controls are twin-stick. Right stick Y pairs with keyUp and
                            // keyDown, and left stick Y pairs with keyW and keyS. The branches
                            // form one else-if chain, so only the first match acts. A stick counts
                            // as pushed past ±0.4 and as idle inside ±0.2, so values between 0.2
                            // and 0.4 match no one-stick branch. While jumping a branch can still
                            // match, but its jump_fg == 0 test makes it do nothing.
                            if (jump_fg == 0)
                            {
                                yazirushi_open = false;
                                if (tuto == 1 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }

                                // Both forward moves the craft 0.25 units per ms along
                                // cameraForward, about 4.2 per frame, with no turn. katamukiUD 1
                                // starts the forward pitch.
                                model_pos = model_pos + cameraForward * timeDifference * 0.25f;
                                turn = 0;
                                katamukiLR = 0;
                                katamukiUD = 1;

                                // Four flashlightParticles are placed 160 above the craft and 60
                                // to 70 behind it along flatFront, two on each side at ±16 along
                                // cameraRight, with a zero second argument.
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 16 + flatFront * -60, new Vector3(0, 0, 0));
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 16 + flatFront * -70, new Vector3(0, 0, 0));
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -16 + flatFront * -60, new Vector3(0, 0, 0));
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -16 + flatFront * -70, new Vector3(0, 0, 0));
                            }
                        }
                        else if ((gpState.ThumbSticks.Right.Y > 0.4f && (gpState.ThumbSticks.Left.Y < 0.2f && gpState.ThumbSticks.Left.Y > -0.2f)) || (keyctrl && keyState.IsKeyDown(keyUp) && keyState.IsKeyDown(keyW) == false && keyState.IsKeyDown(keyS) == false))
                        {
                            if (jump_fg == 0)
                            {
                                yazirushi_open = false;
                                if (tuto == 8 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }

                                // Forward on one stick moves at 0.2 units per ms and turns as
                                // well. The right stick alone gives +0.00125 rad per ms and the
                                // left stick alone -0.00125. At 16.7 ms a frame that is about
                                // 0.021 rad, or 1.2 degrees, per frame.
                                model_pos = model_pos + cameraForward * timeDifference * 0.2f;
                                turn = timeDifference * 0.00125f;
                                katamukiLR = 0;
                                katamukiUD = 1;

                                // The two particles sit on one side only: -26 along cameraRight
                                // for this branch and +26 for the left-stick one.
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -60, new Vector3(0, 0, 0));
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -70, new Vector3(0, 0, 0));
                            }
                        }
                        else if ((gpState.ThumbSticks.Left.Y > 0.4f && (gpState.ThumbSticks.Right.Y < 0.2f && gpState.ThumbSticks.Right.Y > -0.2f)) || (keyctrl && keyState.IsKeyDown(keyW) && keyState.IsKeyDown(keyUp) == false && keyState.IsKeyDown(keyDown) == false))
                        {
                            if (jump_fg == 0)
                            {
                                yazirushi_open = false;
                                if (tuto == 7 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }

                                model_pos = model_pos + cameraForward * timeDifference * 0.2f;
                                turn = -timeDifference * 0.00125f;
                                katamukiLR = 0;
                                katamukiUD = 1;

                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -60, new Vector3(0, 0, 0));
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -70, new Vector3(0, 0, 0));
                            }
                        }
                        else if ((gpState.ThumbSticks.Right.Y < -0.4f && gpState.ThumbSticks.Left.Y < -0.4f) || (keyctrl && keyState.IsKeyDown(keyDown) && keyState.IsKeyDown(keyS)))
                        {
                            if (jump_fg == 0)
                            {
                                yazirushi_open = false;
                                if (tuto == 2 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }

                                // Both back reverses at 0.25 units per ms and sets katamukiUD 2
                                // for the backward pitch. Its particles sit 40 to 50 behind
                                // instead of 60 to 70.
                                model_pos = model_pos - cameraForward * timeDifference * 0.25f;
                                turn = 0;
                                katamukiLR = 0;
                                katamukiUD = 2;

                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 16 + flatFront * -40, new Vector3(0, 0, 0));
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 16 + flatFront * -50, new Vector3(0, 0, 0));
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -16 + flatFront * -40, new Vector3(0, 0, 0));
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -16 + flatFront * -50, new Vector3(0, 0, 0));
                            }
                        }
                        else if ((gpState.ThumbSticks.Right.Y < -0.4f && (gpState.ThumbSticks.Left.Y < 0.2f && gpState.ThumbSticks.Left.Y > -0.2f)) || (keyctrl && keyState.IsKeyDown(keyDown) && keyState.IsKeyDown(keyW) == false && keyState.IsKeyDown(keyS) == false))
                        {
                            if (jump_fg == 0)
                            {
                                if (tuto == 10 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }

                                yazirushi_open = false;
                                // Back on one stick moves at 0.2 and turns the opposite way to the
                                // matching forward branch: right stick back gives -0.00125, left
                                // stick back +0.00125.
                                model_pos = model_pos - cameraForward * timeDifference * 0.2f;
                                turn = -timeDifference * 0.00125f;
                                katamukiLR = 0;
                                katamukiUD = 2;

                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -40, new Vector3(0, 0, 0));
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -50, new Vector3(0, 0, 0));
                            }
                        }
                        else if ((gpState.ThumbSticks.Left.Y < -0.4f && (gpState.ThumbSticks.Right.Y < 0.2f && gpState.ThumbSticks.Right.Y > -0.2f)) || (keyctrl && keyState.IsKeyDown(keyS) && keyState.IsKeyDown(keyUp) == false && keyState.IsKeyDown(keyDown) == false))
                        {
                            if (jump_fg == 0)
                            {
                                if (tuto == 9 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }

                                yazirushi_open = false;
                                model_pos = model_pos - cameraForward * timeDifference * 0.2f;
                                turn = timeDifference * 0.00125f;
                                katamukiLR = 0;
                                katamukiUD = 2;

                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -40, new Vector3(0, 0, 0));
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -50, new Vector3(0, 0, 0));
                            }
                        }
                        else if ((gpState.ThumbSticks.Right.X < -0.4f && gpState.ThumbSticks.Left.X < -0.4f) || (keyctrl && keyState.IsKeyDown(keyLeft) && keyState.IsKeyDown(keyA)))
                        {
                            if (jump_fg == 0)
                            {
                                yazirushi_open = false;
                                if (tuto == 4 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }
                                // Strafing needs both sticks sideways, or A with keyLeft and D
                                // with keyRight. Left moves along +cameraRight and right along
                                // -cameraRight at 0.25 units per ms, with katamukiLR 1 or 2
                                // starting the roll and no turn.
                                katamukiLR = 1;
                                katamukiUD = 0;
                                model_pos = model_pos + cameraRight * timeDifference * 0.25f;
                                turn = 0;

                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -60, cameraRight * -10);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -70, cameraRight * -20);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -80, cameraRight * -20);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -90, cameraRight * -10);
                            }
                        }
                        else if ((gpState.ThumbSticks.Right.X > 0.4f && gpState.ThumbSticks.Left.X > 0.4f) || (keyctrl && keyState.IsKeyDown(keyRight) && keyState.IsKeyDown(keyD)))
                        {
                            if (jump_fg == 0)
                            {
                                yazirushi_open = false;
                                if (tuto == 3 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }
                                katamukiLR = 2;
                                katamukiUD = 0;
                                model_pos = model_pos + -cameraRight * timeDifference * 0.25f;
                                turn = 0;

                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -60, cameraRight * 10);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -70, cameraRight * 20);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -80, cameraRight * 20);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -90, cameraRight * 10);

                            }
                        }
                        else if ((gpState.ThumbSticks.Right.Y > 0.4f && gpState.ThumbSticks.Left.Y < -0.4f) || (keyctrl && keyState.IsKeyDown(keyUp) && keyState.IsKeyDown(keyS)))
                        {
                            if (jump_fg == 0)
                            {
                                yazirushi_open = false;
                                if (tuto == 6 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }
                                // Opposite sticks spin in place without moving. Right forward with
                                // left back gives turn +0.002 rad per ms, about 115 degrees a
                                // second, and the reverse gives -0.002. Neither sets the tilt
                                // flags.
                                turn = timeDifference * 0.002f;

                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -40, cameraRight * -260 + flatFront * 200);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -50, cameraRight * -260 + flatFront * 200);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -90, flatFront * -60);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -100, flatFront * -60);
                            }
                        }
                        else if ((gpState.ThumbSticks.Right.Y < -0.4f && gpState.ThumbSticks.Left.Y > 0.4f) || (keyctrl && keyState.IsKeyDown(keyDown) && keyState.IsKeyDown(keyW)))
                        {
                            if (jump_fg == 0)
                            {
                                yazirushi_open = false;
                                if (tuto == 5 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }
                                turn = -timeDifference * 0.002f;

                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -90, flatFront * -60);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * 26 + flatFront * -100, flatFront * -60);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -40, cameraRight * 260 + flatFront * 200);
                                flashlightParticles.AddParticle(model_pos + new Vector3(0, 160, 0) + cameraRight * -26 + flatFront * -50, cameraRight * 260 + flatFront * 200);
                            }
                        }

                        // The jump is checked apart from the movement chain, so it can begin on a
                        // frame that also moved the craft. It starts only from the ground, and
                        // 0.001f lets the jump step further down begin counting in this same
                        // frame.
                        if ((gpState.Triggers.Left > 0.4 || (keyctrl && keyState.IsKeyDown(keyLB))) && jump_fg == 0)
                        {
                            if (jump_fg == 0)
                            {
                                yazirushi_open = false;
                                jump_fg = 0.001f;

                                //tuto
                                if (tuto == 11 && tuto_time == 1000)
                                {
                                    tuto_time = 9999;
                                    se_enter.Play(option_vol * 0.1f, 0, 0);
                                }

                                se_jump.Play(option_vol * 0.1f, 0, 0);
                                // The aim is reset for the new jump. syojun_vec3 becomes zero,
                                // syojun_pos becomes (576, 344), and syojun_vec3_base becomes 160
                                // along cameraForward, the point the airborne controls then move.
                                syojun_vec3 = Vector3.Zero;
                                syojun_pos = new Vector2(576, 344); //真ん中じゃなくて少し上

                                syojun_vec3_base = Vector3.Zero;
                                syojun_vec3_base = syojun_vec3_base + (cameraForward * 160);



                            }
                        }

                    }
                }

                //自機を左右に傾ける
                if (katamukiLR == 1)
                {
                    // katamukiLR drives the roll model_Z_rot at 0.002 rad per ms. A value of 1
                    // rolls toward -0.4 and 2 toward +0.4, each taking 200 ms from level. At the
                    // limit the flag drops to 0, which eases the roll back. The movement branches
                    // earlier in the frame set the flag again while their input is held, so the
                    // roll stays at the limit until release.
                    model_Z_rot = model_Z_rot - (timeDifference * 0.002f);
                    if (model_Z_rot < -0.4f)
                    {
                        model_Z_rot = -0.4f;
                        katamukiLR = 0;
                    }
                }
                else if (katamukiLR == 2)
                {
                    model_Z_rot = model_Z_rot + (timeDifference * 0.002f);
                    if (model_Z_rot > 0.4f)
                    {
                        model_Z_rot = 0.4f;
                        katamukiLR = 0;
                    }
                }
                else if (katamukiLR == 0)
                {
                    // With the flag at 0 the roll returns toward 0 from either side and is clamped
                    // so it never overshoots. At 16.7 ms a frame, a full 0.4 roll levels out in 12
                    // frames.
                    if (model_Z_rot > 0)
                    {
                        model_Z_rot = model_Z_rot - (timeDifference * 0.002f);
                        if (model_Z_rot < 0)
                        {
                            model_Z_rot = 0;
                        }
                    }
                    if (model_Z_rot < 0)
                    {
                        model_Z_rot = model_Z_rot + (timeDifference * 0.002f);
                        if (model_Z_rot > 0)
                        {
                            model_Z_rot = 0;
                        }
                    }
                }

                //自機上下に傾ける
                if (katamukiUD == 2)
                {
                    // katamukiUD does the same for the pitch model_X_rot with other limits: 2,
                    // from backing, pitches to -0.3 in 150 ms, and 1, from forward moves, to +0.15
                    // in 75 ms.
                    model_X_rot = model_X_rot - (timeDifference * 0.002f);
                    if (model_X_rot < -0.3f)
                    {
                        model_X_rot = -0.3f;
                        katamukiUD = 0;
                    }
                }
                else if (katamukiUD == 1)
                {
                    model_X_rot = model_X_rot + (timeDifference * 0.002f);
                    if (model_X_rot > 0.15f)
                    {
                        model_X_rot = 0.15f;
                        katamukiUD = 0;
                    }
                }
                else if (katamukiUD == 0)
                {
                    if (model_X_rot > 0)
                    {
                        model_X_rot = model_X_rot - (timeDifference * 0.002f);
                        if (model_X_rot < 0)
                        {
                            model_X_rot = 0;
                        }
                    }
                    if (model_X_rot < 0)
                    {
                        model_X_rot = model_X_rot + (timeDifference * 0.002f);
                        if (model_X_rot > 0)
                        {
                            model_X_rot = 0;
                        }
                    }
                }

                //制限
                if (stage == 5 && model_pos.Z >= 143)
                {
                    // On stage 5, model_pos.Z is held at 143 or less after all of this frame's
                    // movement.
                    model_pos.Z = 143;
                }

                //ステージの判定
                if (stage == 4)
                {
                    // On stage 4, entering the area X > 2460, Z < -500 sets stage_hanyo to 1.
                    // Later, once Z > 80 and teki_ground_totalcount plus teki_hikou_totalcount is
                    // under 30, it becomes 2 and SetTekiPara runs three times with 8 at fixed
                    // positions. The X < -2460 side does the same with 3 and 4 at the mirrored
                    // positions. Each group runs only while the state holds its start value.
                    if (stage_hanyo != 1 && stage_hanyo != 2 && model_pos.X > 2460 && model_pos.Z < -500)
                    {
                        stage_hanyo = 1;
                    }
                    //一つの部屋
                    if (stage_hanyo == 1 && model_pos.Z > 80 && teki_ground_totalcount + teki_hikou_totalcount < 30)
                    {
                        stage_hanyo = 2;
                        SetTekiPara(8, new Vector3(2630, -100, 276));
                        SetTekiPara(8, new Vector3(2192, -100, 261));
                        SetTekiPara(8, new Vector3(2192, -100, 550));
                    }
                    if (stage_hanyo != 3 && stage_hanyo != 4 && model_pos.X < -2460 && model_pos.Z < -500)
                    {
                        stage_hanyo = 3;
                    }
                    //一つの部屋
                    if (stage_hanyo == 3 && model_pos.Z > 80 && teki_ground_totalcount + teki_hikou_totalcount < 30)
                    {
                        stage_hanyo = 4;
                        SetTekiPara(8, new Vector3(-2630, -100, 276));
                        SetTekiPara(8, new Vector3(-2192, -100, 261));
                        SetTekiPara(8, new Vector3(-2192, -100, 550));
                    }
                }
                if (stage == 7 && stage_hanyo == 0)
                {
                    // On stage 7, the first time the player leaves the box with |X| at most 410
                    // and |Z| at most 430, stage_hanyo goes from 0 to 1 and SetTekiPara runs five
                    // times. Four positions are on the axes about 750 out and one is at the
                    // centre; this happens only while stage_hanyo is 0.
                    if (model_pos.X > 410 || model_pos.X < -410 || model_pos.Z > 430 || model_pos.Z < -430)
                    {
                        stage_hanyo = 1;
                        SetTekiPara(8, new Vector3(0, -100, 757));
                        SetTekiPara(8, new Vector3(0, -100, -757));
                        SetTekiPara(8, new Vector3(750, -100, 0));
                        SetTekiPara(8, new Vector3(-750, -100, 0));

                        SetTekiPara(8, new Vector3(0, -100, 0));
                    }
                }

                //ジャンプ
                if (jump_fg != 0)
                {
                    // jump_fg counts milliseconds since the jump began. It is advanced before
                    // yskei is picked, so each frame uses the vertical speed, in units per ms, of
                    // the interval the frame ends in.
                    jump_fg = jump_fg + timeDifference;
                    float yskei = 0;

                    // The profile rises fast and then slows: about +450 in the first 500 ms, then
                    // +100, +25 and +6, peaking about 581 above the start near 937 ms. It then
                    // falls about 3, 16, 63 and 413 by 1600 ms, leaving the craft about 87 up.
                    // From there it sinks at 0.2 per ms and lands about 435 ms later, near 2035
                    // ms. Frame boundaries make these totals approximate.
                    if (jump_fg > 0 && jump_fg <= 500)
                    {
                        yskei = 0.9f;
                    }
                    if (jump_fg > 500 && jump_fg <= 750)
                    {
                        yskei = 0.4f;
                    }
                    if (jump_fg > 750 && jump_fg <= 875)
                    {
                        yskei = 0.2f;
                    }
                    if (jump_fg > 875 && jump_fg <= 937)
                    {
                        yskei = 0.1f;
                    }
                    if (jump_fg > 937 && jump_fg <= 967)
                    {
                        yskei = 0;
                    }
                    if (jump_fg > 967 && jump_fg <= 1000)
                    {
                        yskei = -0.1f;
                    }
                    if (jump_fg > 1000 && jump_fg <= 1062)
                    {
                        yskei = -0.25f;
                    }
                    if (jump_fg > 1062 && jump_fg <= 1187)
                    {
                        yskei = -0.5f;
                    }
                    if (jump_fg > 1187 && jump_fg <= 1600)
                    {
                        yskei = -1;
                    }

                    if (jump_fg > 1600)
                    {
                        yskei = -0.2f;
                    }

                    // Example: at 300 ms into the jump, a 16.7 ms frame lifts the craft by 0.9 ×
                    // 16.7, about 15.
                    model_pos.Y = model_pos.Y + (timeDifference * (yskei));

                    // One explosionParticles particle per frame during the first 800 ms, 200 above
                    // and 90 behind. Another one per frame between 1250 and 1450 ms, 150 up with
                    // (0, -800, 0) as the second argument. How many appear depends on the frame
                    // rate.
                    if (jump_fg < 800)
                    {
                        explosionParticles.AddParticle(model_pos + new Vector3(0, 200, 0) + flatFront * -90,
                            new Vector3(0, -100, 0));
                    }
                    if (jump_fg > 1250 && jump_fg < 1450)
                    {
                        explosionParticles.AddParticle(model_pos + new Vector3(0, 150, 0) + flatFront * -90,
                            new Vector3(0, -800, 0));
                    }


                    // The landing check runs only after 1600 ms, so the rising part of the jump
                    // never snaps to the ground. Once Y reaches -18 or lower it is set to -18 and
                    // jump_fg to 0, which ends the jump.
                    if (jump_fg > 1600)
                    {
                        if (model_pos.Y <= -18)
                        {
                            model_pos.Y = -18;
                            jump_fg = 0;
                        }
                    }

                }

                //ジャンプ中じゃないときに地面に戻る
                if (paused == false && main_screen == true && miss == 0 && gameover == 0 && jump_fg == 0)
                {
                    // Outside a jump the craft is pinned at Y = -18 every frame of normal play.
                    // This also removes any vertical part of moving along cameraForward.
                    model_pos.Y = -18;
                }

                cameraForward.Normalize();

                //羽根の位置を
                float haneFront = 0, haneDown = 0;
                // ziki_hane_pos follows the pitch. At the forward limit 0.15, haneFront is 1.8 and
                // haneDown 3.3, so the point sits 22.8 ahead and 20.7 up. At the back limit -0.3
                // they are -5.4 and -1.8, giving 15.6 ahead and 25.8 up. Level gives 21 ahead and
                // 24 up.
                if (model_X_rot > 0)
                {
                    haneFront = model_X_rot * 12;
                    haneDown = model_X_rot * 22;
                }
                if (model_X_rot < 0)
                {
                    haneFront = model_X_rot * 18;
                    haneDown = model_X_rot * 6;
                }

                ziki_hane_pos = model_pos + cameraForward * (21 + haneFront);
                ziki_hane_pos.Y = ziki_hane_pos.Y + (24 - haneDown);



                //光の方向をきめる
                lightDir = new Vector3(0.3f, 0.5f, 0.3f);
                // lightDir is rebuilt every frame from the same constant. (0.3, 0.5, 0.3) has
                // length about 0.656, so the normalized direction is about (0.457, 0.762, 0.457).
                lightDir.Normalize();



                //レディー表示中
                if (ready_screen > 0)
                {
                    // While ready_screen is above 0, the camera distance grows with it. The eye is
                    // 0.1 × ready_screen behind and 250 + 0.12 × ready_screen up, and the target
                    // is 0.08 × ready_screen ahead. Example: at 1000 the eye is 100 back and 370
                    // up with the target 80 ahead. At 2500 these are 250, 550 and 200, the same as
                    // the normal camera.
                    Vector3 CA = model_pos + cameraForward * (-ready_screen*0.1f);
                    Vector3 CT = model_pos + cameraForward * (ready_screen*0.08f);
                    view = Matrix.CreateLookAt(
                        CA + new Vector3(0, 250 + ready_screen * 0.12f, 0),
                        CT + new Vector3(0, 0, 0),
                        Vector3.Up);

                }
                else//レディー表示中でない
                {

                    // The normal camera sits 250 behind the craft along cameraForward and 550
                    // above it. It looks at a point 200 ahead at the craft's height, with world up
                    // as its up vector.
                    Vector3 CA = model_pos + cameraForward * -250;
                    Vector3 CT = model_pos + cameraForward * 200;
                    view = Matrix.CreateLookAt(
                        CA + new Vector3(0, 550, 0),
                        CT + new Vector3(0, 0, 0),
                        Vector3.Up);
                }
                // BoundingFrustum.Matrix takes view times projection in that order. The view must
                // be built first, and projection is whatever the field already holds.
                cameraFrustum.Matrix = view * projection;
            }
        }
    }
}
