/*
 * Renders one frame of the game in a fixed order. A light matrix is computed first, then the scene
 * goes through the two shadow-map calls, and then billboarded items, sky layers, markers, gates
 * and storms are drawn in 3D. After that come stacked fade quads, the particle cameras and the
 * base game draw, and finally one SpriteBatch pass draws every 2D overlay. Which pieces appear
 * depends only on shared state such as title_screen, main_screen, maker_logo_life, paused,
 * clear_screen, gameover and keyconfig; this method's own statements assign only gamekaishi_ok and
 * lightViewProjection among the fields. The blend state is switched between Opaque and AlphaBlend
 * around groups of 3D draws, and all 2D drawing sits between a single Begin and End, so later
 * calls land on top of earlier ones. The flags onoff and onoff_hi choose between alternate icon
 * frames and whether flashing items and text are shown.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ShadowMapping
{
	/// <summary>
	/// メインとなるゲームのクラス
	/// </summary>
	public partial class ShadowMappingGame : Microsoft.Xna.Framework.Game
	{
        /// <summary>
        /// Runs once per frame from the framework's game loop. The 3D world is finished before
        /// spriteBatch.Begin, so every HUD, menu and text element drawn afterwards covers the
        /// scene. There is no early return anywhere in the body, so the Begin near the middle is
        /// always matched by the End at the bottom, whatever screen state is active.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {

            // Assigned on every call, so once a single frame has been drawn this flag reads true
            // until some other code clears it again.
            gamekaishi_ok = true;
            // Recomputed at the top of each frame and stored in the shared field rather than a
            // local, so the value is already current for this frame when CreateShadowMap and
            // DrawWithShadowMap are called just below.
            lightViewProjection = CreateLightViewProjectionMatrix();

            // 不透明なもの同士なのでAlphaBlend不要
			GraphicsDevice.BlendState = BlendState.Opaque;
            // Default turns depth testing and depth writing on, so opaque meshes drawn in the
            // shadow passes and the item billboards after them hide each other by distance instead
            // of by call order.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;

            // The two shadow calls always run in this order, after the light matrix is refreshed
            // and while the Opaque blend and default depth state set above are still active;
            // inserting a blend or depth change between them would change the state both calls
            // start with.
            CreateShadowMap();
            DrawWithShadowMap();


            // Item billboards exist only while title_screen is 0. A slot with powerup_show equal
            // to 0 is skipped. At 7000 or below the item is drawn on every frame, while above 7000
            // it appears only on frames where onoff_hi is true, so it flashes in step with that
            // flag; for example 7200 with onoff_hi false draws nothing this frame.
            if (title_screen == 0)
            {
                for (int a = 0; a < powerup_show.Length; a++)
                {
                    if (powerup_show[a] != 0)
                    {
                        if ((powerup_show[a] > 7000 && onoff_hi == true) || powerup_show[a] <= 7000)
                        {
                            // powerup_syurui chooses the model. Kinds 0, 1 and 2 each have two
                            // variants picked by shot_powerup: 0 gives the _3 model, 10 or more
                            // gives the _5 model, and values 1 to 9 match neither test. Kinds 5, 3
                            // and 4 each have one model, and any other kind draws nothing. Every
                            // billboard is turned toward a point 50 units back along cameraForward
                            // and 1000 units up, so with these numbers the face points mostly
                            // upward, leaning toward the camera side.
                            if (powerup_syurui[a] == 0)
                            {
                                if (shot_powerup == 0)
                                { DrawFade(powerup0_3, Matrix.CreateBillboard(powerup_pos[a], powerup_pos[a] + cameraForward * -50 + new Vector3(0, 1000, 0), Vector3.Up, null)); }
                                if (shot_powerup >= 10)
                                { DrawFade(powerup0_5, Matrix.CreateBillboard(powerup_pos[a], powerup_pos[a] + cameraForward * -50 + new Vector3(0, 1000, 0), Vector3.Up, null)); }
                            }
                            if (powerup_syurui[a] == 1)
                            {
                                if (shot_powerup == 0)
                                { DrawFade(powerup1_3, Matrix.CreateBillboard(powerup_pos[a], powerup_pos[a] + cameraForward * -50 + new Vector3(0, 1000, 0), Vector3.Up, null)); }
                                if (shot_powerup >= 10)
                                { DrawFade(powerup1_5, Matrix.CreateBillboard(powerup_pos[a], powerup_pos[a] + cameraForward * -50 + new Vector3(0, 1000, 0), Vector3.Up, null)); }
                            }
                            if (powerup_syurui[a] == 2)
                            {
                                if (shot_powerup == 0)
                                { DrawFade(powerup2_3, Matrix.CreateBillboard(powerup_pos[a], powerup_pos[a] + cameraForward * -50 + new Vector3(0, 1000, 0), Vector3.Up, null)); }
                                if (shot_powerup >= 10)
                                { DrawFade(powerup2_5, Matrix.CreateBillboard(powerup_pos[a], powerup_pos[a] + cameraForward * -50 + new Vector3(0, 1000, 0), Vector3.Up, null)); }
                            }
                            if (powerup_syurui[a] == 5)
                            {
                                DrawFade(powerup_sgu, Matrix.CreateBillboard(powerup_pos[a], powerup_pos[a] + cameraForward * -50 + new Vector3(0, 1000, 0), Vector3.Up, null));
                            }
                            if (powerup_syurui[a] == 3)
                            {
                                DrawFade(energy, Matrix.CreateBillboard(powerup_pos[a], powerup_pos[a] + cameraForward * -50 + new Vector3(0, 1000, 0), Vector3.Up, null));
                            }
                            if (powerup_syurui[a] == 4)
                            {
                                DrawFade(oneup, Matrix.CreateBillboard(powerup_pos[a], powerup_pos[a] + cameraForward * -50 + new Vector3(0, 1000, 0), Vector3.Up, null));
                            }
                        }
                    }
                }
            }



            // Alphaを使用するので、AlphaBlend
            GraphicsDevice.BlendState = BlendState.AlphaBlend;


            // The sky only appears after maker_logo_life has counted to 0. On menu screens
            // (title_screen above 0) it is skipped for the how-to-play pages 5 to 8; otherwise sky
            // sits 400 units below model_pos, and two copies of sky2 sit at 350 below (turned by
            // hanyo_rot_hi) and 300 below (turned by twice hanyo_rot).
            if (maker_logo_life == 0)
            {
                if (title_screen > 0)
                {
                    if (title_screen != 5 && title_screen != 6 && title_screen != 7 && title_screen != 8)
                    {
                        // 背景を描画
                        DrawFade(sky, Matrix.CreateRotationY(hanyo_rot) * Matrix.CreateTranslation(model_pos.X, model_pos.Y - 400, model_pos.Z));
                        DrawFade(sky2, Matrix.CreateRotationY(hanyo_rot_hi) * Matrix.CreateTranslation(model_pos.X, model_pos.Y - 350, model_pos.Z));
                        DrawFade(sky2, Matrix.CreateRotationY(hanyo_rot * 2) * Matrix.CreateTranslation(model_pos.X, model_pos.Y - 300, model_pos.Z));
                    }
                }
                else
                {
                    // In play the base sky is not rotated, and the two sky2 layers swap heights
                    // compared with the menu case: the layer turned by hanyo_rot sits 300 below
                    // and the one turned by twice that angle sits 350 below. All three layers are
                    // centred on model_pos, so they move with the player.
                    DrawFade(sky, Matrix.CreateTranslation(model_pos.X, model_pos.Y - 400, model_pos.Z));
                    DrawFade(sky2, Matrix.CreateRotationY(hanyo_rot) * Matrix.CreateTranslation(model_pos.X, model_pos.Y - 300, model_pos.Z));
                    DrawFade(sky2, Matrix.CreateRotationY(hanyo_rot * 2) * Matrix.CreateTranslation(model_pos.X, model_pos.Y - 350, model_pos.Z));
                }
            }
            if (main_screen == true)
            {
                // The start point model is placed at the origin in X and Z, lifted to FLOOR. Each
                // yazirushi model is drawn only while yazirushi_open is true and its own show flag
                // is set. It is placed at model_pos minus 80 times yazirushi_pos[a] and turned by
                // its stored angle plus 3.141592f, about half a turn; for example yazirushi_pos of
                // (1, 0, 0) puts it 80 units toward negative X from model_pos.
                DrawFade(startpoint, Matrix.CreateTranslation(0, FLOOR, 0));
                if (yazirushi_open == true)
                {
                    for (int a = 0; a < yazirushi_show.Length; a++)
                    {
                        if (yazirushi_show[a] == true)
                        {
                            DrawFade(yazirushi, Matrix.CreateRotationY(yazirushi_rot[a] + 3.141592f) * Matrix.CreateTranslation(model_pos + (-yazirushi_pos[a] * 80)));
                        }
                    }
                }
            }
            if (title_screen == 0)
            {
                // Gates are drawn only during play. A slot whose position is exactly the zero
                // vector is treated as empty and skipped, so a gate placed exactly at the origin
                // would not be drawn.
                for (int a = 0; a < gate_pos.Length; a++)
                {
                    if (gate_pos[a] != new Vector3(0, 0, 0))
                    {
                        DrawFade(gate_center_sky, Matrix.CreateRotationY(gate_rot[a]) * Matrix.CreateTranslation(gate_pos[a]));
                    }
                }

            }
            // Storms are drawn on every screen, not only in play. Scale follows storm_life
            // linearly: a life of 100 gives scale 3.0, 50 gives 1.5, and a life of 0 collapses the
            // model to nothing.
            for (int a = 0; a < storm_show.Length; a++)
            {
                if (storm_show[a] == true)
                {
                    DrawFade(storm, Matrix.CreateScale(storm_life[a] * 0.03f) * Matrix.CreateTranslation(storm_pos[a]));
                }
            }


            // Each fade block below switches to AlphaBlend itself and restores Opaque when it
            // finishes, so the blocks stay independent and the state after them is Opaque
            // whichever ones ran.
            GraphicsDevice.BlendState = BlendState.Opaque;

            if (miss > 500)
            {
                GraphicsDevice.BlendState = BlendState.AlphaBlend;
                // The cast to int applies only to miss - 500, and the division is done in float,
                // so the loop runs ceil((miss - 500) / 300) times. For miss 800 that is 1 pass,
                // for 1400 it is 3, and for 1450 it is 950 / 300 ≈ 3.17, so passes run for a = 0
                // to 3, giving 4. Each pass composites the same quad again, so more passes give a
                // stronger cover. The quad sits 40 units back and 700 up from model_pos and faces
                // a point 10 units further back, that is toward the camera side.
                for (int a = 0; a < (int)(miss - 500) / 300f; a++)
                {
                    DrawFade(fade, Matrix.CreateBillboard(model_pos + cameraForward * -40 + new Vector3(0, 700, 0), model_pos + cameraForward * -50 + new Vector3(0, 700, 0), Vector3.Up, null));
                }
                GraphicsDevice.BlendState = BlendState.Opaque;
            }

            if ( clear_screen > 0 && cleartime > 500)
            {
                GraphicsDevice.BlendState = BlendState.AlphaBlend;
                // Same pass count and placement as the miss overlay, driven by cleartime instead,
                // and only while clear_screen is above 0. For example cleartime 1100 gives 600 /
                // 300 = 2 passes.
                for (int a = 0; a < (int)(cleartime - 500) / 300f; a++)
                {
                    DrawFade(fade, Matrix.CreateBillboard(model_pos + cameraForward * -40 + new Vector3(0, 700, 0), model_pos + cameraForward * -50 + new Vector3(0, 700, 0), Vector3.Up, null));
                }
                GraphicsDevice.BlendState = BlendState.Opaque;
            }
            if (gameover != 0)
            {
                GraphicsDevice.BlendState = BlendState.AlphaBlend;
                // Game over uses a fixed 10 passes instead of a growing count, so the cover
                // appears at full strength at once.
                for (int a = 0; a < 10; a++)
                {
                    DrawFade(fade, Matrix.CreateBillboard(model_pos + cameraForward * -40 + new Vector3(0, 700, 0), model_pos + cameraForward * -50 + new Vector3(0, 700, 0), Vector3.Up, null));
                }
                GraphicsDevice.BlendState = BlendState.Opaque;
            }

            if (title_screen == 3 || title_screen == 33)
            {
                GraphicsDevice.BlendState = BlendState.AlphaBlend;
                // Screens 3 and 33 get the same fixed 10-pass cover. These two values are also
                // left out of the score header further down, so their own 2D content is drawn over
                // the dimmed scene.
                for (int a = 0; a < 10; a++)
                {
                    DrawFade(fade, Matrix.CreateBillboard(model_pos + cameraForward * -40 + new Vector3(0, 700, 0), model_pos + cameraForward * -50 + new Vector3(0, 700, 0), Vector3.Up, null));
                }
                GraphicsDevice.BlendState = BlendState.Opaque;
            }



            if (main_screen == true && debugtest == true)
            {
                // The picked-triangle view appears only when both main_screen and debugtest are
                // true.
                DrawPickedTriangle();
            }

            // 軌跡
            projectileTrailParticles.SetCamera(view, projection);
            smokePlumeParticles.SetCamera(view, projection);
            // 爆煙
           explosionSmokeParticles.SetCamera(view, projection);
           // 炎
            fireParticles.SetCamera(view, projection);
            // 爆発
            explosionParticles.SetCamera(view, projection);
            // 弾打った時煙
            shootsmokeParticles.SetCamera(view, projection);
            // 打った時の光
            flashlightParticles.SetCamera(view, projection);
            // All seven particle systems receive this frame's view and projection before this
            // call. The base Draw then draws the game's drawable components for the frame. It
            // comes after the 3D scene and before spriteBatch.Begin, so the 2D pass still ends up
            // on top.
            base.Draw(gameTime);

        
            // 2Dを描画するなら必要
            spriteBatch.Begin();

            // The pause panel is drawn when paused and either ActiveGP is above 0, or ActiveGP is
            // 0 with keyctrl true; with ActiveGP 0 and keyctrl false nothing here is drawn. The
            // 400x100 region at y 410 of sprite is the frame reused for panels throughout this
            // method.
            if (((ActiveGP > 0 && paused == true) || (ActiveGP == 0 && keyctrl == true && paused == true)))
            {
                spriteBatch.Draw(sprite, new Vector2(450, 280), new Rectangle(0, 410, 400, 100), Color.White);
                if (onoff_hi == true)
                {
                    // Text is drawn first in black, 2 pixels right and down, and then in white at
                    // the base position, giving a drop shadow. The batch draws in call order, so
                    // the black copy must come first to stay behind. The same pairing repeats for
                    // most strings below. Here PAUSED is drawn only on frames where onoff_hi is
                    // true.
                    spriteBatch.DrawString(font, "PAUSED", new Vector2(602, 324), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "PAUSED", new Vector2(600, 322), new Color(Color.White.ToVector4()));
                }
                // The RESUME and TITLE rows appear only during play with no game over and outside
                // the ending. Each row puts a second 400x100 frame 100 pixels below the previous
                // one.
                if (main_screen == true && gameover == 0 && ending_screen == false)
                {
                    spriteBatch.Draw(sprite, new Vector2(450, 380), new Rectangle(0, 410, 400, 100), Color.White);
                    // In keyboard mode, KeysImage gives the top-left corner of a 48x48 cell in the
                    // keys texture for the bound key. Otherwise a fixed region of ascii is drawn;
                    // both land at the same screen position. The same split between KeysImage and
                    // a fixed region is used wherever a button prompt appears.
                    if (keyctrl == true)
                    {
                        Vector2 v1 = KeysImage(keyStart);
                        spriteBatch.Draw(keys, new Vector2(550, 412), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(ascii, new Vector2(550, 412), new Rectangle(240, 140, 48, 40), Color.White);
                    }
                    spriteBatch.DrawString(font, "RESUME", new Vector2(662, 422), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "RESUME", new Vector2(660, 420), new Color(Color.White.ToVector4()));
                    spriteBatch.Draw(sprite, new Vector2(450, 480), new Rectangle(0, 410, 400, 100), Color.White);
                    if (keyctrl == true)
                    {
                        Vector2 v1 = KeysImage(keyBack);
                        spriteBatch.Draw(keys, new Vector2(550, 512), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(ascii, new Vector2(550, 512), new Rectangle(290, 140, 48, 40), Color.White);
                    }
                    spriteBatch.DrawString(font, "TITLE", new Vector2(662, 522), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "TITLE", new Vector2(660, 520), new Color(Color.White.ToVector4()));                
                }
            }



            // The maker logo shows only while maker_logo_life lies strictly between 0 and 2500. At
            // 0 the title and sky content above and below take over; at 2500 or above neither the
            // logo nor those parts draw.
            if (maker_logo_life > 0 && maker_logo_life < 2500)
            {
                spriteBatch.Draw(maker_logo, new Vector2(370, 275), new Rectangle(0, 0, 540, 170), Color.White);
            }


            // The score and high score header is hidden while the maker logo runs, during key
            // config, and on screens 3, 33 and 5 to 8. Those are the same screens that get the
            // fade cover or the how-to-play pages, so the header never overlaps them. The two
            // labels come from ascii regions, and both numbers are given 8 digits.
            if (maker_logo_life == 0 && keyconfig == false && title_screen != 3 && title_screen != 33 && title_screen != 5 && title_screen != 6 && title_screen != 7 && title_screen != 8)
            {

                // ハイスコア
                spriteBatch.Draw(ascii, new Vector2(50, 20), new Rectangle(0, 50, 102, 40), Color.White);
                NumDraw(190, 20, score, 8);
                spriteBatch.Draw(ascii, new Vector2(502, 20), new Rectangle(103, 50, 77, 40), Color.White);
                NumDraw(600, 20, high, 8);
            }

            if (maker_logo_life == 0)
            {
                if (main_screen == true && ending_screen == false)
                {
                    // ステージ数表示
                    spriteBatch.Draw(ascii, new Vector2(982, 650), new Rectangle(276, 92, 101, 40), Color.White);
                    // The stage number is given a single digit, in the bottom-right corner during
                    // play and outside the ending.
                    NumDraw(1102, 650, stage, 1);

                }
            }

            // ゲーム中
            if (title_screen == 5 || main_screen == true && (miss == 0 && gameover == 0 && clear_screen == 0 && miss == 0))
            {
                // チュートリアルのピピッとメッセージ
                if (paused == false && stage == 1 && tuto > 0)
                {
                    // Because && binds tighter than ||, the block above runs when title_screen is
                    // 5 or when main_screen is true with miss, gameover and clear_screen all 0. So
                    // on how-to-play page 1 the tutorial, compass and reticle parts below can also
                    // draw. The tutorial runs only on stage 1 while not paused and tuto is above
                    // 0. This first frame needs tuto below 14 and tuto_time at most 9999, but each
                    // step test below needs tuto_time strictly below 9999, so at exactly 9999 only
                    // this frame appears.
                    if (tuto < 14 && tuto_time <= 9999)
                    {
                        spriteBatch.Draw(sprite, new Vector2(450, 60), new Rectangle(0, 410, 400, 100), Color.White);
                    }

                    // For the movement steps (tuto below 11), two 200-pixel-wide panels are
                    // assembled from the left and right 100-pixel columns of the frame region.
                    // Pieces 90, 80 and 40 tall are stacked at y 160, 250 and 330, so each panel
                    // spans y 160 to 370. The left panel starts at x 450 and the right one at x
                    // 650. Stick labels appear only in controller mode.
                    if (tuto < 11 && tuto_time < 9999)
                    {
                        spriteBatch.Draw(sprite, new Vector2(450, 160), new Rectangle(0, 410, 100, 90), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(550, 160), new Rectangle(300, 410, 100, 90), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(450, 250), new Rectangle(0, 416, 100, 80), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(550, 250), new Rectangle(300, 416, 100, 80), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(450, 330), new Rectangle(0, 470, 100, 40), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(550, 330), new Rectangle(300, 470, 100, 40), Color.White);

                        spriteBatch.Draw(sprite, new Vector2(650, 160), new Rectangle(0, 410, 100, 90), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(750, 160), new Rectangle(300, 410, 100, 90), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(650, 250), new Rectangle(0, 416, 100, 80), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(750, 250), new Rectangle(300, 416, 100, 80), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(650, 330), new Rectangle(0, 470, 100, 40), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(750, 330), new Rectangle(300, 470, 100, 40), Color.White);
                        if (keyctrl == false) 
                        {
                            spriteBatch.DrawString(font, "L-Stick", new Vector2(510, 170), new Color(Color.White.ToVector4()));
                            spriteBatch.DrawString(font, "R-Stick", new Vector2(710, 170), new Color(Color.White.ToVector4()));
                        }
                    }
                    // Step 1 shows the same 143x143 sprite region on both panels. In keyboard mode
                    // the left panel gets the key bound to keyW through KeysImage, and the right
                    // panel gets the fixed cell in column 6 of keys row 96. Steps 2 to 4 keep this
                    // layout with regions at y 143, 286 and 429, their own bound keys, and fixed
                    // right cells in columns 7, 9 and 8.
                    if (tuto == 1 && tuto_time < 9999)
                    {
                        spriteBatch.DrawString(font, "Forward【前進】", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(480, 205), new Rectangle(400, 0, 143, 143), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(680, 205), new Rectangle(400, 0, 143, 143), Color.White);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyW);
                            spriteBatch.Draw(keys, new Vector2(527, 250), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                            spriteBatch.Draw(keys, new Vector2(727, 250), new Rectangle(0 + 48 * 6, 96, 48, 48), Color.White);
                        }
                    }
                    if (tuto == 2 && tuto_time < 9999)
                    {
                        spriteBatch.DrawString(font, "Backward【後退】", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(480, 205), new Rectangle(400, 143, 143, 143), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(680, 205), new Rectangle(400, 143, 143, 143), Color.White);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyS);
                            spriteBatch.Draw(keys, new Vector2(527, 250), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                            spriteBatch.Draw(keys, new Vector2(727, 250), new Rectangle(0 + 48 * 7, 96, 48, 48), Color.White);
                        }
                    }
                    if (tuto == 3 && tuto_time < 9999)
                    {
                        spriteBatch.DrawString(font, "Right【右】", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(480, 205), new Rectangle(400, 286, 143, 143), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(680, 205), new Rectangle(400, 286, 143, 143), Color.White);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyD);
                            spriteBatch.Draw(keys, new Vector2(527, 250), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                            spriteBatch.Draw(keys, new Vector2(727, 250), new Rectangle(0 + 48 * 9, 96, 48, 48), Color.White);
                        }
                    }
                    if (tuto == 4 && tuto_time < 9999)
                    {
                        spriteBatch.DrawString(font, "Left【左】", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(480, 205), new Rectangle(400, 429, 143, 143), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(680, 205), new Rectangle(400, 429, 143, 143), Color.White);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyA);
                            spriteBatch.Draw(keys, new Vector2(527, 250), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                            spriteBatch.Draw(keys, new Vector2(727, 250), new Rectangle(0 + 48 * 8, 96, 48, 48), Color.White);
                        }
                    }
                    if (tuto == 5 && tuto_time < 9999)
                    {
                        // Steps 5 and 6 mix the images of steps 1 and 2. Step 5 puts the y-0
                        // region and keyW on the left and the y-143 region and column 7 on the
                        // right; step 6 swaps both sides.
                        spriteBatch.DrawString(font, "Turn Right", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.DrawString(font, "【右ターン (超信地旋回する)】", new Vector2(470, 110), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(480, 205), new Rectangle(400, 0, 143, 143), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(680, 205), new Rectangle(400, 143, 143, 143), Color.White);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyW);
                            spriteBatch.Draw(keys, new Vector2(527, 250), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                            spriteBatch.Draw(keys, new Vector2(727, 250), new Rectangle(0 + 48 * 7, 96, 48, 48), Color.White);
                        }
                    }
                    if (tuto == 6 && tuto_time < 9999)
                    {
                        spriteBatch.DrawString(font, "Turn Left", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.DrawString(font, "【左ターン (超信地旋回する)】", new Vector2(470, 110), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(480, 205), new Rectangle(400, 143, 143, 143), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(680, 205), new Rectangle(400, 0, 143, 143), Color.White);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyS);
                            spriteBatch.Draw(keys, new Vector2(527, 250), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                            spriteBatch.Draw(keys, new Vector2(727, 250), new Rectangle(0 + 48 * 6, 96, 48, 48), Color.White);
                        }
                    }
                    if (tuto == 7 && tuto_time < 9999)
                    {
                        // Steps 7 to 10 draw only one panel each: steps 7 and 9 use the left panel
                        // with a KeysImage key, and steps 8 and 10 use the right panel with a
                        // fixed keys cell (columns 6 and 7) and no KeysImage call.
                        spriteBatch.DrawString(font, "It moves forward while curving", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.DrawString(font, "to the right.【右カーブしながら前進】", new Vector2(470, 110), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(480, 205), new Rectangle(400, 0, 143, 143), Color.White);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyW);
                            spriteBatch.Draw(keys, new Vector2(527, 250), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                        }
                    }
                   if (tuto == 8 && tuto_time < 9999)
                    {
                        spriteBatch.DrawString(font, "It moves forward while curving", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.DrawString(font, "to the left.【左カーブしながら前進】", new Vector2(470, 110), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(680, 205), new Rectangle(400, 0, 143, 143), Color.White);
                      if (keyctrl == true)
                      {
                          spriteBatch.Draw(keys, new Vector2(727, 250), new Rectangle(0 + 48 * 6, 96, 48, 48), Color.White);
                      }
                    }
                    if (tuto == 9 && tuto_time < 9999)
                    {
                        spriteBatch.DrawString(font, "It moves backward while curving", new Vector2(460, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.DrawString(font, "to the right.【右カーブしながら後退】", new Vector2(460, 110), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(480, 205), new Rectangle(400, 143, 143, 143), Color.White);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyS);
                            spriteBatch.Draw(keys, new Vector2(527, 250), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                        }
                    }
                    if (tuto == 10 && tuto_time < 9999)
                    {
                        spriteBatch.DrawString(font, "It moves backward while curving", new Vector2(460, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.DrawString(font, "to the left.【左カーブしながら後退】", new Vector2(460, 110), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(680, 205), new Rectangle(400, 143, 143, 143), Color.White);
                        if (keyctrl == true)
                        {
                            spriteBatch.Draw(keys, new Vector2(727, 250), new Rectangle(0 + 48 * 7, 96, 48, 48), Color.White);
                        }
                    }
                    if (tuto == 11 && tuto_time < 9999)
                    {
                        // Steps 11 to 13 swap the stick panels for a single full 400x100 frame at
                        // y 160. Keyboard mode shows the keyLB or keyRB cell, and controller mode
                        // names the trigger in text instead.
                        spriteBatch.DrawString(font, "Jump【真上にジャンプ】", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(450, 160), new Rectangle(0, 410, 400, 100), Color.White);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyLB);
                            spriteBatch.Draw(keys, new Vector2(620, 185), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                        }
                        else
                        {
                            spriteBatch.DrawString(font, "Left Trigger【左トリガー】", new Vector2(470, 180), new Color(Color.White.ToVector4()));
                        }
                    }
                    if (tuto == 12 && tuto_time < 9999)
                    {
                        spriteBatch.DrawString(font, "Shot【通常ショット】", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(450, 160), new Rectangle(0, 410, 400, 100), Color.White);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyRB);
                            spriteBatch.Draw(keys, new Vector2(620, 185), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                        }
                        else
                        {
                            spriteBatch.DrawString(font, "Right Trigger【右トリガー】", new Vector2(470, 180), new Color(Color.White.ToVector4()));
                        }
                    }
                    if (tuto == 13 && tuto_time < 9999)
                    {
                        spriteBatch.DrawString(font, "Jump + Shot【対地ショット】", new Vector2(470, 80), new Color(Color.White.ToVector4()));
                        spriteBatch.Draw(sprite, new Vector2(450, 160), new Rectangle(0, 410, 400, 100), Color.White);
                        if (keyctrl == true)
                        {
                            // For the combined step, the two key cells sit 100 pixels apart (x 580
                            // and 680) with an arrow string between them at x 630.
                            Vector2 v1 = KeysImage(keyLB);
                            spriteBatch.Draw(keys, new Vector2(580, 185), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                            spriteBatch.DrawString(font, " → ", new Vector2(630, 200), new Color(Color.White.ToVector4()));
                            v1 = KeysImage(keyRB);
                            spriteBatch.Draw(keys, new Vector2(680, 185), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                        }
                        else
                        {
                            spriteBatch.DrawString(font, "Left trigger → Right trigger", new Vector2(470, 180), new Color(Color.White.ToVector4()));
                            spriteBatch.DrawString(font, "【左トリガー → 右トリガー】", new Vector2(470, 210), new Color(Color.White.ToVector4()));
                        }
                    }
                    if (tuto_time > 9999)
                    {
                        // Once tuto_time passes 9999, the step content is replaced by this 182x42
                        // sprite region at (550, 330).
                        spriteBatch.Draw(sprite, new Vector2(550, 330), new Rectangle(212, 260, 182, 42), Color.White);
                    }
                }




                if (paused == false)
                {
                    // The 256x256 region is rotated about its centre, since the origin is (128,
                    // 128), so its centre sits at (1140, 140). The angle is model_Y_rot plus two
                    // half turns, which adds one full turn and leaves the same orientation. The
                    // 78x70 region drawn next is not rotated. Both are skipped while paused.
                    spriteBatch.Draw(sprite, new Vector2(1140, 140), new Rectangle(130, 0, 256, 256), Color.White,
                        model_Y_rot + 3.141592f + 3.141592f, new Vector2(128, 128), 1.0f, SpriteEffects.None, 0);
                    spriteBatch.Draw(sprite, new Vector2(1099, 14), new Rectangle(130, 260, 78, 70), Color.White);
                }
                // 照準
                if (paused == false)
                {
                    // When shoot_waittime_b is negative, the reticle region at y 125 is drawn
                    // whatever hp or jump state holds. Otherwise the region at y 0 appears only
                    // with hp above 0, main_screen true and jump_fg above 100. Either 125x125
                    // region is offset by 64, so it sits roughly centred on syojun_pos, and the
                    // 157x40 label goes 62 pixels below that point (-64 + 126).
                    if (shoot_waittime_b < 0)
                    {

                        spriteBatch.Draw(sprite, new Vector2(syojun_pos.X - 64, syojun_pos.Y - 64), new Rectangle(0, 125, 125, 125), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(syojun_pos.X, syojun_pos.Y - 64 + 126), new Rectangle(0, 360, 157, 40), Color.White);
                    }
                    else
                    {
                        if (hp > 0 && main_screen == true && jump_fg > 100)
                        {
                            spriteBatch.Draw(sprite, new Vector2(syojun_pos.X - 64, syojun_pos.Y - 64), new Rectangle(0, 0, 125, 125), Color.White);
                            spriteBatch.Draw(sprite, new Vector2(syojun_pos.X, syojun_pos.Y - 64 + 126), new Rectangle(0, 360, 157, 40), Color.White);
                        }
                    }
                }

                // Each visible enemy bar uses an 88x16 frame whose left edge is 42 pixels left of
                // hp_pos and 52 pixels below it. The fill is inset 4 pixels right and 3 down, and
                // hp_point[a] is used directly as its width in pixels, taken from the 8-pixel
                // strip at y 266.
                for (int a = 0; a < hp_show.Length; a++)
                {
                    if (hp_show[a] == true)
                    {
                        spriteBatch.Draw(sprite, new Vector2(hp_pos[a].X - 42, hp_pos[a].Y - 8 + 60), new Rectangle(0, 250, 88, 16), Color.White);
                        spriteBatch.Draw(sprite, new Vector2(hp_pos[a].X - 42 + 4, hp_pos[a].Y - 8 + 3 + 60), new Rectangle(0, 266, (int)hp_point[a], 8), Color.White);
                    }
                }

            }

            if (show_get1up != 0)
            {
                float ping;
                // The label rises by 0.4 pixels per unit of show_get1up and stops after 100
                // pixels: 150 lifts it 60 pixels, while 250 or more lifts it the full 100.
                ping = (show_get1up * 0.4f);
                if (ping >= 100) { ping = 100; }
                spriteBatch.Draw(ascii, new Vector2(get1up_pos.X - 30, get1up_pos.Y - ping), new Rectangle(230, 0, 61, 42), Color.White);
            }

            if (title_screen == 7 || (main_screen == true && gameover == 0 && ending_screen == false))
            {
                // The energy and lives block shows on how-to-play page 3 and during play without
                // game over or ending. The fill width is (hp / hpmax) * 80, computed in float and
                // then truncated: hp 30 of hpmax 40 gives 60 pixels, and full hp gives 80 inside
                // the 88-pixel frame with a 4-pixel inset.
                spriteBatch.Draw(sprite, new Vector2(128, 640 + 52), new Rectangle(0, 250, 88, 16), Color.White);
                spriteBatch.Draw(sprite, new Vector2(132, 643 + 52), new Rectangle(0, 266, (int)(((float)hp / (float)hpmax) * 80), 8), Color.White);
                spriteBatch.Draw(ascii, new Vector2(136, 590 + 60), new Rectangle(190, 92, 81, 40), Color.White);
                // On how-to-play page 3 a fixed 3 lives is shown as an example. In play a negative
                // zanki is not drawn.
                if (title_screen == 7)
                {
                    NumDraw(200, 590 + 60, 3, 2);
                }
                else
                {
                    if (zanki >= 0) { NumDraw(200, 590 + 60, zanki, 2); }
                }
            }

            if (clear_screen > 0)
            {
                // With clear_screen above 0, ending_screen decides between the final message
                // screen (true) and the per-level clear tally (false).
                if (ending_screen == true)
                {
                    spriteBatch.DrawString(font, "この先は完全版でお楽しみください。", new Vector2(360, 350), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "この先は完全版でお楽しみください。", new Vector2(358, 348), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "You must purchase the full game to continue.", new Vector2(360, 390), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "You must purchase the full game to continue.", new Vector2(358, 388), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "Thank you for playing!", new Vector2(500, 240), new Color(Color.White.ToVector4()));

                    // The credit lines appear once cleartime passes 4000, and the title prompt
                    // once it passes 6000, so the prompt always appears later than the credits.
                    if (cleartime > 4000)
                    {
                        spriteBatch.DrawString(font, "2013,2015 NORTHWIND GAMES STUDIO", new Vector2(342, 612), new Color(Color.Black.ToVector4()));
                        spriteBatch.DrawString(font, "2013,2015 NORTHWIND GAMES STUDIO", new Vector2(340, 610), new Color(Color.White.ToVector4()));
                        spriteBatch.DrawString(font, "http://northwind.example/main/", new Vector2(402, 638), new Color(Color.Black.ToVector4()));
                        spriteBatch.DrawString(font, "http://northwind.example/main/", new Vector2(400, 636), new Color(Color.White.ToVector4()));
                    }


                    if (cleartime > 6000)
                    {
                        // メニューから先に進めるようにする
                        int dil;
                        // dil picks between two rows of the ascii sheet, 58 pixels apart: the row
                        // at y 140 when onoff is false and the one at y 198 when it is true. This
                        // alternates the OK icon in controller mode; keyboard mode shows the keyOk
                        // cell instead.
                        dil = 0;
                        if (onoff == true) { dil = 1; }
                        else { dil = 0; }
                        MsgWindow(892, 615, 1, 1);
                        if (keyctrl == true)
                        {
                            Vector2 v1 = KeysImage(keyOk);
                            spriteBatch.Draw(keys, new Vector2(1110, 630), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(ascii, new Vector2(1110, 630), new Rectangle(0, 140 + (58 * dil), 54, 58), Color.White);
                        }
                        spriteBatch.DrawString(font, "TITLE", new Vector2(1182, 652), new Color(Color.Black.ToVector4()));
                        spriteBatch.DrawString(font, "TITLE", new Vector2(1180, 650), new Color(Color.White.ToVector4()));
                    }
                    
                }
                else
                {
                    // 下の線
                    spriteBatch.Draw(pad, new Vector2(0, 265), new Rectangle(0, 400, 700, 5), Color.White);
                    spriteBatch.Draw(pad, new Vector2(700, 265), new Rectangle(0, 400, 580, 5), Color.White);
                	
                    // The two header regions sit between full-width lines at y 265 and y 330. Each
                    // line is a 700-pixel strip plus a 580-pixel strip starting at x 700, so
                    // together they cover 1280 pixels.
                    spriteBatch.Draw(ascii, new Vector2(560, 280), new Rectangle(276, 92, 100, 40), Color.White);
                    spriteBatch.Draw(ascii, new Vector2(680, 280), new Rectangle(297, 50, 102, 40), Color.White);

                    // 下の線
                    spriteBatch.Draw(pad, new Vector2(0, 330), new Rectangle(0, 400, 700, 5), Color.White);
                    spriteBatch.Draw(pad, new Vector2(700, 330), new Rectangle(0, 400, 580, 5), Color.White);

                    
                    spriteBatch.DrawString(font, "CLEAR BONUS   20000PTS", new Vector2(522, 362), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "CLEAR BONUS   20000PTS", new Vector2(520, 360), new Color(Color.Yellow.ToVector4()));

                    spriteBatch.DrawString(font, "LEVEL SCORE", new Vector2(487, 412), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "LEVEL SCORE", new Vector2(485, 410), new Color(Color.White.ToVector4()));

                    // The level score is given 6 digits, so values above 999999 are clamped first;
                    // for example 1234567 shows as 999999.
                    if (view_stagescore > 999999)
                    { NumDraw(710, 406, 999999, 6); }
                    else
                    { NumDraw(710, 406, view_stagescore, 6); }


                }
            }


            if (main_screen == true)
            {
                // ゲームオーバー時
                if (gameover != 0)
                {       
                    // The game over label and the RETRY/TITLE line are drawn during play only. The
                    // shadow copy of that line sits 2 pixels lower but not sideways.
                    spriteBatch.Draw(ascii, new Vector2(546, 340), new Rectangle(0, 92, 188, 40), Color.White);
                    spriteBatch.DrawString(font, "RETRY                   TITLE", new Vector2(520, 552), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "RETRY                   TITLE", new Vector2(520, 550), new Color(Color.White.ToVector4()));
		     
		    

                    // LBとBの表示
                    int d1, d2;
                    d1 = 0;
                    d2 = 1;
                    // d1 and d2 always differ. With onoff false, OK uses the row at y 140 and
                    // Cancel the row at y 198; with onoff true they swap. So on any frame the two
                    // controller icons show opposite rows. In keyboard mode the keyOk and
                    // keyCancel cells are used instead.
                    if (onoff == true)
                    {
                        d1 = 1; d2 = 0;
                    }
                    if (keyctrl == true)
                    {
                        Vector2 v1 = KeysImage(keyOk);
                        spriteBatch.Draw(keys, new Vector2(440, 540), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(ascii, new Vector2(440, 540), new Rectangle(0, 140 + (58 * d1), 54, 58), Color.White);
                    }
                    if (keyctrl == true)
                    {
                        Vector2 v1 = KeysImage(keyCancel);
                        spriteBatch.Draw(keys, new Vector2(670, 540), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(ascii, new Vector2(670, 540), new Rectangle(54, 140 + (58 * d2), 54, 58), Color.White);
                    }
                }
            }


            // The title screen draws only after the maker logo has finished and title_screen is 1.
            // The logo and credit lines are hidden while key config is open, but the version
            // string is drawn in both modes.
            if (maker_logo_life == 0 && title_screen == 1)
            {
                // タイトル
                if (keyconfig == false)
                {
                    spriteBatch.Draw(title, new Vector2(338, 200), new Rectangle(0, 0, 604, 256), Color.White);
                    spriteBatch.DrawString(font, "2013,2015 NORTHWIND GAMES STUDIO", new Vector2(342, 612), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "2013,2015 NORTHWIND GAMES STUDIO", new Vector2(340, 610), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "http://northwind.example/main/", new Vector2(402, 638), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "http://northwind.example/main/", new Vector2(400, 636), new Color(Color.White.ToVector4()));
                }
                spriteBatch.DrawString(font, "Ver. 1.1", new Vector2(1137, 682), new Color(Color.Black.ToVector4()));
                spriteBatch.DrawString(font, "Ver. 1.1", new Vector2(1135, 680), new Color(Color.Gray.ToVector4()));
              

                int d1, d2;
                d1 = 0;
                d2 = 1;
                if (onoff == true)
                {
                    d1 = 1; d2 = 0;
                }



                // v1 is computed here for the start key and used by the normal title menu. The key
                // config branch overwrites v1 before each of its own uses.
                Vector2 v1 = KeysImage(keyStart);
                if (keyconfig == false)
                {
                    // The Key Config button is built from two menu_back slices: the left 190
                    // pixels from x 0, and a 160-pixel piece from x 32 starting where the first
                    // ends at x 1150. The fixed cell in column 9 of keys row 48 marks it.
                    spriteBatch.Draw(menu_back, new Vector2(960, 000), new Rectangle(0, 92, 190, 90), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(1150, 000), new Rectangle(32, 92, 160, 90), Color.White);
                    spriteBatch.Draw(keys, new Vector2(990, 16), new Rectangle(0 + 48 * 9, 48, 48, 48), Color.White);
                    spriteBatch.DrawString(font, "Key Config", new Vector2(1052, 32), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "Key Config", new Vector2(1050, 30), new Color(Color.White.ToVector4()));

                    {
                        spriteBatch.Draw(keys, new Vector2(500, 420), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                        spriteBatch.Draw(ascii, new Vector2(570, 426), new Rectangle(240, 140, 48, 40), Color.White);
                        // Runs of spaces inside these strings leave room for the icons drawn
                        // between the slash and the caption.
                        spriteBatch.DrawString(font, "/         GAME START", new Vector2(557, 432), new Color(Color.Black.ToVector4()));
                        spriteBatch.DrawString(font, "/         GAME START", new Vector2(555, 430), new Color(Color.White.ToVector4()));
                    }
                    v1 = KeysImage(keyCancel);

                    spriteBatch.Draw(keys, new Vector2(360, 520), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    spriteBatch.DrawString(font, "/", new Vector2(417, 532), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "/", new Vector2(415, 530), new Color(Color.White.ToVector4()));
                    // The HOW TO PLAY row uses d2, so its controller icon alternates with onoff in
                    // the same way as the cancel icons elsewhere.
                    spriteBatch.Draw(ascii, new Vector2(430, 520), new Rectangle(54, 140 + (58 * d2), 54, 58), Color.White);
                    spriteBatch.DrawString(font, "HOW TO PLAY", new Vector2(512, 532), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "HOW TO PLAY", new Vector2(510, 530), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "(Official Website)", new Vector2(497, 557), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "(Official Website)", new Vector2(495, 555), new Color(Color.White.ToVector4()));                
                    v1 = KeysImage(keyBack);
                    spriteBatch.Draw(keys, new Vector2(740, 520), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    spriteBatch.Draw(ascii, new Vector2(810, 526), new Rectangle(290, 140, 48, 40), Color.White);
                    spriteBatch.DrawString(font, "/        QUIT", new Vector2(797, 532), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "/        QUIT", new Vector2(795, 530), new Color(Color.White.ToVector4()));

                }

                if (keyconfig == true)
                {
                    //コンフィグ画面

                    // 枠線描画
                    drawLine(0, 40, 960, 40, Color.White);

                    // The top-right box is two bands: a 110-pixel band at y 0 and a 90-pixel band
                    // at y 110, so it reaches y 200. Lines at y 70 and y 130 divide it into the
                    // Close, Arrow Keys and Remove rows.
                    spriteBatch.Draw(menu_back, new Vector2(960, 000), new Rectangle(0, 36, 190, 110), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(1150, 000), new Rectangle(32, 36, 160, 110), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(960, 110), new Rectangle(0, 92, 190, 90), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(1150, 110), new Rectangle(32, 92, 160, 90), Color.White);

                    drawLine(962, 70, windowWidth, 70, Color.White);
                    drawLine(962, 130, windowWidth, 130, Color.White);
                	
                	
                    // The main table is assembled from menu_back slices. The left piece is 190
                    // wide from x 0, the middle pieces are 160 wide from x 32, and the right cap
                    // is 36 wide from x 190. Source y 0, 36 and 146 give the top, middle and
                    // bottom edges. The bands sit at y 300, 440, 550 and 630 with heights 140,
                    // 110, 80 and 36, so each starts where the previous ends (300 + 140 = 440, and
                    // so on) and the table spans x 130 to 996 and y 300 to 666.
                    spriteBatch.Draw(menu_back, new Vector2(130, 300), new Rectangle(0, 0, 190, 140), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(320, 300), new Rectangle(32, 0, 160, 140), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(480, 300), new Rectangle(32, 0, 160, 140), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(640, 300), new Rectangle(32, 0, 160, 140), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(800, 300), new Rectangle(32, 0, 160, 140), Color.White); 
                    spriteBatch.Draw(menu_back, new Vector2(960, 300), new Rectangle(190, 0, 36, 140), Color.White); 	


                    spriteBatch.Draw(menu_back, new Vector2(130, 440), new Rectangle(0, 36, 190, 110), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(320, 440), new Rectangle(32, 36, 160, 110), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(480, 440), new Rectangle(32, 36, 160, 110), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(640, 440), new Rectangle(32, 36, 160, 110), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(800, 440), new Rectangle(32, 36, 160, 110), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(960, 440), new Rectangle(190, 36, 36, 110), Color.White);


                    spriteBatch.Draw(menu_back, new Vector2(130, 550), new Rectangle(0, 36, 190, 80), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(320, 550), new Rectangle(32, 36, 160, 80), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(480, 550), new Rectangle(32, 36, 160, 80), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(640, 550), new Rectangle(32, 36, 160, 80), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(800, 550), new Rectangle(32, 36, 160, 80), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(960, 550), new Rectangle(190, 36, 36, 80), Color.White);

                    spriteBatch.Draw(menu_back, new Vector2(130, 630), new Rectangle(0, 146, 190, 36), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(320, 630), new Rectangle(32, 146, 160, 36), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(480, 630), new Rectangle(32, 146, 160, 36), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(640, 630), new Rectangle(32, 146, 160, 36), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(800, 630), new Rectangle(32, 146, 160, 36), Color.White);
                    spriteBatch.Draw(menu_back, new Vector2(960, 630), new Rectangle(190, 146, 36, 36), Color.White);




                    // 枠線描画
                    drawLine(132, 340, 994, 340, Color.White);
                    // The horizontal line at y 340 separates the column headers. The vertical line
                    // at x 550 splits the table into the left stick-and-trigger column and the
                    // right button column.
                    drawLine(550, 302, 550, 666, Color.White);



                    // 枠内表示
                    spriteBatch.Draw(keys, new Vector2(990, 16), new Rectangle(0 + 48 * 9, 48, 48, 48), Color.White);
                    // The right stick entries use fixed keys cells in row 96 (columns 6, 8, 9 and
                    // 7), not KeysImage lookups, and are captioned in red as not customizable.
                    spriteBatch.DrawString(font, "RightStick", new Vector2(1060, 395), new Color(Color.White.ToVector4()));
                    spriteBatch.Draw(keys, new Vector2(1100, 450), new Rectangle(0 + 48 * 6, 96, 48, 48), Color.White);
                    spriteBatch.Draw(keys, new Vector2(1052, 498), new Rectangle(0 + 48 * 8, 96, 48, 48), Color.White);
                    spriteBatch.Draw(keys, new Vector2(1148, 498), new Rectangle(0 + 48 * 9, 96, 48, 48), Color.White);
                    spriteBatch.Draw(keys, new Vector2(1100, 546), new Rectangle(0 + 48 * 7, 96, 48, 48), Color.White);
                    spriteBatch.DrawString(font, "Not Custmize", new Vector2(1050, 420), new Color(Color.Red.ToVector4()));

                    spriteBatch.DrawString(font, "Close", new Vector2(1052, 32), new Color(Color.Black.ToVector4()));
                    // The Close shadow is always drawn; its top copy is white while
                    // keyconfig_return is true and gray otherwise.
                    if (keyconfig_return == true) { spriteBatch.DrawString(font, "Close", new Vector2(1050, 30), new Color(Color.White.ToVector4())); }
                    else { spriteBatch.DrawString(font, "Close", new Vector2(1050, 30), new Color(Color.Gray.ToVector4())); }

                    spriteBatch.DrawString(font, "Arrow Keys", new Vector2(992, 75), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "Arrow Keys", new Vector2(990, 73), new Color(Color.White.ToVector4()));

                    spriteBatch.DrawString(font, "[↑][↓][←][→] Move", new Vector2(992, 100), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "[↑][↓][←][→] Move", new Vector2(990, 98), new Color(Color.White.ToVector4()));

                    spriteBatch.Draw(keys, new Vector2(990, 136), new Rectangle(0 + 48 * 3, 96, 48, 48), Color.White);
                    spriteBatch.DrawString(font, "Remove (キーを外す)", new Vector2(1052, 152), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "Remove (キーを外す)", new Vector2(1050, 150), new Color(Color.White.ToVector4()));
                	
                    spriteBatch.DrawString(font, "Key Config", new Vector2(22, 12), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "Key Config", new Vector2(20, 10), new Color(Color.White.ToVector4()));


                    // The keyboard diagram is layered. A blank tile (column 0 of row 96) is drawn
                    // first at every position, then the labelled tile over it, then a red dot
                    // where the matching selkeysOLD entry is true. Entries 0 to 18 are all read,
                    // so selkeysOLD needs at least 19 elements.
                    spriteBatch.Draw(keys, new Vector2(190, 49), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);

                    spriteBatch.Draw(keys, new Vector2(248, 49), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);
                    spriteBatch.Draw(keys, new Vector2(296, 49), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);
                    spriteBatch.Draw(keys, new Vector2(344, 49), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);
                    spriteBatch.Draw(keys, new Vector2(388, 49), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);
                    spriteBatch.Draw(keys, new Vector2(354, 251), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);

                    spriteBatch.Draw(keys, new Vector2(157, 198), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);
                    spriteBatch.Draw(keys, new Vector2(695, 198), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);

                    spriteBatch.Draw(keys, new Vector2(685, 150), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);

                    int i = 0;

                    spriteBatch.Draw(keys, new Vector2(190, 49), new Rectangle(0 + 48 * 2, 48, 48, 48), Color.White);
                    if (selkeysOLD[12] == true) { spriteBatch.DrawString(font, "●", new Vector2(190, 49), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(248, 49), new Rectangle(0 + 48 * 5, 48, 48, 48), Color.White);
                    if (selkeysOLD[15] == true) { spriteBatch.DrawString(font, "●", new Vector2(248, 49), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(296, 49), new Rectangle(0 + 48 * 6, 48, 48, 48), Color.White);
                    if (selkeysOLD[16] == true) { spriteBatch.DrawString(font, "●", new Vector2(296, 49), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(344, 49), new Rectangle(0 + 48 * 7, 48, 48, 48), Color.White);
                    if (selkeysOLD[17] == true) { spriteBatch.DrawString(font, "●", new Vector2(344, 49), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(388, 49), new Rectangle(0 + 48 * 8, 48, 48, 48), Color.White);
                    if (selkeysOLD[18] == true) { spriteBatch.DrawString(font, "●", new Vector2(388, 49), Color.Red); }

                	
                    // Three rows of ten blank tiles, 48 pixels apart horizontally and vertically,
                    // each row shifted 10 pixels right of the one above (x 190, 200 and 210).
                    for (i = 0; i < 10; i++)
                    {
                        spriteBatch.Draw(keys, new Vector2(190 + (i * 48), 102), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);
                        spriteBatch.Draw(keys, new Vector2(200 + (i * 48), 150), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);
                        spriteBatch.Draw(keys, new Vector2(210 + (i * 48), 198), new Rectangle(0 + 48 * 0, 96, 48, 48), Color.White);
                    }
                    spriteBatch.Draw(keys, new Vector2(238, 102), new Rectangle(0 + 48 * 7, 0, 48, 48), Color.White);
                    if (selkeysOLD[7] == true) { spriteBatch.DrawString(font, "●", new Vector2(238, 102), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(200, 150), new Rectangle(0 + 48 * 0, 0, 48, 48), Color.White);
                    if (selkeysOLD[0] == true) { spriteBatch.DrawString(font, "●", new Vector2(200, 150), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(248, 150), new Rectangle(0 + 48 * 6, 0, 48, 48), Color.White);
                    if (selkeysOLD[6] == true) { spriteBatch.DrawString(font, "●", new Vector2(248, 150), Color.Red); }

                    spriteBatch.Draw(keys, new Vector2(296, 150), new Rectangle(0 + 48 * 3, 0, 48, 48), Color.White);
                    if (selkeysOLD[3] == true) { spriteBatch.DrawString(font, "●", new Vector2(296, 150), Color.Red); }

                    spriteBatch.Draw(keys, new Vector2(210, 198), new Rectangle(0 + 48 * 9, 0, 48, 48), Color.White);
                    if (selkeysOLD[9] == true) { spriteBatch.DrawString(font, "●", new Vector2(210, 198), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(258, 198), new Rectangle(0 + 48 * 8, 0, 48, 48), Color.White);
                    if (selkeysOLD[8] == true) { spriteBatch.DrawString(font, "●", new Vector2(258, 198), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(306, 198), new Rectangle(0 + 48 * 2, 0, 48, 48), Color.White);
                    if (selkeysOLD[2] == true) { spriteBatch.DrawString(font, "●", new Vector2(306, 198), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(402, 198), new Rectangle(0 + 48 * 1, 0, 48, 48), Color.White);
                    if (selkeysOLD[1] == true) { spriteBatch.DrawString(font, "●", new Vector2(402, 198), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(450, 198), new Rectangle(0 + 48 * 5, 0, 48, 48), Color.White);
                    if (selkeysOLD[5] == true) { spriteBatch.DrawString(font, "●", new Vector2(450, 198), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(498, 198), new Rectangle(0 + 48 * 4, 0, 48, 48), Color.White);
                    if (selkeysOLD[4] == true) { spriteBatch.DrawString(font, "●", new Vector2(494, 198), Color.Red); }


                    spriteBatch.Draw(keys, new Vector2(354, 251), new Rectangle(0 + 48 * 0, 48, 48, 48), Color.White);
                    if (selkeysOLD[10] == true) { spriteBatch.DrawString(font, "●", new Vector2(354, 251), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(157, 198), new Rectangle(0 + 48 * 3, 48, 48, 48), Color.White);
                    if (selkeysOLD[13] == true) { spriteBatch.DrawString(font, "●", new Vector2(157, 198), Color.Red); }
                    spriteBatch.Draw(keys, new Vector2(695, 198), new Rectangle(0 + 48 * 4, 48, 48, 48), Color.White);
                    if (selkeysOLD[14] == true) { spriteBatch.DrawString(font, "●", new Vector2(695, 198), Color.Red); }

                    spriteBatch.Draw(keys, new Vector2(685, 150), new Rectangle(0 + 48 * 1, 48, 48, 48), Color.White);
                    if (selkeysOLD[11] == true) { spriteBatch.DrawString(font, "●", new Vector2(685, 150), Color.Red); }

                    // The header string is drawn once per table column, at x 170 and x 570, so
                    // both halves get the same captions.
                    spriteBatch.DrawString(font, "Controller              Keyboard", new Vector2(172, 312), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "Controller              Keyboard", new Vector2(170, 310), new Color(Color.Yellow.ToVector4()));
                    spriteBatch.DrawString(font, "Controller              Keyboard", new Vector2(572, 312), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "Controller              Keyboard", new Vector2(570, 310), new Color(Color.Yellow.ToVector4()));
                    // The left column lists the rebindable movement and jump entries at y 350 +
                    // 50n, each with its bound key's cell at x 450. The right column does the same
                    // for Select, Cancel, Start, Back and Shot, with controller icons at x 600 and
                    // key cells at x 850.
                    spriteBatch.DrawString(font, "LeftStick.Up", new Vector2(202, 352), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "LeftStick.Up", new Vector2(200, 350), new Color(Color.White.ToVector4()));
                    v1 = KeysImage(keyW);
                    spriteBatch.Draw(keys, new Vector2(450, 350), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    spriteBatch.DrawString(font, "LeftStick.Down", new Vector2(202, 402), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "LeftStick.Down", new Vector2(200, 400), new Color(Color.White.ToVector4()));
                    v1 = KeysImage(keyS);
                    spriteBatch.Draw(keys, new Vector2(450, 400), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    spriteBatch.DrawString(font, "LeftStick.Left", new Vector2(202, 452), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "LeftStick.Left", new Vector2(200, 450), new Color(Color.White.ToVector4()));
                    v1 = KeysImage(keyA);
                    spriteBatch.Draw(keys, new Vector2(450, 450), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    spriteBatch.DrawString(font, "LeftStick.Right", new Vector2(202, 502), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "LeftStick.Right", new Vector2(200, 500), new Color(Color.White.ToVector4()));
                    v1 = KeysImage(keyD);
                    spriteBatch.Draw(keys, new Vector2(450, 500), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    spriteBatch.DrawString(font, "LT", new Vector2(202, 552), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "LT", new Vector2(200, 550), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "  / Jump", new Vector2(202, 577), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "  / Jump", new Vector2(200, 575), new Color(Color.White.ToVector4()));
                    v1 = KeysImage(keyLB);
                    spriteBatch.Draw(keys, new Vector2(450, 550), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);

                    spriteBatch.Draw(ascii, new Vector2(600, 350), new Rectangle(0, 140, 54, 58), Color.White);
                    spriteBatch.DrawString(font, "         Select", new Vector2(602, 362), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "         Select", new Vector2(600, 360), new Color(Color.White.ToVector4()));
                    v1 = KeysImage(keyOk);
                    spriteBatch.Draw(keys, new Vector2(850, 350), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    spriteBatch.Draw(ascii, new Vector2(600, 400), new Rectangle(54, 140, 54, 58), Color.White);
                    spriteBatch.DrawString(font, "         Cancel", new Vector2(602, 412), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "         Cancel", new Vector2(600, 410), new Color(Color.White.ToVector4()));
                    v1 = KeysImage(keyCancel);
                    spriteBatch.Draw(keys, new Vector2(850, 400), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);

                    spriteBatch.Draw(ascii, new Vector2(600, 460), new Rectangle(240, 140, 48, 40), Color.White);
                    spriteBatch.DrawString(font, "         Start", new Vector2(602, 462), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "         Start", new Vector2(600, 460), new Color(Color.White.ToVector4()));
                    v1 = KeysImage(keyStart);
                    spriteBatch.Draw(keys, new Vector2(850, 450), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    spriteBatch.Draw(ascii, new Vector2(600, 510), new Rectangle(290, 140, 48, 40), Color.White);
                    spriteBatch.DrawString(font, "         Back", new Vector2(602, 512), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "         Back", new Vector2(600, 510), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "         (Title) QUIT", new Vector2(602, 537), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "         (Title) QUIT", new Vector2(600, 535), new Color(Color.White.ToVector4()));
                    v1 = KeysImage(keyBack);
                    spriteBatch.Draw(keys, new Vector2(850, 500), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    spriteBatch.DrawString(font, "RT", new Vector2(602, 562), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "RT", new Vector2(600, 560), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "  / Shot", new Vector2(602, 587), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "  / Shot", new Vector2(600, 585), new Color(Color.White.ToVector4()));
                    v1 = KeysImage(keyRB);
                    spriteBatch.Draw(keys, new Vector2(850, 550), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);

                    // 矢印
                    float drx = 380;
                    // keyconfig_yazi values 0 to 4 point into the left column at x 380, row y 350
                    // + 50 * value. Values above 4 move to x 780 and use value - 5 as the row. For
                    // example 2 lands at (380, 450), beside LeftStick.Left, and 7 lands at (780,
                    // 450), beside Start. d1 nudges the arrow 15 pixels right while onoff is true.
                    float dry = 0;
                    dry = keyconfig_yazi;
                    if (keyconfig_yazi > 4)
                    {
                        drx = 380 + 400;
                        dry = keyconfig_yazi - 5;
                    }
                    spriteBatch.Draw(keys, new Vector2(drx + d1 * 15, 350 + dry * 50), new Rectangle(48, 96, 96, 96), Color.White);
                }
            }




            // メニュー関連
            if (title_screen == 2 || title_screen == 12)
            {
                // Screen 2 and screen 12 share this menu; they differ only in the caption of the
                // cancel button further down.
                int d1, d2;
                d1 = 0;
                d2 = 1;
                if (onoff == true)
                {
                    d1 = 1; d2 = 0;
                }

                  // title_menuscroll is subtracted from every item's x, so all four entries slide
                  // left together as it grows; for example 100 moves them from x 640 to 540.
                  spriteBatch.DrawString(font, "TUTORIAL   チュートリアル", new Vector2(640 - title_menuscroll + 2, 322), new Color(Color.Black.ToVector4()));
                  spriteBatch.DrawString(font, "TUTORIAL   チュートリアル", new Vector2(640 - title_menuscroll, 320), new Color(Color.White.ToVector4()));
               
                  spriteBatch.DrawString(font, "NEW GAME", new Vector2(640 - title_menuscroll + 2, 382), new Color(Color.Black.ToVector4()));
                  spriteBatch.DrawString(font, "NEW GAME", new Vector2(640 - title_menuscroll, 380), new Color(Color.White.ToVector4()));

                  spriteBatch.DrawString(font, "LOAD", new Vector2(640 - title_menuscroll + 2, 442), new Color(Color.Black.ToVector4()));
                  spriteBatch.DrawString(font, "LOAD", new Vector2(640 - title_menuscroll, 440), new Color(Color.White.ToVector4()));

                  spriteBatch.DrawString(font, "OPTION", new Vector2(640 - title_menuscroll + 2, 502), new Color(Color.Black.ToVector4()));
                  spriteBatch.DrawString(font, "OPTION", new Vector2(640 - title_menuscroll, 500), new Color(Color.White.ToVector4()));
                  
                  

                 // The message window is drawn inside the open batch, before the button icons at x
                 // 920 (OK) and x 1110 (cancel), so the icons land on top of it.
                 MsgWindow(892, 615, 1, 1);

		        if (keyctrl == true)
		        {
                    Vector2 v1 = KeysImage(keyOk);
                    spriteBatch.Draw(keys, new Vector2(920, 630), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                }
		        else
		        {
                    spriteBatch.Draw(ascii, new Vector2(920, 630), new Rectangle(0, 140 + (58 * d1), 54, 58), Color.White);
                }
                    spriteBatch.DrawString(font, "SELECT", new Vector2(992, 652), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "SELECT", new Vector2(990, 650), new Color(Color.White.ToVector4()));
			  
		        if (keyctrl == true)
		        {
                    Vector2 v1 = KeysImage(keyCancel);
                    spriteBatch.Draw(keys, new Vector2(1110, 630), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                }
		        else
		        {
                    spriteBatch.Draw(ascii, new Vector2(1110, 630), new Rectangle(54, 140 + (58 * d2), 54, 58), Color.White);
                }

                // Cancel is labelled TITLE on screen 2 and BACK on screen 12.
                if(title_screen == 2)
			    {
					// タイトル画面
                    spriteBatch.DrawString(font, "TITLE", new Vector2(1182, 652), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "TITLE", new Vector2(1180, 650), new Color(Color.White.ToVector4()));
				}
				if(title_screen == 12)
				{
					// おぷしょん
					
                    spriteBatch.DrawString(font, "BACK", new Vector2(1182, 652), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "BACK", new Vector2(1180, 650), new Color(Color.White.ToVector4()));
					
				}
                  
                  // The pointer's y is 320 + 60 * select_titlemenu, which matches the item rows at
                  // 320, 380, 440 and 500; for example 2 points at LOAD. d1 shifts it 8 pixels
                  // right on alternate states of onoff.
                  spriteBatch.Draw(sprite, new Vector2(514 + d1 * 8, 320 + 60 * select_titlemenu), 
                  new Rectangle(0, 280, 122, 70), Color.White);
            }

            if (title_screen == 3)
            {
                int d1, d2;
                d1 = 0;
                d2 = 1;
                if (onoff == true)
                {
                    d1 = 1; d2 = 0;
                }
                float alpx;

                // オプション
                spriteBatch.DrawString(font, "OPTION", new Vector2(582, 142), new Color(Color.Black.ToVector4()));
                spriteBatch.DrawString(font, "OPTION", new Vector2(580, 140), new Color(Color.White.ToVector4()));
                
                spriteBatch.DrawString(font, "SE Volume", new Vector2(322, 292), new Color(Color.Black.ToVector4()));
                spriteBatch.DrawString(font, "SE Volume", new Vector2(320, 290), new Color(Color.White.ToVector4()));
                spriteBatch.Draw(sprite, new Vector2(700, 290), new Rectangle(0, 570, 220, 21), Color.White);
                // Each volume fill is (volume / 10) * 200 pixels wide, computed in float and inset
                // 10 pixels inside a 220-pixel frame. Volume 5 gives 100 pixels, 7 gives 140, and
                // 10 fills the full 200.
                alpx = (option_vol / 10.0f) * 200;
                spriteBatch.Draw(sprite, new Vector2(710, 296), new Rectangle(0, 592, (int)alpx, 9), Color.White);

                spriteBatch.DrawString(font, "BGM Volume", new Vector2(322, 352), new Color(Color.Black.ToVector4()));
                spriteBatch.DrawString(font, "BGM Volume", new Vector2(320, 350), new Color(Color.White.ToVector4()));
                spriteBatch.Draw(sprite, new Vector2(700, 350), new Rectangle(0, 570, 220, 21), Color.White);
                alpx = (option_bgm_vol / 10.0f) * 200;
                spriteBatch.Draw(sprite, new Vector2(710, 356), new Rectangle(0, 592, (int)alpx, 9), Color.White);

                // メニューから先に進めるようにする
				MsgWindow(892, 615, 1, 1);
				
		        // Keyboard mode shows the keyA and keyD cells flanked by arrows. Controller mode
		        // shows one fixed 35x37 image with a single arrow that switches sides with onoff:
		        // left when true, right when false.
		        if (keyctrl == true)
		        {
                    Vector2 v1 = KeysImage(keyA);
                    spriteBatch.Draw(keys, new Vector2(950, 630), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    v1 = KeysImage(keyD);
                    spriteBatch.Draw(keys, new Vector2(998, 630), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                    spriteBatch.DrawString(font, "←", new Vector2(912, 642), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "→", new Vector2(1055, 642), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "←", new Vector2(910, 640), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "→", new Vector2(1053, 640), new Color(Color.White.ToVector4()));
                }
                else
                {
                    spriteBatch.Draw(sprite, new Vector2(960, 640), new Rectangle(170, 360, 35, 37), Color.White);	
                    if(onoff == true)
                    {
	                   spriteBatch.DrawString(font, "←", new Vector2(922, 642), new Color(Color.Black.ToVector4()));
	                   spriteBatch.DrawString(font, "←", new Vector2(920, 640), new Color(Color.White.ToVector4()));
                    }
                    if(onoff == false)
                    {
	                   spriteBatch.DrawString(font, "→", new Vector2(1002, 642), new Color(Color.Black.ToVector4()));
	                   spriteBatch.DrawString(font, "→", new Vector2(1000, 640), new Color(Color.White.ToVector4()));
	                }
                }
 
		        if (keyctrl == true)
		        {
                   Vector2 v1 = KeysImage(keyCancel);
                   spriteBatch.Draw(keys, new Vector2(1110, 630), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                }
		        else
		        {
                   spriteBatch.Draw(ascii, new Vector2(1110, 630), new Rectangle(54, 140 + (58 * d2), 54, 58), Color.White);
                }
                   spriteBatch.DrawString(font, "BACK", new Vector2(1182, 652), new Color(Color.Black.ToVector4()));
                   spriteBatch.DrawString(font, "BACK", new Vector2(1180, 650), new Color(Color.White.ToVector4()));
                 

                  // The pointer's y is 290 + 60 * option_yubi_y, so 0 points at the SE Volume row
                  // (y 290) and 1 at the BGM Volume row (y 350). d1 shifts it 14 pixels right.
                  spriteBatch.Draw(sprite, new Vector2(190 + d1 * 14, 290 + 60 * option_yubi_y),
                  new Rectangle(0, 280, 122, 70), Color.White);

            }

            if (title_screen == 33)
            {
                // Screen 33 shows a 300x60 sprite region at (490, 330) between two full-width
                // lines at y 325 and y 390, over the 10-pass fade drawn earlier.
                spriteBatch.Draw(pad, new Vector2(0, 325), new Rectangle(0, 400, 700, 5), Color.White);
                spriteBatch.Draw(pad, new Vector2(700, 325), new Rectangle(0, 400, 580, 5), Color.White);
                spriteBatch.Draw(sprite, new Vector2(490, 330), new Rectangle(0, 510, 300, 60), Color.White);
                spriteBatch.Draw(pad, new Vector2(0, 390), new Rectangle(0, 400, 700, 5), Color.White);
                spriteBatch.Draw(pad, new Vector2(700, 390), new Rectangle(0, 400, 580, 5), Color.White);
            }




            if (title_screen == 4)
            {
                int d1, d2;
                d1 = 0;
                d2 = 1;
                if (onoff == true)
                {
                    d1 = 1; d2 = 0;
                }
                else
                {
                    d1 = 0; d2 = 1;
                }
                // ステージ選択
                spriteBatch.DrawString(font, "LEVEL", new Vector2(382, 166), new Color(Color.Black.ToVector4()));
                spriteBatch.DrawString(font, "LEVEL", new Vector2(380, 164), new Color(Color.White.ToVector4()));

                // Three red copies one pixel apart (x 708 to 710) thicken the BEST SCORE caption;
                // none of them is a black shadow.
                spriteBatch.DrawString(font, "  BEST SCORE  ", new Vector2(710, 164), new Color(Color.Red.ToVector4()));
                spriteBatch.DrawString(font, "  BEST SCORE  ", new Vector2(709, 164), new Color(Color.Red.ToVector4()));
                spriteBatch.DrawString(font, "  BEST SCORE  ", new Vector2(708, 164), new Color(Color.Red.ToVector4()));
                spriteBatch.Draw(pad, new Vector2(290, 205), new Rectangle(0, 400, 700, 5), Color.White);
                // One row per reached level: a from 0 to highstage - 1 at y 220 + 50a, showing a +
                // 1 as the level and bestscore[a] in 7 digits. For example a = 2 shows level 3 at
                // y 320. highstage 0 draws no rows, and bestscore needs at least highstage
                // entries.
                for (int a = 0; a < highstage; a++)
                {
                	NumDraw(394, 220 + a * 50, a + 1, 1);
                	
                	NumDraw(690, 220 + a * 50, bestscore[a], 7);
                }
                // メニューから先に進めるようにする
                MsgWindow(892, 615, 1, 1);

                if (keyctrl == true)
                {
                    Vector2 v1 = KeysImage(keyOk);
                    spriteBatch.Draw(keys, new Vector2(920, 630), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                }
                else
                {
                    spriteBatch.Draw(ascii, new Vector2(920, 630), new Rectangle(0, 140 + (58 * d1), 54, 58), Color.White);
                }
                spriteBatch.DrawString(font, "SELECT", new Vector2(992, 652), new Color(Color.Black.ToVector4()));
                spriteBatch.DrawString(font, "SELECT", new Vector2(990, 650), new Color(Color.White.ToVector4()));
                if (keyctrl == true)
                {
                    Vector2 v1 = KeysImage(keyCancel);
                    spriteBatch.Draw(keys, new Vector2(1110, 630), new Rectangle((int)v1.X, (int)v1.Y, 48, 48), Color.White);
                }
                else
                {
                    spriteBatch.Draw(ascii, new Vector2(1110, 630), new Rectangle(54, 140 + (58 * d2), 54, 58), Color.White);
                }
                spriteBatch.DrawString(font, "BACK", new Vector2(1182, 652), new Color(Color.Black.ToVector4()));
                spriteBatch.DrawString(font, "BACK", new Vector2(1180, 650), new Color(Color.White.ToVector4()));

                // The pointer's y, 220 + 50 * select_titlemenu, uses the same row spacing as the
                // level list, so selection 2 sits on the level 3 row.
                spriteBatch.Draw(sprite, new Vector2(288 + d1 * 8, 220 + 50 * select_titlemenu),
                new Rectangle(0, 280, 122, 70), Color.White);

            }





            // Pages 5 to 8 of how-to-play share the header and page counter. The sky and score
            // header are turned off for these values (the title_screen tests at the sky and header
            // blocks), so the pages draw over the scene without them.
            if (title_screen == 5 || title_screen == 6 || title_screen == 7 || title_screen == 8)
            {
                int d1, d2;
                d1 = 0;
                d2 = 1;
                if (onoff == true)
                {
                    d1 = 1; d2 = 0;
                }
                else
                {
                    d1 = 0; d2 = 1;
                }

                spriteBatch.DrawString(font, "HOW TO PLAY", new Vector2(130, 74), new Color(Color.Black.ToVector4()));
                spriteBatch.DrawString(font, "HOW TO PLAY", new Vector2(128, 72), new Color(Color.White.ToVector4()));

                if (title_screen == 5)
                {
                    spriteBatch.DrawString(font, "( 1 / 4 )", new Vector2(410, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "( 1 / 4 )", new Vector2(408, 72), new Color(Color.White.ToVector4()));
                }
                if (title_screen == 6)
                {

                    spriteBatch.DrawString(font, "( 2 / 4 )", new Vector2(410, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "( 2 / 4 )", new Vector2(408, 72), new Color(Color.White.ToVector4()));
                }
                if (title_screen == 7)
                {

                    spriteBatch.DrawString(font, "( 3 / 4 )", new Vector2(410, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "( 3 / 4 )", new Vector2(408, 72), new Color(Color.White.ToVector4()));
                }
                if (title_screen == 8)
                {
                    spriteBatch.DrawString(font, "( 4 / 4 )", new Vector2(410, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "( 4 / 4 )", new Vector2(408, 72), new Color(Color.White.ToVector4()));
                }

                
                if(title_screen == 5)
                {
                    spriteBatch.DrawString(font, "BASIC OPERATION", new Vector2(130, 132), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "BASIC OPERATION", new Vector2(128, 130), new Color(Color.White.ToVector4()));
					
					spriteBatch.Draw(pad, new Vector2(140, 170), new Rectangle(0, 0, 1000, 400), Color.White);
				    // On page 1 the OK icon is captioned NEXT and the cancel icon TITLE. Pages 2
				    // and 3 use NEXT and PREV, and page 4 uses TITLE and PREV, so the first and
				    // last pages each lead back to the title.
				    spriteBatch.Draw(ascii, new Vector2(650, 62), new Rectangle(0, 140 + (58 * d1), 54, 58), Color.White);
                    spriteBatch.DrawString(font, "NEXT", new Vector2(722, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "NEXT", new Vector2(720, 72), new Color(Color.White.ToVector4()));
                    spriteBatch.Draw(ascii, new Vector2(900, 62), new Rectangle(54, 140 + (58 * d2), 54, 58), Color.White);
                    spriteBatch.DrawString(font, "TITLE", new Vector2(972, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "TITLE", new Vector2(970, 72), new Color(Color.White.ToVector4()));
                }

                if (title_screen == 6)
                {
                    // Page 2 draws a 1050x470 region of pad_stick; page 4 draws an 800x535 region
                    // of the same texture at a different position.
                    spriteBatch.Draw(pad_stick, new Vector2(120, 170), new Rectangle(0, 0, 1050, 470), Color.White);
                    spriteBatch.DrawString(font, "You must use both sticks to move your land fighter.", new Vector2(132, 132), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "You must use both sticks to move your land fighter.", new Vector2(130, 130), new Color(Color.White.ToVector4()));

                    spriteBatch.Draw(ascii, new Vector2(650, 62), new Rectangle(0, 140 + (58 * d1), 54, 58), Color.White);
                    spriteBatch.DrawString(font, "NEXT", new Vector2(722, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "NEXT", new Vector2(720, 72), new Color(Color.White.ToVector4()));
                    spriteBatch.Draw(ascii, new Vector2(900, 62), new Rectangle(54, 140 + (58 * d2), 54, 58), Color.White);
                    spriteBatch.DrawString(font, "PREV", new Vector2(972, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "PREV", new Vector2(970, 72), new Color(Color.White.ToVector4()));
                }
                if (title_screen == 7)
                {
                    // スコア等の話
                    spriteBatch.Draw(ascii, new Vector2(130, 125), new Rectangle(400, 120, 140, 107), Color.White);
                    // Page 3's text refers to the bottom-left energy display. That display, with a
                    // fixed lives count of 3, is drawn by the energy and lives block earlier,
                    // because title_screen 7 passes that block's test.
                    spriteBatch.DrawString(font, "Your objective is to destroy the target. When", new Vector2(282, 127), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "Your objective is to destroy the target. When", new Vector2(280, 125), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "all targets destroyed, the land fighter is", new Vector2(282, 167), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "all targets destroyed, the land fighter is", new Vector2(280, 165), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "taken to the next level.", new Vector2(282, 207), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "taken to the next level.", new Vector2(280, 205), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "Your land fighter will receive damage when you get", new Vector2(132, 247), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "Your land fighter will receive damage when you get", new Vector2(130, 245), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "shot by your enemies and decrease your energy.", new Vector2(132, 287), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "shot by your enemies and decrease your energy.", new Vector2(130, 285), new Color(Color.White.ToVector4()));                
                    spriteBatch.DrawString(font, "When your energy reaches zero, your land fighter will", new Vector2(132, 327), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "When your energy reaches zero, your land fighter will", new Vector2(130, 325), new Color(Color.White.ToVector4()));                
                    spriteBatch.DrawString(font, "be lost. The game ends when your last land fighter is", new Vector2(132, 367), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "be lost. The game ends when your last land fighter is", new Vector2(130, 365), new Color(Color.White.ToVector4()));                
                    spriteBatch.DrawString(font, "lost or over the time limit.", new Vector2(132, 407), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "lost or over the time limit.", new Vector2(130, 405), new Color(Color.White.ToVector4()));

                    spriteBatch.Draw(ascii, new Vector2(220, 570), new Rectangle(400, 50, 132, 60), Color.White);
                    spriteBatch.DrawString(font, "Your energy is shown in the bottom left", new Vector2(382, 542), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "Your energy is shown in the bottom left", new Vector2(380, 540), new Color(Color.White.ToVector4()));
                    spriteBatch.DrawString(font, "corner of the screen.", new Vector2(382, 582), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "corner of the screen.", new Vector2(380, 580), new Color(Color.White.ToVector4()));

                    spriteBatch.Draw(ascii, new Vector2(650, 62), new Rectangle(0, 140 + (58 * d1), 54, 58), Color.White);
                    spriteBatch.DrawString(font, "NEXT", new Vector2(722, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "NEXT", new Vector2(720, 72), new Color(Color.White.ToVector4()));
                    spriteBatch.Draw(ascii, new Vector2(900, 62), new Rectangle(54, 140 + (58 * d2), 54, 58), Color.White);
                    spriteBatch.DrawString(font, "PREV", new Vector2(972, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "PREV", new Vector2(970, 72), new Color(Color.White.ToVector4()));
                }

                if (title_screen == 8)
                {
                    spriteBatch.Draw(pad_stick, new Vector2(250, 130), new Rectangle(0, 0, 800, 535), Color.White);
                    spriteBatch.DrawString(font, "Items", new Vector2(132, 132), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "Items", new Vector2(130, 130), new Color(Color.White.ToVector4()));


                    spriteBatch.Draw(ascii, new Vector2(650, 62), new Rectangle(0, 140 + (58 * d1), 54, 58), Color.White);
                    spriteBatch.DrawString(font, "TITLE", new Vector2(722, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "TITLE", new Vector2(720, 72), new Color(Color.White.ToVector4()));
                    spriteBatch.Draw(ascii, new Vector2(900, 62), new Rectangle(54, 140 + (58 * d2), 54, 58), Color.White);
                    spriteBatch.DrawString(font, "PREV", new Vector2(972, 74), new Color(Color.Black.ToVector4()));
                    spriteBatch.DrawString(font, "PREV", new Vector2(970, 72), new Color(Color.White.ToVector4()));
                }
                // The divider under the how-to-play header is a 700-pixel strip plus a 580-pixel
                // strip, together 1280 pixels, matching the other full-width lines.
                spriteBatch.Draw(pad, new Vector2(0, 120), new Rectangle(0, 400, 700, 5), Color.White);
                spriteBatch.Draw(pad, new Vector2(700, 120), new Rectangle(0, 400, 580, 5), Color.White);
            }


            // This closes the only Begin in the method. Because no path returns early, the pair
            // always matches; any new 2D drawing has to go above this line, while the batch is
            // still open.
            spriteBatch.End();
        }
    }
}
