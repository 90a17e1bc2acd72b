/*
 * Runs the per-frame combat rules for the partial game class: moving tama and teki_tama shots, hit
 * tests against teki and against model_pos, damage storms, floating HP gauges and the stage-clear
 * sequence. UpdateTama and UpdateStorm apply the same kill handling: an explosion slot, a
 * teki_life decrement, score, a chance of a powerup, clear-target counting, and an HP gauge when
 * the enemy survives. Each method advances its timers by the frame's elapsed milliseconds and does
 * nothing while paused. Shared fixed-size arrays act as slot pools, where a false show flag or a
 * zero timer marks a free slot. CheckStageClear reads comp_target1/comp_target2, which only the
 * two kill paths increment.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Particles3DSample;

namespace ShadowMapping
{
    public partial class ShadowMappingGame :Game
    {
        /// <summary>
        /// Moves every active tama slot, tests it against every live teki, and expires it once its
        /// age passes tama_lifemax.
        /// </summary>
        private void UpdateTama(GameTime gameTime)
        {
            if (paused == false)
            {
                // Every timer in this method counts milliseconds, so movement and aging do not
                // depend on frame rate.
                float time = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                for (int i = 0; i < tama_show.Length; i++)
                {
                    if (tama_show[i] == true)
                    {
                        // Displacement is tama_muki scaled by elapsed milliseconds, so tama_muki
                        // is a per-millisecond velocity; with a 16 ms frame the shot moves 16
                        // times tama_muki.
                        tama_pos[i] = tama_pos[i] + (tama_muki[i] * time*1.0f);//空中用
                        // The age grows even after a hit. The expiry check at the bottom of the
                        // loop compares it with tama_lifemax.
                        tama_life[i] += time;
                        //自機の弾の当たり判定
                        for (int j = 0; j < teki_show.Length; j++)
                        {
                            // Only shown teki with life left can be hit, so enemies destroyed
                            // earlier in this frame are skipped.
                            if (teki_show[j] == true && teki_life[j] > 0)
                            {
                                float dis2 = Vector3.Distance(tama_pos[i], teki_pos[j]);
                                // A hit is any centre-to-centre distance under 60 units. Because
                                // the j loop keeps going after a hit, one tama can strike several
                                // teki in the same frame.
                                if (dis2 < 60)
                                {
                                    se_hit.Play(option_vol * 0.1f, 0.0f, 0.0f);
                                    // eset makes sure only the first free explosion slot is taken.
                                    // All the hit effects below sit inside that slot's branch, so
                                    // when every explosion slot is busy the hit applies no damage,
                                    // no score and no storm.
                                    bool eset = false;
                                    for (int k = 0; k < explosion_show.Length; k++)
                                    {
                                        if (eset == false && explosion_show[k] == false)
                                        {
                                            eset = true;
                                            explosion_show[k] = true;
                                            explosion_pos[k] = teki_pos[j];
                                            // Lifts the explosion 60 units above the enemy's
                                            // origin. A start value of 0.01f rather than zero
                                            // marks the slot's timer as running.
                                            explosion_pos[k].Y += 60;
                                            explosion_life[k] = 0.01f;
                                            //弾の型で当たり判定処理を分ける。
                                            if (tama_ground_type[i])//地上なら爆風発生
                                            {
                                                //ダメージモデル発生
                                                int storm_set = 0;
                                                // A ground-type tama gives no direct score. It takes
                                                // the first free storm slot at the impact point, and
                                                // UpdateStorm then grows that slot's hit radius over
                                                // time. If no storm slot is free, no storm is made.
                                                for (int l = 0; l < storm_show.Length; l++)
                                                {
                                                    if (storm_set == 0 && storm_show[l] == false)
                                                    {
                                                        storm_set = 1;
                                                        storm_pos[l] = tama_pos[i];
                                                        storm_size[l] = 0;
                                                        storm_life[l] = 0.001f;
                                                        storm_show[l] = true;
                                                    }
                                                }
                                            }
                                            else//空中なら普通に当たる
                                            {
                                                // Air hits score 50 on both the running total and
                                                // the per-stage total. The per-stage total becomes
                                                // the stage's best score at clear.
                                                score += 50;
                                                stagescore += 50;
                                            }
                                            // 9999 pushes the age past the limit, so the expiry
                                            // check at the bottom of this iteration removes the
                                            // shot this frame, provided tama_lifemax is below
                                            // 9999.
                                            tama_life[i] = 9999;//すぐ消す
                                            //まず敵の体力を減らして、0になると爆発
                                            teki_life[j]--;
                                            // A nonzero start value marks the damage timer as
                                            // running, in the same way as the other 0.001f timers
                                            // here.
                                            teki_damage[j] = 0.001f;
                                            // The enemy is destroyed when its life falls below 1.
                                            // A kill adds 500 to the score, on top of the 50 an
                                            // air hit already gave.
                                            if (teki_life[j] < 1)
                                            {
                                                se_destruction.Play(option_vol * 0.1f, 0.0f, 0.0f);
                                                score += 500;
                                                stagescore += 500;
                                                //パワーアップ発生
                                                int powerup_hasseika = random.Next(7); //0-6まで
                                                // random.Next(7) gives 0 to 6. A roll of 3 while hp
                                                // equals hpmax is turned into 5.
                                                if (powerup_hasseika == 3 && hp == hpmax)
                                                {
                                                    powerup_hasseika = 5;
                                                }
                                                // This test comes after the hp redirect, so a 3
                                                // redirected to 5 can be rerolled as well. With sgu
                                                // at 2, a 5 becomes random.Next(3), which is 0 to 2.
                                                if (powerup_hasseika == 5 && sgu == 2)
                                                {
                                                    powerup_hasseika = random.Next(3);
                                                }
                                                // A 6 becomes 5 when shot_powerup is at least 20 and
                                                // sgu is below 2. Since sgu is below 2, the previous
                                                // reroll cannot apply to this 5.
                                                if (powerup_hasseika == 6 && shot_powerup >= 20 && sgu < 2)
                                                {
                                                    powerup_hasseika = 5;
                                                }
                                                
                                                // Rolls of 4 and 6 that survive the redirects spawn
                                                // nothing. Every other value becomes powerup_syurui
                                                // in the first free powerup slot.
                                                switch (powerup_hasseika)
                                                {
                                                    case 4://メカ
                                                        break;
                                                    case 6://星3
                                                        break;
                                                    default:
                                                        bool powerset = false;
                                                        // A powerup slot is free when its powerup_show timer
                                                        // is exactly 0; 0.001f starts it. When all slots are
                                                        // busy, the drop is lost.
                                                        for (int l = 0; l < powerup_show.Length; l++)
                                                        {
                                                            if (powerset == false && powerup_show[l] == 0)
                                                            {
                                                                powerset = true;
                                                                powerup_show[l] = 0.001f;
                                                                powerup_syurui[l] = powerup_hasseika;
                                                                powerup_pos[l] = teki_pos[j];
                                                                // A drop from an enemy below ground level is raised
                                                                // to Y = 10.
                                                                if (powerup_pos[l].Y < 0)
                                                                {
                                                                    powerup_pos[l].Y = 10;
                                                                }
                                                            }
                                                        }
                                                        break;
                                                }
                                                // A kill of the first target type adds to
                                                // comp_target1 and gives a 500 bonus. The second
                                                // type is only counted when the stage defines two
                                                // targets (target_count == 2).
                                                if (teki_no[j] == clear_target.teki_no1)
                                                {
                                                    comp_target1++;
                                                    target_dest = 0.001f;
                                                    target_dest1or2 = 1;
                                                    score += 500;
                                                    stagescore += 500;
                                                }
                                                if (clear_target.target_count == 2 && teki_no[j] == clear_target.teki_no2)
                                                {
                                                    comp_target2++;
                                                    target_dest = 0.001f;
                                                    target_dest1or2 = 2;
                                                    score += 500;
                                                    stagescore += 500;
                                                }

                                                // Clearing the flag, the life and the position frees
                                                // the teki slot. UpdateHp then hides any gauge still
                                                // tied to this index.
                                                teki_show[j] = false;
                                                teki_life[j] = 0;
                                                teki_pos[j] = Vector3.Zero;

                                            }
                                            else
                                            {
                                                //HP表示の準備と更新
                                                int hpset = 0;
                                                // The first pass refreshes the gauge already
                                                // tracking this enemy (hp_who == j). The second pass
                                                // only claims a free gauge when none was found, so
                                                // an enemy never gets two gauges.
                                                for (int l = 0; l < hp_show.Length; l++)
                                                {
                                                    if (hpset == 0 && hp_show[l] == true && hp_who[l] == j)
                                                    {
                                                        hpset = 1;//新規作成多重起動禁止
                                                        // The gauge is 80 units at full life: with 3 of 5
                                                        // life left, 3 / 5 * 80 = 48. Resetting hp_life
                                                        // restarts the 4000 ms display timeout in UpdateHp.
                                                        hp_point[l] = (float)teki_life[j] / (float)teki_lifemax[j] * 80;
                                                        hp_life[l] = 0.001f;
                                                    }
                                                }
                                                // Runs only when hpset is still 0. If every gauge
                                                // slot is in use, the enemy gets no gauge.
                                                for (int l = 0; l < hp_show.Length; l++)
                                                {
                                                    if (hpset == 0 && hp_show[l] == false)
                                                    {
                                                        hpset = 1;//新規作成多重起動禁止
                                                        hp_show[l] = true;
                                                        hp_point[l] = (float)teki_life[j] / (float)teki_lifemax[j] * 80;
                                                        hp_who[l] = j;
                                                        hp_life[l] = 0.001f;
                                                    }
                                                }
                                            }
                                        }
                                        
                                    }
                                }
                            }
                        }
                        // Expiry covers both a natural timeout and a hit, since a hit forced the
                        // age to 9999.
                        if (tama_life[i] > tama_lifemax[i])
                        {
                            tama_life[i] = 0;
                            tama_show[i] = false;
                            tama_pos[i] = Vector3.Zero;
                            tama_dis_check[i] = false;
                            // tama_dis is reset to a far-off vector and tama_dis_check is cleared,
                            // so the reused slot starts with no distance data left from its last
                            // shot.
                            tama_dis[i] = new Vector3(99999, 99999, 99999);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drives the clear sequence with clear_screen as a state: 0 is playing, 1 shows the clear,
        /// 2 waits before the next stage. The states are timed by cleartime.
        /// </summary>
        private void CheckStageClear(GameTime gameTime)
        {
            if (paused == false)
            {
                float time = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                //クリアー判定
                if (clear_screen == 0)
                {
                    // && binds tighter than ||, so this reads as: one target with comp_target1 >=
                    // teki_count1, or two targets with both counts met.
                    if (clear_target.target_count == 1&&comp_target1 >= clear_target.teki_count1||
                        clear_target.target_count==2&& comp_target1 >= clear_target.teki_count1 && comp_target2 >= clear_target.teki_count2)
                    {
                        clear_screen = 1;
                        cleartime = 0;
                        score += 20000;
                        stagescore += 20000;
                        // The best score is only kept for stages 1 to 8, in bestscore[stage - 1].
                        // stagescore already includes the 20000 clear bonus.
                        if (stage > 0 && stage <= 8)
                        {
                            if (stagescore > bestscore[stage - 1])
                            {
                                bestscore[stage - 1] = stagescore;
                            }
                        }
                        
                        // The finished stage's score is copied out for display before the
                        // per-stage total is zeroed for the next stage.
                        view_stagescore = stagescore;
                        stagescore = 0;
                    }
                    
                }
                //ステージクリアー画面
                if (clear_screen == 1 && cleartime > 3000)
                {
                    // Stage 3 ends the game instead of moving on. It saves the records and sets
                    // ending_screen rather than moving clear_screen to 2.
                    if (stage == 3)
                    {
                        if (stage == 3)
                        {
                            // The two volume settings are copied into the save fields so that they
                            // go out in the same record as the scores.
                            save_option2 = option_vol;
                            save_option3 = option_bgm_vol;
                            //high状態保存開始
                            if (saveok == true)
                            {
                                if (device.IsConnected)
                                {
                                    // IAsyncResult型の変数に
                                    // ユーザーからストレージを開く指示があったことを伝える
                                    IAsyncResult r = device.BeginOpenContainer("D_STORM_BLASTER", null, null);

                                    // ユーザーからの指示を待つ
                                    r.AsyncWaitHandle.WaitOne();

                                    // ユーザーが開いたストレージを変数に格納
                                    StorageContainer container = device.EndOpenContainer(r);

                                    // ユーザーからの指示を待つIAsyncResultをクローズ
                                    r.AsyncWaitHandle.Close();

                                    // ファイル名の設定
                                    string filename = "savedata";

                                    // ファイルの存在を確認
                                    if (container.FileExists(filename))
                                    {
                                        // 同じファイル名が存在したら削除する
                                        container.DeleteFile(filename);
                                    }

                                    // ストレージ上にファイルを作成

                                    Stream stream = container.OpenFile(filename, FileMode.OpenOrCreate);
                                    // BinaryWriter.Write(string) writes one length-prefixed
                                    // string, so the whole record is read back as a single string
                                    // value.
                                    BinaryWriter writer = new BinaryWriter(stream);
                                    // The record has 20 fields separated by '|', in this order:
                                    // high, highstage, bestscore[0..7], besttime[0..7],
                                    // save_option2, save_option3. Any reader must split it in the
                                    // same order.
                                    writer.Write(high + "|" + highstage + "|" + bestscore[0] + "|" + bestscore[1] + "|" + bestscore[2] + "|" +
                                        bestscore[3] + "|" + bestscore[4] + "|" + bestscore[5] + "|" + bestscore[6] + "|" + bestscore[7] + "|" +
                                        besttime[0] + "|" + besttime[1] + "|" + besttime[2] + "|" + besttime[3] + "|" +
                                        besttime[4] + "|" + besttime[5] + "|" + besttime[6] + "|" + besttime[7] + "|" +
                                        save_option2 + "|" + save_option3);

                                    // ストレージを終了する
                                    stream.Close();
                                    container.Dispose();
                                }
                            }
                            // The ending is set whether or not saveok is true or the device is
                            // connected.
                            ending_screen = true;
                        }
                    }
                    else
                    {
                        // Other stages move to state 2, advance stage and set up the next stage's
                        // selection and teki models, while cleartime keeps counting.
                        clear_screen = 2;
                        stage++;
                        stage_hanyo = 0;
                        StageSelect();
                        SetTekiModel();
                        encount_count = 0;
                    }

                }
                // cleartime passed 3000 when state 2 was entered, so state 2 lasts about 2000 ms
                // before play resumes at 5000.
                if (clear_screen == 2 && cleartime >= 5000)
                {
                    clear_screen = 0;
                    cleartime = 0f;
                    // The stage's variables are reset, and a nonzero ready_screen starts the ready
                    // screen. While ready_screen is nonzero, UpdateTekiTama ignores hits on the
                    // player.
                    HensuSyokika(3);
                    ready_screen = 0.001f;
                }
                if (clear_screen > 0)
                {
                    cleartime += time;
                    // cleartime is capped at 8000, so it cannot grow without bound while the game
                    // sits in state 1 on the ending.
                    if (cleartime >= 8000)
                    {
                        cleartime = 8000;
                    }
                }
            }
        }

        /// <summary>
        /// Ages each HP gauge and converts its enemy's world position into screen coordinates so
        /// the gauge can follow it.
        /// </summary>
        private void UpdateHp(GameTime gameTime)
        {
            if (paused == false)
            {
                Viewport viewport = this.GraphicsDevice.Viewport;
                float time = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                //HP表示
                for (int i = 0; i < hp_show.Length; i++)
                {
                    if (hp_show[i] == true)
                    {
                        // A gauge whose enemy was destroyed or hidden is cleared at once, whatever
                        // its timer shows.
                        if (teki_life[hp_who[i]] < 1 || teki_show[hp_who[i]] == false)
                        {
                            hp_show[i] = false;
                            hp_life[i] = 0;
                            hp_point[i] = 0;
                        }
                        else
                        {
                            hp_life[i] += time;
                            // Viewport.Project maps the enemy's position through the current view
                            // and projection, with an identity world matrix, into pixel X and Y.
                            // Only X and Y are kept.
                            Vector3 v3 = viewport.Project(teki_pos[hp_who[i]], projection, view, Matrix.Identity);
                            hp_pos[i] = new Vector2(v3.X, v3.Y);
                            // A gauge disappears 4000 ms after its last refresh. Each new hit
                            // resets hp_life, which keeps the gauge visible.
                            if (hp_life[i] > 4000)
                            {
                                hp_life[i] = 0;
                                hp_show[i] = false;
                                hp_point[i] = 0;
                            }


                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ages each storm, damages every live teki inside its growing radius, emits smoke, and
        /// frees the storm after one second.
        /// </summary>
        private void UpdateStorm(GameTime gameTime)
        {
            if (paused == false)
            {
                    
                float time = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                // Storm kills follow the same rules as tama kills: explosion slot, powerup rolls,
                // target counting, HP gauges. The storm adds no 50-point hit score.
                for (int i = 0; i < storm_show.Length; i++)
                {
                    if (storm_show[i] == true)
                    {
                        // The age also sets the radius, so storms spawned with storm_life 0.001f
                        // start with nearly zero reach.
                        storm_life[i] += time;
                        for (int j = 0; j < teki_show.Length; j++)
                        {
                            if (teki_show[j] == true && teki_life[j] > 0)
                            {
                                float dis2 = Vector3.Distance(storm_pos[i], teki_pos[j]);
                                // The radius is the age times 0.15: 60 units at 400 ms and about
                                // 150 by the 1000 ms end. An enemy inside the radius takes one
                                // life point every frame, as long as it stays there and an
                                // explosion slot is free.
                                if (dis2 < storm_life[i] * 0.15f)
                                {
                                    se_hit.Play(option_vol * 0.1f, 0.0f, 0.0f);
                                    bool eset = false;
                                    // As in UpdateTama, all damage happens inside the
                                    // free-explosion branch. If no explosion slot is open, the
                                    // storm does nothing to the enemy this frame.
                                    for (int k = 0; k < explosion_show.Length; k++)
                                    {
                                        if (eset == false && explosion_show[k] == false)
                                        {
                                            eset = true;
                                            explosion_show[k] = true;
                                            explosion_pos[k] = teki_pos[j];
                                            explosion_pos[k].Y += 60;
                                            explosion_life[k] = 0.01f;
                                            //まず敵の体力を減らして、0になると爆発
                                            teki_life[j]--;
                                            // teki_life drops by one per overlapping frame, so a
                                            // storm can remove several points from an enemy that
                                            // stays inside its radius.
                                            teki_damage[j] = 0.001f;
                                            // A kill here scores 500, the same as a tama kill.
                                            if (teki_life[j] < 1)
                                            {
                                                se_destruction.Play(option_vol * 0.1f, 0.0f, 0.0f);
                                                score += 500;
                                                stagescore += 500;
                                                //パワーアップ発生
                                                int powerup_hasseika = random.Next(7); //0-6まで
                                                // The powerup rolls follow the same order as in
                                                // UpdateTama: full hp turns a 3 into 5; sgu of 2
                                                // turns a 5 into 0-2; a 6 with shot_powerup 20+ and
                                                // sgu below 2 becomes 5.
                                                if (powerup_hasseika == 3 && hp == hpmax)
                                                {
                                                    powerup_hasseika = 5;
                                                }
                                                if (powerup_hasseika == 5 && sgu == 2)
                                                {
                                                    powerup_hasseika = random.Next(3);
                                                }
                                                if (powerup_hasseika == 6 && shot_powerup >= 20 && sgu < 2)
                                                {
                                                    powerup_hasseika = 5;
                                                }
                                                
                                                switch (powerup_hasseika)
                                                {
                                                    case 4://メカ
                                                        break;
                                                    case 6://星3
                                                        break;
                                                    default:
                                                        bool powerset = false;
                                                        for (int l = 0; l < powerup_show.Length; l++)
                                                        {
                                                            if (powerset == false && powerup_show[l] == 0)
                                                            {
                                                                powerset = true;
                                                                powerup_show[l] = 0.001f;
                                                                powerup_syurui[l] = powerup_hasseika;
                                                                powerup_pos[l] = teki_pos[j];
                                                                if (powerup_pos[l].Y < 0)
                                                                {
                                                                    powerup_pos[l].Y = 10;
                                                                }
                                                            }
                                                        }
                                                        break;
                                                }
                                                // Target kills by storms count toward the clear
                                                // condition and score 500 each, just as direct hits
                                                // do.
                                                if (teki_no[j] == clear_target.teki_no1)
                                                {
                                                    comp_target1++;
                                                    target_dest = 0.001f;
                                                    target_dest1or2 = 1;
                                                    score += 500;
                                                    stagescore += 500;
                                                }
                                                if (clear_target.target_count == 2 && teki_no[j] == clear_target.teki_no2)
                                                {
                                                    comp_target2++;
                                                    target_dest = 0.001f;
                                                    target_dest1or2 = 2;
                                                    score += 500;
                                                    stagescore += 500;
                                                }

                                                // Freeing the enemy slot here also stops the storm
                                                // from hitting this index again later in the frame.
                                                teki_show[j] = false;
                                                teki_life[j] = 0;
                                                teki_pos[j] = Vector3.Zero;

                                            }
                                            else
                                            {
                                                //HP表示の準備と更新
                                                int hpset = 0;
                                                // Same two-pass gauge update as in UpdateTama:
                                                // refresh the existing gauge for j, otherwise claim
                                                // a free one.
                                                for (int l = 0; l < hp_show.Length; l++)
                                                {
                                                    if (hpset == 0 && hp_show[l] == true && hp_who[l] == j)
                                                    {
                                                        hpset = 1;//新規作成多重起動禁止
                                                        hp_point[l] = (float)teki_life[j] / (float)teki_lifemax[j] * 80;
                                                        hp_life[l] = 0.001f;
                                                    }
                                                }
                                                for (int l = 0; l < hp_show.Length; l++)
                                                {
                                                    if (hpset == 0 && hp_show[l] == false)
                                                    {
                                                        hpset = 1;//新規作成多重起動禁止
                                                        hp_show[l] = true;
                                                        hp_point[l] = (float)teki_life[j] / (float)teki_lifemax[j] * 80;
                                                        hp_who[l] = j;
                                                        hp_life[l] = 0.001f;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Smoke particles are added every frame from 300 ms until the storm ends,
                        // each at a random offset from RandomPointOnCircle around the centre.
                        if (storm_life[i] > 300)
                        {
                            // The added zero vector and the zero velocity leave the smoke's
                            // movement to the particle system's own settings.
                            smokePlumeParticles.AddParticle(storm_pos[i] + RandomPointOnCircle() + new Vector3(0, 0, 0), new Vector3(0, 0, 0));
                        }
                        // After 1000 ms the storm slot is cleared and becomes free for the next
                        // ground-type hit.
                        if (storm_life[i] > 1000)
                        {
                            storm_life[i] = 0;
                            storm_pos[i] = Vector3.Zero;
                            storm_size[i] = 0;
                            storm_show[i] = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spins the shared teki_tama rotation angle, moves each active teki_tama, tests it against
        /// model_pos, and expires it after 4000 ms.
        /// </summary>
        private void UpdateTekiTama(GameTime gameTime)
        {
            if (paused == false)
            {
                float time = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                // The angle gains 0.004 per millisecond: about 0.064 on a 16 ms frame.
                teki_tama_rotate += time * 0.004f;
                // Subtracting the bound instead of zeroing keeps the overshoot, so the spin stays
                // smooth across the wrap.
                if (teki_tama_rotate > 6.28518f)
                {
                    teki_tama_rotate -= 6.28518f;
                }



                for (int i = 0; i < teki_tama_show.Length; i++)
                {
                    if (teki_tama_show[i] == true)
                    {
                        // teki_tama movement is teki_tama_muki scaled by 0.15 per millisecond: 2.4
                        // times teki_tama_muki on a 16 ms frame.
                        teki_tama_pos[i] += teki_tama_muki[i] * time * 0.15f;

                        teki_tama_life[i] += time;
                        // The distance is measured to model_pos, so the hit radius of 40 is
                        // centred on the player's origin.
                        float dis2 = Vector3.Distance(teki_tama_pos[i], model_pos);
                        // Hits count only during play. During the clear sequence or while
                        // ready_screen is running, shots pass through.
                        if (dis2 < 40 && clear_screen == 0 && ready_screen == 0f)
                        {
                            bool eset = false;
                            // As elsewhere, damage only happens when an explosion slot is free.
                            // With none free, the shot stays alive and can hit on a later frame.
                            for (int j = 0; j < explosion_show.Length; j++)
                            {
                                if (eset == false && explosion_show[j] == false)
                                {
                                    eset = true;
                                    explosion_show[j] = true;
                                    // 被弾エフェクトは自機の少し前で爆発
                                    explosion_pos[j] = model_pos + (flatFront * 20f);
                                    // The effect sits 20 units along flatFront from model_pos, so
                                    // it appears in front of the player.
                                    explosion_life[j] = 0.01f;
                                    //ダメージ　ＨＰ減らす。
                                    teki_tama_life[i] = 9999;//すぐ消す
                                    // The shot is always removed on contact, but DmgSet may still
                                    // refuse the damage, for example while dmgtime is running.
                                    DmgSet();
                                }
                            }
                        }
                        // 4000 ms is a fixed lifetime for all teki_tama. The forced 9999 age from
                        // a hit also ends here in the same frame.
                        if (teki_tama_life[i] > 4000)
                        {
                            teki_tama_life[i] = 0;
                            teki_tama_show[i] = false;
                            teki_tama_pos[i] = Vector3.Zero;
                            teki_tama_dis_check[i] = false;
                            teki_tama_dis[i] = new Vector3(99999, 99999, 99999);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes one hp from the player, unless a damage timer is running, the game is paused, a
        /// miss is in progress or the game is over.
        /// </summary>
        private void DmgSet()
        {
            // dmgtime must be exactly 0. Starting it at 0.001f blocks further damage until it
            // returns to 0, so several hits in quick succession cost only one hp.
            if (dmgtime == 0 && paused == false && miss == 0 && gameover == 0)
            {
                hp--;
                dmgtime = 0.001f;
                //ダメージ
                if (hp < 1)
                {
                    se_miss.Play(option_vol * 0.1f, 0.0f, 0.0f);
                    // At hp below 1 the miss sound plays and ziki_show is cleared instead of the
                    // damage sound playing.
                    ziki_show = false;
                }
                else
                {
                    se_damage.Play(option_vol * 0.1f, 0.0f, 0.0f);
                }
            }
        }
    }
}
