/*
 * Runs the game's per-frame logic: it loads save data once, reads input, updates audio and camera,
 * and, while main_screen is set, advances every gameplay subsystem before ticking shared timers.
 * Most float fields here work as one-shot timers: zero means idle, a small nonzero value such as
 * 0.001 starts them, and each frame adds elapsed milliseconds until a threshold resets them to
 * zero. UpdateBGM and Update share wait this way: a music change sets wait, Update counts it past
 * 300 ms back to zero, and only then does UpdateBGM start the new track.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Particles3DSample;

namespace ShadowMapping
{
    public partial class ShadowMappingGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Chooses the background track from hp, miss and ending_screen, then starts it once wait
        /// has run out. Each branch pauses the music, records the wanted track in bgm_no and
        /// restarts wait, so a change of track is heard about 0.3 s later.
        /// </summary>
        private void UpdateBGM()
        {
            if (hp==2 && bgm_no != 1 && !ending_screen)
            {
                bgmon = false;
                player.PauseBGM();
                bgm_no = 1;
                wait = 0.001f;
            }

            // && binds tighter than ||, so this fires for hp 3 or for the ending screen, whichever
            // applies, unless track 1 is already chosen.
            if (hp == 3 && bgm_no != 1 || ending_screen && bgm_no != 1)
            {
                bgmon = false;
                player.PauseBGM();
                bgm_no = 1;
                wait = 0.001f;
            }
            if (hp < 2 && bgm_no != 3 && !ending_screen)
            {
                bgmon = false;
                player.PauseBGM();
                bgm_no = 3;
                wait = 0.001f;
            }
            // While miss is nonzero, this runs every frame, keeps resetting wait and so holds the
            // music silent. Once miss clears, bgm_no 0 differs from every wanted track, which
            // forces a fresh switch.
            if (miss != 0f && !ending_screen)
            {
                bgmon = false;
                player.PauseBGM();
                bgm_no = 0;
                wait = 0.001f;
            }
            // wait only returns to zero in Update after passing 300 ms. Track 0 plays nothing but
            // still sets bgmon, so silence counts as the current track.
            if (!bgmon && wait == 0f)
            {
                if (bgm_no == 1){
                    player.PauseBGM();
                player.PlayBGM("bgm_main");
                }
                if (bgm_no == 3)
                {
                    player.PauseBGM();
                player.PlayBGM("bgm_pinch");
                }
                bgmon = true;
            }
        }

        protected override void Update(GameTime gameTime)
        {
            // maker_logo_life reaches zero only after the logo sequence below finishes, and
            // storege_select is never cleared here, so the device selector opens at most once.
            if (!storege_select && gamekaishi_ok && maker_logo_life == 0f && !GameSaveRequested)
            {
                storege_select = true;
                GameSaveRequested = true;
                result = StorageDevice.BeginShowSelector(null, null);    
            }

            // The selector result is polled each frame. GameSaveRequested is cleared even when no
            // device is chosen, so a cancelled selector is not retried.
            if (GameSaveRequested && result.IsCompleted)
            {
                device = StorageDevice.EndShowSelector(result);
                if (device != null && device.IsConnected)
                {
                    saveok = true;
                    IAsyncResult r = device.BeginOpenContainer("D_STORM_BLASTER", null, null);

                    // Blocks the frame until the container opens, so the reads below can run right
                    // away.
                    r.AsyncWaitHandle.WaitOne();

                    StorageContainer container = device.EndOpenContainer(r);

                    // Close the wait handle.
                    r.AsyncWaitHandle.Close();

                    //ファイルの名称
                    string filename = "savedata";

                    //ファイルは存在するかでチェック
                    if (container.FileExists(filename))
                    {   //存在していれば、次へ進む
                        //指定したファイルを呼び出し
                        Stream stream = container.OpenFile(filename, FileMode.Open);

                        //バイナリによる書き出し、読み込みのオブジェクト（公式指定）
                        BinaryReader reader = new BinaryReader(stream);

                        //読み込む入れ物
                        string readdata;

                        // The save is one string of '|' separated integers: high score, highest
                        // stage, eight best scores, eight best times and two option values. It
                        // must hold at least 20 fields; int.Parse throws on any non-numeric field.
                        readdata = reader.ReadString();
                        //区切り条件を指定して別のstringに代入して、取り出して、変換
                        string[] data = readdata.Split('|');
                        high = int.Parse(data[0]);
                        highstage = int.Parse(data[1]);
                        bestscore[0] = int.Parse(data[2]);
                        bestscore[1] = int.Parse(data[3]);
                        bestscore[2] = int.Parse(data[4]);
                        bestscore[3] = int.Parse(data[5]);
                        bestscore[4] = int.Parse(data[6]);
                        bestscore[5] = int.Parse(data[7]);
                        bestscore[6] = int.Parse(data[8]);
                        bestscore[7] = int.Parse(data[9]);
                        besttime[0] = int.Parse(data[10]);
                        besttime[1] = int.Parse(data[11]);
                        besttime[2] = int.Parse(data[12]);
                        besttime[3] = int.Parse(data[13]);
                        besttime[4] = int.Parse(data[14]);
                        besttime[5] = int.Parse(data[15]);
                        besttime[6] = int.Parse(data[16]);
                        besttime[7] = int.Parse(data[17]);
                        save_option2 = int.Parse(data[18]);
                        save_option3 = int.Parse(data[19]);
                        option_vol = save_option2;//オプションボリューム
                        option_bgm_vol = save_option3;
                        // The stored BGM option is scaled by 0.2, so a saved 5 gives a volume of
                        // 1.0.
                        player.SetVolume(option_bgm_vol * 0.2f);//BGMボリューム
                        //ストリームと読み込みを変数の終わり
                        stream.Close();
                    }
                    // The key layout is a second file of ten '|' separated integers, each passed
                    // through SetKeys in the order W, S, A, D, LB, RB, Ok, Cancel, Start, Back.
                    filename = "keyconfig";

                    if (container.FileExists(filename))
                    {
                        Stream stream = container.OpenFile(filename, FileMode.Open);
                        BinaryReader reader = new BinaryReader(stream);

                        string readdata;
                        readdata = reader.ReadString();
                        string[] data = readdata.Split('|');
                        keyW = SetKeys(int.Parse(data[0]));
                        keyS = SetKeys(int.Parse(data[1]));
                        keyA = SetKeys(int.Parse(data[2]));
                        keyD = SetKeys(int.Parse(data[3]));
                        keyLB = SetKeys(int.Parse(data[4]));
                        keyRB = SetKeys(int.Parse(data[5]));
                        keyOk = SetKeys(int.Parse(data[6]));
                        keyCancel = SetKeys(int.Parse(data[7]));
                        keyStart = SetKeys(int.Parse(data[8]));
                        keyBack = SetKeys(int.Parse(data[9]));
                        stream.Close();
                    }

                    container.Dispose();
                }
                GameSaveRequested = false;
            }
            // Input and the sound player update every frame on every screen. Everything inside the
            // main_screen block runs only during play.
            HandleInput(gameTime);
            player.Update();

            UpdateCamera(gameTime);//カメラの更新
            if (main_screen)
            {
                UpdateBGM();

                //パワーアップ箱の更新
                //パワーアップが消える時の演出を更新
                UpdatePowerup(gameTime);

                // Enemy spawning stops on the ending screen and once gameover starts. With
                // encount_count 0 UpdateTekiEncount runs every frame; with 1 it runs every 6000
                // ms; other values spawn nothing here.
                if (!ending_screen && gameover == 0f )
                {
                    if (encount_count == 1)
                    {
                        encount_timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (encount_timer > 6000f)
                        {
                            UpdateTekiEncount(gameTime);
                            encount_timer = 0f;
                        }
                    }
                    else if (encount_count == 0)
                    {
                        encount_timer = 0f;
                        UpdateTekiEncount(gameTime);
                    }

                }
                UpdateTeki(gameTime);

                //自機弾、敵機弾の更新
                UpdateTama(gameTime);
                UpdateStorm(gameTime);
                UpdateTekiTama(gameTime);
                UpdateHp(gameTime);
                // Player movement is frozen while paused or while a clear screen shows, although
                // enemies and shots above still update.
                if (clear_screen == 0 && !paused)
                {
                    UpdatePicking(gameTime);//自機の座標を変化
                }
                if (pausetime > 0f)
                {
                    // pausetime counts down in seconds, unlike the millisecond timers around it,
                    // and can end slightly below zero.
                    pausetime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                if (!paused)
                {
                    // Every per-enemy array is indexed up to teki_show.Length, so each must be at
                    // least that long.
                    for (int i = 0; i < teki_show.Length; i++)
                    {
                        // Movement timing runs only for enemies on screen and ends after 2000 ms.
                        if (teki_show[i] && teki_nowmoving[i] != 0f)
                        {
                            teki_nowmoving[i] += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                            if (teki_nowmoving[i] > 2000f)
                            {
                                teki_nowmoving[i] = 0f;
                            }
                        }
                        // The same 2000 ms reset applies here, but whether or not the enemy is
                        // shown.
                        if (teki_kinshi_time[i] != 0f)
                        {
                            teki_kinshi_time[i] += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                            if (teki_kinshi_time[i] > 2000f)
                            {
                                teki_kinshi_time[i] = 0f;
                            }
                        }

                        if (teki_damage[i] != 0f)
                        {
                            teki_damage[i] += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                            if (teki_damage[i] > 300f)
                            {//0.3秒
                                teki_damage[i] = 0f;
                            }
                        }

                        // This 100 ms timer restarts per explosion step, while teki_zibaku_timeALL
                        // below measures the whole sequence.
                        if (teki_zibaku_time[i] != 0f)
                        {//爆発するタイミング 0.1は単体でもそうだが、総合時間にはかかわっていないので大丈夫　0.1は大丈夫
                            teki_zibaku_time[i] += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                            if (teki_zibaku_time[i] > 100f)
                            {//0.1秒
                                teki_zibaku_time[i] = 0f;
                            }
                        }
                        if (teki_zibaku_timeALL[i] != 0f)
                        {
                            teki_zibaku_timeALL[i] += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                            // Read as (movetype >= 20 and over 1200 ms) or over 3000 ms, so
                            // movetype 20 and up ends after 1.2 s and the rest after 3 s. Clearing
                            // the count lets the sequence start again.
                            if (teki_movetype[i] >= 20 && teki_zibaku_timeALL[i] > 1200f
                                ||
                                teki_zibaku_timeALL[i] > 3000f
                                )
                            {//道中よわだけは1.2だ。
                                //3秒 道中よわは1.2秒
                                teki_zibaku_timeALL[i] = 0f;
                                teki_zibaku_count[i] = 0;
                            }
                        }
                    }
                }

                if (!paused)
                {
                    // The rotor turns by elapsed ms times (0.01 + kaiten_plus): with kaiten_plus
                    // 0, a 16.67 ms frame adds about 0.167.
                    ziki_hane_rot += (float)gameTime.ElapsedGameTime.TotalMilliseconds * (0.01f + kaiten_plus);
                }
                // One subtraction per frame brings the angle back near zero after about a full
                // turn, so it never grows without bound.
                if (ziki_hane_rot >= 6.285184f)
                {
                    ziki_hane_rot -= 6.285904f;
                }

                CheckStageClear(gameTime);//ステージステージクリアの条件を満たしているのか確認

                //パーティクルの更新パーティクルシステムの更新
                UpdateProjectiles(gameTime);
            }
            // The clamp comes before the high-score check, so high never takes a value above
            // 999999 from here.
            if (score > 999999)
            {
                score = 999999;
            }
            if (score > high)
            {
                high = score;
            }
            if (stage > highstage)
            {
                highstage = stage;
            }
            // Stages 1 to 8 map to bestscore slots 0 to 7. Other stage values leave the table
            // alone.
            if (stage > 0 && stage < 9 && stagescore > bestscore[stage - 1])
            {
                bestscore[stage - 1] = stagescore;
            }

            if (ready_screen != 0f)
            {
                ready_screen += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (ready_screen > 2500f)
                {
                    ready_screen = 0f;
                }
            }

            //検定の更新
            if (tuto > 0)
            {
                // The tutorial has two timed phases: from 0.001 tuto_time rises to 1000 and stays
                // clamped there, since 1000 fails both tests, until it is set to 9999 or more
                // elsewhere.
                if (tuto_time > 0f && tuto_time < 1000f)
                {
                    tuto_time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (tuto_time > 1000f)
                    {
                        tuto_time = 1000f;
                    }
                }

                else if (tuto_time >= 9999f)
                {
                    tuto_time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    // About 1000 ms after reaching 9999, the next tutorial step starts and
                    // tuto_time goes back to the first phase.
                    if (tuto_time > 11000f)
                    {
                        tuto_time = 0.001f;
                        tuto += 1;
                        // Past step 13 the tutorial ends: the game state is reset to stage 1, the
                        // stage and enemy models are set up, and wait restarts the music delay.
                        if (tuto > 13)
                        {
                            se_enter.Play(option_vol * 0.1f, 0f, 0f);
                            player.PauseBGM();
                            bgm_no = 0;
                            bgmon = false;
                            ready_screen = 0f;
                            ending_screen = false;
                            clear_screen = 0;
                            cleartime = 0f;
                            gameover = 0f;
                            encount_count = 0;
                            comp_target1 = 0;
                            comp_target2 = 0;
                            stage = 1;
                            stage_hanyo = 0;
                            StageSelect();
                            SetTekiModel();
                            HensuSyokika(1);
                            wait = 0.001f;
                        }
                    }
                }
            }
            // The target marker lasts 1600 ms, after which target_dest1or2 is cleared as well.
            if (target_dest != 0f)
            {
                target_dest += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (target_dest > 1600f)
                {
                    target_dest = 0f;
                    target_dest1or2 = 0;
                }
            }

            if (show_get1up != 0f)
            {
                show_get1up += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (show_get1up > 800f)
                {
                    show_get1up = 0f;
                }
            }

            // The logo plays its sound once at 300 ms, guarded by maker_logo_se, and disappears at
            // 3000 ms. Reaching zero also enables the storage selector at the top of Update.
            if (maker_logo_life != 0f)
            {
                if (maker_logo_life >= 300f && !maker_logo_se)
                {
                    se_msd.Play(option_vol * 0.1f, 0f, 0f);
                    maker_logo_se = true;
                }
                maker_logo_life += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (maker_logo_life > 3000f)
                {
                    maker_logo_life = 0f;
                    maker_logo = null;
                }

            }
            onoff_timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            // Resetting to zero drops the overshoot, so at 16.67 ms frames onoff flips every 816.7
            // ms rather than exactly 800.
            if (onoff_timer > 800f)
            {
                onoff_timer = 0f;
                if (onoff)
                {
                    onoff = false;
                }
                else
                {
                    onoff = true;
                }
            }

            onoff_hi_timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            // onoff_hi blinks the same way, about ten times faster, every 80 ms.
            if (onoff_hi_timer > 80f)
            {
                onoff_hi_timer = 0f;
                if (onoff_hi)
                {
                    onoff_hi = false;
                }
                else
                {
                    onoff_hi = true;
                }
            }

            // wait keeps rising once started and returns to zero after 300 ms, which releases
            // UpdateBGM to play the chosen track.
            if (wait != 0f)
            {
                wait += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            if (wait > 300f)
            {
                wait = 0f;
            }
            base.Update(gameTime);
        }

        
        /// <summary>
        /// Each active explosion slot emits a burst particle every frame, adds smoke after 50 ms
        /// and ends after 200 ms. A slot starts only when its life is above zero, so a new
        /// explosion must set a small positive life.
        /// </summary>
        private void UpdateExplosions(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            for (int i = 0; i < explosion_show.Length; i++)
            {
                if (explosion_show[i] && explosion_life[i] > 0f)
                {
                    explosionParticles.AddParticle(explosion_pos[i], new Vector3(0f, 30f, 0f));
                    explosion_life[i] += elapsed;
                    if (explosion_life[i] > 50f)
                    {
                        smokePlumeParticles.AddParticle(explosion_pos[i] + RandomPointOnCircle(), Vector3.Zero);
                    }
                    if (explosion_life[i] > 200f)
                    {
                        explosion_show[i] = false;
                        explosion_life[i] = 0f;
                    }
                }
            }
        }
        
        private void UpdateFlashLight(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            for (int i = 0; i < flashlight_show.Length; i++)
            {
                // A slot with zero life stays idle even if flashlight_show is set.
                if (flashlight_show[i] && flashlight_life[i] != 0f)
                {
                    // flashlight_pos holds an enemy index, and the value 99 selects the player
                    // instead: the flash sits 60 units ahead of the player and 10 up, or 100 ahead
                    // of the enemy along teki_muki and 30 up.
                    if (flashlight_pos[i] == 99)
                    {
                        flashlightParticles.AddParticle(model_pos + new Vector3(0f, 10f, 0f) + flatFront*60f, new Vector3(0f, 0f, 0f));//高さを変える
                    }
                    else
                    {
                        flashlightParticles.AddParticle(teki_pos[flashlight_pos[i]] + new Vector3(0f, 30f, 0f) + teki_muki[flashlight_pos[i]] * 100f, new Vector3(0f, 0f, 0f));//高さを変える
                    }
                    flashlight_life[i] += elapsed;
                    // Each muzzle flash lasts 210 ms.
                    if (flashlight_life[i] > 210f)
                    {
                        flashlight_show[i] = false;
                        flashlight_life[i] = 0f;
                    }
                }
            }
        }
        
        private void UpdateProjectiles(GameTime gameTime)
        {
            int i = 0;

            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // projectile into slot i, and advancing anyway would skip it.
            while (i < projectiles.Count)
            {
                if (!projectiles[i].Update(gameTime))
                {
                    // Remove projectiles at end of their life.
                    projectiles.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        private void UpdateSmokePlume()
        {
            // This is trivial: we just create one new smoke particle per frame.
            smokePlumeParticles.AddParticle(new Vector3(20, 0, 20), new Vector3(0, 10, 0));
        }

        private void UpdateShootSmoke()
        {
            // Smoke trails only from shots older than 60 ms, drifting along the shot's direction
            // at 30 times tama_muki.
            for (int i = 0; i < tama_show.Length ; i++)
            {
                if (tama_show[i] && tama_life[i] > 60f)
                {
                    shootsmokeParticles.AddParticle(tama_pos[i], tama_muki[i]*30);
                }
            }
        }
        /// <summary>
        /// Each call adds three fire particles at a fixed point and one smoke particle, so the
        /// effect's density depends on how often it is called.
        /// </summary>
        private void UpdateFire()
        {
            // Create a number of fire particles.
            for (int i = 0; i < 3; i++)
            {
                fireParticles.AddParticle(new Vector3(0, 20, 0), new Vector3(100, 0, 0));
            }

            // Create one smoke particle per frame, too.
            smokePlumeParticles.AddParticle(RandomPointOnCircle(), Vector3.Zero);
        }


        /// <summary>
        /// Returns a random point on a circle of radius 30 in the XY plane, centred 40 up, with Z
        /// always 0. Angle 0 gives (30, 40, 0) and angle pi/2 gives (0, 70, 0).
        /// </summary>
        private Vector3 RandomPointOnCircle()
        {
            const float radius = 30 ;
            const float height = 40;
            double angle = random.NextDouble() * Math.PI * 2;
            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);
            return new Vector3(x * radius, y * radius + height, 0);
        }
    }
}
