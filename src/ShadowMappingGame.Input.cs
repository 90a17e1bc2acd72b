/*
 * Reads the four gamepads and the keyboard once per call and drives the game's screens from them
 * through the title_screen code (1 press-start, 2 main menu, 3 options, 4 stage select, 5 to 8
 * how-to-play pages, 33 hand-off to play, 0 in play) together with the paused, gameover,
 * clear_screen and ending_screen fields. On the press-start screen either one pad is claimed as
 * the active one (ActiveGP 1 to 4) or keyboard play is chosen (keyctrl), and most later checks
 * read only gpState or the configured key fields. The blocks run in sequence within one call, so a
 * screen change made early is seen by the blocks after it. The shared wait field, set to a small
 * nonzero value after each change, keeps one press from acting twice. Volumes, scores and key
 * bindings are written to storage when leaving options, when quitting to the title from pause, and
 * when leaving key configuration.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using System.IO;

using System.Diagnostics;

namespace ShadowMapping {
    public partial class ShadowMappingGame : Game {


        /// <summary>
        /// Each call samples input once and then works through the screen blocks top to bottom.
        /// Between calls, only fields such as wait, pausetime, ActiveGP, keyctrl and the screen
        /// codes carry over, so a press is handled by whichever block matches the state at the
        /// moment its check is reached.
        /// </summary>
        private void HandleInput(GameTime gameTime) {

            // All four pads are read on every call because the press-start, how-to-play and manual
            // blocks accept a press from any of them, while play itself uses only the selected
            // pad.
            GamePadState gamePadStateP1 = GamePad.GetState(PlayerIndex.One);
            GamePadState gamePadStateP2 = GamePad.GetState(PlayerIndex.Two);
            GamePadState gamePadStateP3 = GamePad.GetState(PlayerIndex.Three);
            GamePadState gamePadStateP4 = GamePad.GetState(PlayerIndex.Four);

            // Copy the active pad into gpState. With ActiveGP 0 (keyboard play) none of these
            // lines match, so gpState keeps whatever was last stored in it, such as the player-one
            // state assigned when keyboard play was chosen.
            if (ActiveGP == 1) gpState = gamePadStateP1;
            if (ActiveGP == 2) gpState = gamePadStateP2;
            if (ActiveGP == 3) gpState = gamePadStateP3;
            if (ActiveGP == 4) gpState = gamePadStateP4;

            keyState = Keyboard.GetState();

            // While playing (title_screen 0), losing the active pad pauses the game. Only the
            // branch for the current ActiveGP can fire, and the last branch covers pad play where
            // no pad at all is connected.
            if (title_screen == 0) {
                if (ActiveGP == 1 && !gamePadStateP1.IsConnected) {
                    if (paused == false) {
                        // paused is tested first so a paused game is not paused again. pausetime
                        // is set to 0.5 because the toggle checks below act only when pausetime is
                        // at or below 0, which keeps this pause from being undone at once.
                        BeginPause(true);
                        pausetime = 0.5f; // ポーズ開始遅延
                    }
                }
                else if (ActiveGP == 2 && !gamePadStateP2.IsConnected) {
                    if (paused == false) {
                        BeginPause(true);
                        pausetime = 0.5f; // ポーズ開始遅延
                    }
                }
                else if (ActiveGP == 3 && !gamePadStateP3.IsConnected) {
                    if (paused == false) {
                        BeginPause(true);
                        pausetime = 0.5f; // ポーズ開始遅延
                    }
                }
                else if (ActiveGP == 4 && !gamePadStateP4.IsConnected) {
                    if (paused == false) {
                        BeginPause(true);
                        pausetime = 0.5f; // ポーズ開始遅延
                    }
                }
                else if (keyctrl == false && !gamePadStateP1.IsConnected && !gamePadStateP2.IsConnected && !gamePadStateP3.IsConnected && !gamePadStateP4.IsConnected) {
                    if (paused == false) {
                        BeginPause(true);
                        pausetime = 0.5f; // ポーズ開始遅延
                    }
                }
            }

            // ポーズ
            if (paused == false && pausetime <= 0) {
                // Start, or keyStart in keyboard play, pauses only during active play: not on a
                // title screen, not after a game over and not during the ending.
                if (title_screen == 0 && gameover == 0 && ending_screen == false) {
                    if (gpState.Buttons.Start == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyStart))) {
                        BeginPause(true);
                        pausetime = 0.5f; // ポーズ開始遅延
                    }
                }
            }
            else if (paused == true && pausetime <= 0 && title_screen == 0) {
                // Resuming also needs pausetime back at or below 0, so the press that paused
                // cannot resume within the 0.5 delay.
                if (gpState.Buttons.Start == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyStart))) {

                    // The keyboard path resumes without further checks. The pad path below resumes
                    // only if the active pad reports IsConnected, so a pause raised by a
                    // disconnected pad stays until that pad is back.
                    if (keyctrl == true && keyState.IsKeyDown(keyStart)) {
                        pausetime = 0.5f;
                        EndPause();
                    }

                    if ((ActiveGP == 1 && gamePadStateP1.IsConnected) || (ActiveGP == 2 && gamePadStateP2.IsConnected) || (ActiveGP == 3 && gamePadStateP3.IsConnected) || (ActiveGP == 4 && gamePadStateP4.IsConnected)) {
                        pausetime = 0.5f; // ポーズ開始遅延
                        EndPause();
                    }

                }
            }


            // タイトル画面でＰＡＤを検出したら有効化
            if (maker_logo_life == 0 && title_screen == 1 && wait == 0 && keyconfig == false) {

                // Detection restarts on every call: ActiveGP and keyctrl are cleared, then any pad
                // pressing A or Start claims the slot. The checks run from P1 to P4, so when
                // several pads press together the highest-numbered one wins; P2 and P4 together
                // give ActiveGP 4.
                ActiveGP = 0;

                keyctrl = false;

                if (gamePadStateP1.Buttons.A == ButtonState.Pressed || gamePadStateP1.Buttons.Start == ButtonState.Pressed) {
                    ActiveGP = 1;
                    gpState = gamePadStateP1;
                }
                if (gamePadStateP2.Buttons.A == ButtonState.Pressed || gamePadStateP2.Buttons.Start == ButtonState.Pressed) {
                    ActiveGP = 2;
                    gpState = gamePadStateP2;
                }
                if (gamePadStateP3.Buttons.A == ButtonState.Pressed || gamePadStateP3.Buttons.Start == ButtonState.Pressed) {
                    ActiveGP = 3;
                    gpState = gamePadStateP3;
                }
                if (gamePadStateP4.Buttons.A == ButtonState.Pressed || gamePadStateP4.Buttons.Start == ButtonState.Pressed) {
                    ActiveGP = 4;
                    gpState = gamePadStateP4;
                }

                // F5キーでキーコンフィグ画面表示
                if (keyState.IsKeyDown(Keys.F5) && wait <= 0) {
                    keyconfig = true;
                    keyconfig_return = true;

                    wait = 0.3f;

                    // selkeys and selkeysOLD have one entry per bindable key, indices 0 to 18,
                    // matching the iro codes set further down. selkeysOLD is then rebuilt to mark
                    // the keys that the ten current bindings already use.
                    for (int ko = 0; ko < 19; ko++) {
                        selkeys[ko] = false;
                        selkeysOLD[ko] = false;
                    }
                    keyconfig_yazi = 0;
                    selkeysOLD[CheckKeys(keyW)] = true;
                    selkeysOLD[CheckKeys(keyS)] = true;
                    selkeysOLD[CheckKeys(keyA)] = true;
                    selkeysOLD[CheckKeys(keyD)] = true;
                    selkeysOLD[CheckKeys(keyOk)] = true;
                    selkeysOLD[CheckKeys(keyCancel)] = true;
                    selkeysOLD[CheckKeys(keyStart)] = true;
                    selkeysOLD[CheckKeys(keyBack)] = true;
                    selkeysOLD[CheckKeys(keyLB)] = true;
                    selkeysOLD[CheckKeys(keyRB)] = true;
                }


                // Keyboard Ok or Start chooses keyboard play. This check runs after the pad checks
                // and sets ActiveGP back to 0, so a key press in the same frame as a pad press
                // takes precedence.
                if (keyState.IsKeyDown(keyOk) || keyState.IsKeyDown(keyStart)) {
                    // キー入力でそのままゲーム開始

                    ActiveGP = 0;
                    // gpState is filled with player one's state so that the pad fields read
                    // through it during keyboard play hold a value. With ActiveGP 0 it is not
                    // refreshed by the copy at the top on later calls.
                    gpState = gamePadStateP1;
                    keyctrl = true; // キー入力で開始を検出した場合
                }


                // Ｐ１がボタン入力したらタイトル表示
                if (ActiveGP > 0 || (ActiveGP == 0 && keyctrl == true)) {

                    player.PauseBGM();
                    player.PlayBGM("bgm_select");
                    // Sound effects play at option_vol * 0.1f, so the 0 to 10 setting maps to 0.0
                    // to 1.0; level 7 plays at 0.7.
                    se_enter.Play(option_vol * 0.1f, 0, 0);

                    title_screen = 2;
                    // This tiny nonzero wait makes every later wait == 0 check in this call fail,
                    // so the menu block below does not read the same A or Start press again.
                    wait = 0.001f;

                    select_titlemenu = 0;
                    title_menuscroll = 0;
                }

            }



            // Key configuration screen. The cursor keyconfig_yazi covers ten rows in two columns
            // of five: 0 to 4 on the left and 5 to 9 on the right. Navigation uses the fixed arrow
            // keys rather than the configured ones, so it works whatever the bindings are.
            if (maker_logo_life == 0 && title_screen == 1 && keyconfig == true) {

                if (keyState.IsKeyDown(Keys.Up) && wait <= 0) {
                    se_select.Play(option_vol * 0.1f, 0, 0);
                    keyconfig_yazi -= 1;
                    // Up and Down clamp at 0 and 9 instead of wrapping, and each move sets wait to
                    // 0.3 to space out repeats while a key is held.
                    if (keyconfig_yazi < 0) keyconfig_yazi = 0;
                    wait = 0.3f;
                }

                if (keyState.IsKeyDown(Keys.Down) && wait <= 0) {
                    se_select.Play(option_vol * 0.1f, 0, 0);
                    keyconfig_yazi += 1;
                    if (keyconfig_yazi > 9) keyconfig_yazi = 9;
                    wait = 0.3f;
                }
                // Right works only from the left column (below 5) and Left only from the right
                // column (above 4), so adding or subtracting 5 stays within 0 to 9. For example,
                // row 2 becomes 7 and then 2 again.
                if (keyState.IsKeyDown(Keys.Right) && keyconfig_yazi < 5 && wait <= 0) {
                    se_select.Play(option_vol * 0.1f, 0, 0);
                    keyconfig_yazi += 5;
                    wait = 0.3f;
                }
                if (keyState.IsKeyDown(Keys.Left) && keyconfig_yazi > 4 && wait <= 0) {
                    se_select.Play(option_vol * 0.1f, 0, 0);
                    keyconfig_yazi -= 5;
                    wait = 0.3f;
                }

                if (wait <= 0) {

                    // iro holds the candidate picked this frame. 99 means none, 100 means F9
                    // (clear the cursor row), and 0 to 18 index the nineteen bindable keys in the
                    // order they are tested below.
                    int iro = 99;

                    if (keyState.IsKeyDown(Keys.F9)) { // キャンセル
                        se_cansel.Play(option_vol * 0.1f, 0, 0);
                        iro = 100;
                    }


                    // Each test overwrites iro, so when several candidates are held the last one
                    // in this list wins; A and Z together give 9. Any candidate also overrides F9.
                    if (keyState.IsKeyDown(Keys.A)) {
                        iro = 0;
                    }
                    if (keyState.IsKeyDown(Keys.B)) {
                        iro = 1;
                    }
                    if (keyState.IsKeyDown(Keys.C)) {
                        iro = 2;
                    }
                    if (keyState.IsKeyDown(Keys.D)) {
                        iro = 3;
                    }
                    if (keyState.IsKeyDown(Keys.M)) {
                        iro = 4;
                    }
                    if (keyState.IsKeyDown(Keys.N)) {
                        iro = 5;
                    }
                    if (keyState.IsKeyDown(Keys.S)) {
                        iro = 6;
                    }
                    if (keyState.IsKeyDown(Keys.W)) {
                        iro = 7;
                    }
                    if (keyState.IsKeyDown(Keys.X)) {
                        iro = 8;
                    }
                    if (keyState.IsKeyDown(Keys.Z)) {
                        iro = 9;
                    }
                    if (keyState.IsKeyDown(Keys.Space)) {
                        iro = 10;
                    }
                    if (keyState.IsKeyDown(Keys.Enter)) {
                        iro = 11;
                    }
                    if (keyState.IsKeyDown(Keys.Escape)) {
                        iro = 12;
                    }
                    if (keyState.IsKeyDown(Keys.LeftShift)) {
                        iro = 13;
                    }
                    if (keyState.IsKeyDown(Keys.RightShift)) {
                        iro = 14;
                    }
                    if (keyState.IsKeyDown(Keys.F1)) {
                        iro = 15;
                    }
                    if (keyState.IsKeyDown(Keys.F2)) {
                        iro = 16;
                    }
                    if (keyState.IsKeyDown(Keys.F3)) {
                        iro = 17;
                    }
                    if (keyState.IsKeyDown(Keys.F4)) {
                        iro = 18;
                    }

                    // F9 frees the slot of the key bound on the cursor row and stores SetKeys(100)
                    // there. keyconfig_return is cleared, so F5 cannot leave until a later
                    // assignment finds all ten rows mapped to a listed key again.
                    if (iro == 100) { // キーコンフィグ戻る
                        keyconfig_return = false;

                        // Rows map to bindings in this order: 0 keyW, 1 keyS, 2 keyA, 3 keyD, 4
                        // keyLB, 5 keyOk, 6 keyCancel, 7 keyStart, 8 keyBack, 9 keyRB. The
                        // assignment branch below repeats the same table, and the two must be kept
                        // in step.
                        if (keyconfig_yazi == 0) {
                            // A CheckKeys result of 99 is treated as having no slot, so only a
                            // real slot in selkeysOLD is released.
                            if (CheckKeys(keyW) != 99) {
                                selkeysOLD[CheckKeys(keyW)] = false;
                            }
                            keyW = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 1) {
                            if (CheckKeys(keyS) != 99) {
                                selkeysOLD[CheckKeys(keyS)] = false;
                            }
                            keyS = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 2) {
                            if (CheckKeys(keyA) != 99) {
                                selkeysOLD[CheckKeys(keyA)] = false;
                            }
                            keyA = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 3) {
                            if (CheckKeys(keyD) != 99) {
                                selkeysOLD[CheckKeys(keyD)] = false;
                            }
                            keyD = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 4) {
                            if (CheckKeys(keyLB) != 99) {
                                selkeysOLD[CheckKeys(keyLB)] = false;
                            }
                            keyLB = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 5) {
                            if (CheckKeys(keyOk) != 99) {
                                selkeysOLD[CheckKeys(keyOk)] = false;
                            }
                            keyOk = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 6) {
                            if (CheckKeys(keyCancel) != 99) {
                                selkeysOLD[CheckKeys(keyCancel)] = false;
                            }
                            keyCancel = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 7) {
                            if (CheckKeys(keyStart) != 99) {
                                selkeysOLD[CheckKeys(keyStart)] = false;
                            }
                            keyStart = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 8) {
                            if (CheckKeys(keyBack) != 99) {
                                selkeysOLD[CheckKeys(keyBack)] = false;
                            }
                            keyBack = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 9) {
                            if (CheckKeys(keyRB) != 99) {
                                selkeysOLD[CheckKeys(keyRB)] = false;
                            }
                            keyRB = SetKeys(iro);
                        }

                        // wait 0.3 keeps a held F9 from repeating on every frame.
                        wait = 0.3f;
                    }
                    else if (iro != 99 && selkeysOLD[iro] == false) {

                        se_enter.Play(option_vol * 0.1f, 0, 0);

                        // The new slot is claimed before the old one is released. Because the new
                        // key was free, it cannot be the old key, so the release below never
                        // undoes this claim.
                        selkeysOLD[iro] = true;

                        if (keyconfig_yazi == 0) {
                            if (CheckKeys(keyW) != 99) {
                                selkeysOLD[CheckKeys(keyW)] = false;
                            }
                            keyW = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 1) {
                            if (CheckKeys(keyS) != 99) {
                                selkeysOLD[CheckKeys(keyS)] = false;
                            }
                            keyS = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 2) {
                            if (CheckKeys(keyA) != 99) {
                                selkeysOLD[CheckKeys(keyA)] = false;
                            }
                            keyA = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 3) {
                            if (CheckKeys(keyD) != 99) {
                                selkeysOLD[CheckKeys(keyD)] = false;
                            }
                            keyD = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 4) {
                            if (CheckKeys(keyLB) != 99) {
                                selkeysOLD[CheckKeys(keyLB)] = false;
                            }
                            keyLB = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 5) {
                            if (CheckKeys(keyOk) != 99) {
                                selkeysOLD[CheckKeys(keyOk)] = false;
                            }
                            keyOk = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 6) {
                            if (CheckKeys(keyCancel) != 99) {
                                selkeysOLD[CheckKeys(keyCancel)] = false;
                            }
                            keyCancel = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 7) {
                            if (CheckKeys(keyStart) != 99) {
                                selkeysOLD[CheckKeys(keyStart)] = false;
                            }
                            keyStart = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 8) {
                            if (CheckKeys(keyBack) != 99) {
                                selkeysOLD[CheckKeys(keyBack)] = false;
                            }
                            keyBack = SetKeys(iro);
                        }
                        if (keyconfig_yazi == 9) {
                            if (CheckKeys(keyRB) != 99) {
                                selkeysOLD[CheckKeys(keyRB)] = false;
                            }
                            keyRB = SetKeys(iro);
                        }


                        // F5 may close the screen only when every one of the ten bindings maps to
                        // a slot. A single row left cleared by F9 keeps keyconfig_return false.
                        keyconfig_return = true;

                        if (CheckKeys(keyW) == 99) keyconfig_return = false;
                        if (CheckKeys(keyS) == 99) keyconfig_return = false;
                        if (CheckKeys(keyA) == 99) keyconfig_return = false;
                        if (CheckKeys(keyD) == 99) keyconfig_return = false;
                        if (CheckKeys(keyLB) == 99) keyconfig_return = false;
                        if (CheckKeys(keyRB) == 99) keyconfig_return = false;
                        if (CheckKeys(keyOk) == 99) keyconfig_return = false;
                        if (CheckKeys(keyCancel) == 99) keyconfig_return = false;
                        if (CheckKeys(keyStart) == 99) keyconfig_return = false;
                        if (CheckKeys(keyBack) == 99) keyconfig_return = false;

                        wait = 0.3f;
                    }


                }

                // Leaving saves the bindings. wait 0.3 stops the same F5 press from reopening the
                // screen, because the open check needs wait at or below 0 and the press-start
                // block needs wait == 0.
                if (keyState.IsKeyDown(Keys.F5) && wait <= 0 && keyconfig_return == true) { // キーコンフィグ戻る
                    keyconfig = false;
                    wait = 0.3f;
                    SaveKeyConfigData();
                    se_cansel.Play(option_vol * 0.1f, 0, 0);
                }

            }



            // タイトル
            if (title_screen == 2 || title_screen == 12) {

                // Main menu: A or keyOk activates the entry under select_titlemenu. Entry 0 starts
                // stage 1 with the tutorial, 1 starts stage 1 without it, 2 opens stage select
                // (title_screen 4) and 3 opens options (title_screen 3).
                if (gpState.Buttons.A == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyOk))) {
                    if (wait == 0) {
                        if (title_screen == 2 && select_titlemenu == 0) {

                            se_enter.Play(option_vol * 0.1f, 0, 0);
                            title_menuscroll = 0;
                            // title_screen 33 is a hand-off. The start-of-play block further down
                            // acts only once wait is 0 again, so play begins on a later call,
                            // after StageSelect and SetTekiModel have set up stage 1 here.
                            title_screen = 33;
                            // The tutorial is switched on with tuto 1 and a small nonzero
                            // tuto_time; entry 1 sets both to 0 instead.
                            tuto = 1;
                            tuto_time = 0.01f;
                            stage = 1;
                            stage_hanyo = 0;
                            StageSelect();
                            SetTekiModel();
                        }
                        else if (title_screen == 2 && select_titlemenu == 1) {
                            se_enter.Play(option_vol * 0.1f, 0, 0);
                            title_menuscroll = 0;
                            title_screen = 33;
                            tuto = 0;
                            tuto_time = 0;
                            stage = 1;
                            stage_hanyo = 0;
                            StageSelect();
                            SetTekiModel();
                        }
                        else if (title_screen == 2 && select_titlemenu == 2) {
                            se_enter.Play(option_vol * 0.1f, 0, 0);
                            title_screen = 4;
                            select_titlemenu = 0;
                            tuto = 0;
                            tuto_time = 0;
                        }
                        else if (title_screen == 2 && select_titlemenu == 3) {
                            se_enter.Play(option_vol * 0.1f, 0, 0);
                            title_screen = 3;
                        }
                        // wait is set whenever A is accepted with wait at 0, even when no entry
                        // matched, so a held A does not trigger again.
                        wait = 0.001f;
                    }
                }

                // The cursor moves only while title_menuscroll is 0 and wraps around the four
                // entries: up from 0 gives 3 and down from 3 gives 0. Stick deflection beyond 0.2
                // counts as a press.
                if (title_screen == 2 && title_menuscroll == 0 && wait == 0) {
                    if (gpState.ThumbSticks.Left.Y > 0.2f && wait == 0 || (keyctrl == true && keyState.IsKeyDown(keyW))) {
                        se_select.Play(option_vol * 0.1f, 0, 0);
                        select_titlemenu--;
                        wait = 0.011f;
                        if (select_titlemenu <= -1) select_titlemenu = 3;
                    }
                    if (gpState.ThumbSticks.Left.Y < -0.2f && wait == 0 || (keyctrl == true && keyState.IsKeyDown(keyS))) {
                        se_select.Play(option_vol * 0.1f, 0, 0);
                        select_titlemenu++;
                        wait = 0.011f;
                        if (select_titlemenu >= 4) select_titlemenu = 0;
                    }
                }


                // B on the main menu stops the BGM and returns to the press-start screen
                // (title_screen 1), where a pad or the keyboard has to be chosen again.
                if (gpState.Buttons.B == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyCancel))) {
                    if (wait == 0) {
                        if (title_screen == 2) {
                            player.PauseBGM();
                            se_cansel.Play(option_vol * 0.1f, 0, 0);
                            title_screen = 1;
                            wait = 0.001f;
                        }
                    }
                }

            }


            // オプション画面
            if (title_screen == 3) {
                // Options: option_yubi_y selects row 0 (option_vol) or row 1 (option_bgm_vol) and
                // clamps at 0 and 1. Each step sets wait to 0.2 to space out repeats while the
                // stick or key is held.
                if (gpState.ThumbSticks.Left.Y > 0.2 || (keyctrl == true && keyState.IsKeyDown(keyW))) {
                    if (wait <= 0) {
                        se_select.Play(option_vol * 0.1f, 0, 0);
                        option_yubi_y -= 1;
                        if (option_yubi_y < 0) option_yubi_y = 0;
                        wait = 0.2f;
                    }
                }
                if (gpState.ThumbSticks.Left.Y < -0.2 || (keyctrl == true && keyState.IsKeyDown(keyS))) {
                    if (wait <= 0) {
                        se_select.Play(option_vol * 0.1f, 0, 0);
                        option_yubi_y += 1;
                        if (option_yubi_y > 1) option_yubi_y = 1;
                        wait = 0.2f;
                    }
                }

                // Row 0 changes option_vol in steps of 1 within 0 to 10. The select sound plays
                // before the change, so it is heard at the old volume.
                if (option_yubi_y == 0) {
                    if (gpState.ThumbSticks.Left.X > 0.2 || (keyctrl == true && keyState.IsKeyDown(keyD))) {
                        if (wait <= 0) {
                            se_select.Play(option_vol * 0.1f, 0, 0);
                            option_vol += 1;
                            if (option_vol > 10) option_vol = 10;
                            wait = 0.2f;
                            option_changed = true;
                        }
                    }
                    if (gpState.ThumbSticks.Left.X < -0.2 || (keyctrl == true && keyState.IsKeyDown(keyA))) {
                        if (wait <= 0) {
                            se_select.Play(option_vol * 0.1f, 0, 0);
                            option_vol -= 1;
                            if (option_vol < 0) option_vol = 0;
                            wait = 0.2f;
                            option_changed = true;
                        }
                    }
                }
                // Row 1 changes option_bgm_vol within 0 to 10 and applies it at once as
                // option_bgm_vol * 0.2f, so level 5 passes 1.0f and level 10 passes 2.0f to
                // SetVolume.
                if (option_yubi_y == 1) {
                    if (gpState.ThumbSticks.Left.X > 0.2 || (keyctrl == true && keyState.IsKeyDown(keyD))) {
                        if (wait <= 0) {
                            se_select.Play(option_vol * 0.1f, 0, 0);
                            option_bgm_vol += 1;
                            if (option_bgm_vol > 10) option_bgm_vol = 10;
                            player.SetVolume(option_bgm_vol * 0.2f);
                            wait = 0.2f;
                            option_changed = true;
                        }
                    }
                    if (gpState.ThumbSticks.Left.X < -0.2 || (keyctrl == true && keyState.IsKeyDown(keyA))) {
                        if (wait <= 0) {
                            se_select.Play(option_vol * 0.1f, 0, 0);
                            option_bgm_vol -= 1;
                            if (option_bgm_vol < 0) option_bgm_vol = 0;
                            player.SetVolume(option_bgm_vol * 0.2f);
                            wait = 0.2f;
                            option_changed = true;
                        }
                    }
                }


                // Leaving options writes the save only if a volume changed since the last write.
                // option_changed is cleared before the write is attempted.
                if (gpState.Buttons.B == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyCancel))) {
                    if (wait == 0) {
                        se_cansel.Play(option_vol * 0.1f, 0, 0);
                        title_screen = 2;
                        wait = 0.2f;

                        if (option_changed == true) {
                            option_changed = false;
                            save_option2 = option_vol;
                            save_option3 = option_bgm_vol;

                            // Writing needs both saveok and a connected storage device; without
                            // them the new volumes stay only in memory and in save_option2 and
                            // save_option3.
                            if (saveok == true) {
                                if (device.IsConnected == true) {
                                    // The container is opened with the asynchronous call, but
                                    // WaitOne blocks until it is ready, so this frame stalls until
                                    // storage answers.
                                    IAsyncResult result = device.BeginOpenContainer("D_STORM_BLASTER", null, null);
                                    result.AsyncWaitHandle.WaitOne();

                                    StorageContainer container = device.EndOpenContainer(result);
                                    result.AsyncWaitHandle.Close();

                                    string filename = "savedata";

                                    // 存在する場合はデータを消去(いわゆる上書きモード)
                                    if (container.FileExists(filename)) container.DeleteFile(filename);

                                    // The old file is deleted first, so OpenOrCreate starts from
                                    // an empty file and no tail of a longer earlier record can
                                    // remain.
                                    Stream stream = container.OpenFile(filename, FileMode.OpenOrCreate);
                                    BinaryWriter writer = new BinaryWriter(stream);
                                    // The whole save is a single string of 20 fields joined with
                                    // '|': high, highstage, bestscore[0] to [7], besttime[0] to
                                    // [7], and then the two volumes. BinaryWriter.Write(string)
                                    // stores it with a length prefix, so any reader has to read it
                                    // as one string and split it in this field order.
                                    writer.Write(high + "|" + highstage + "|" + bestscore[0] + "|" + bestscore[1] + "|" + bestscore[2] + "|" + bestscore[3] + "|" + bestscore[4] + "|" + bestscore[5] + "|" + bestscore[6] + "|" + bestscore[7] + "|" + besttime[0] + "|" + besttime[1] + "|" + besttime[2] + "|" + besttime[3] + "|" + besttime[4] + "|" + besttime[5] + "|" + besttime[6] + "|" + besttime[7] + "|" + save_option2 + "|" + save_option3);
                                    stream.Close();
                                    container.Dispose();


                                }
                            }

                        }

                    }
                }

            }


            // オーバー判定
            if (paused == false && main_screen == true) {

                // yazirushi_open is raised on each unpaused call during play while there is no
                // game over, ending or miss and hp is above 0; this block only ever sets it.
                if (gameover == 0 && ending_screen == false && miss == 0 && hp > 0) {
                    yazirushi_open = true;
                }

            }


            // ゲームポーズ中にタイトルに戻る by BACK KEY
            if (paused == true && main_screen == true && clear_screen == 0 && gameover == 0 && ending_screen == false) {
                // Back during a pause (outside the clear, game-over and ending states) writes the
                // volumes and scores in the same 20-field format as the options screen, then
                // resets play to stage 1 and unpauses.
                if (gpState.Buttons.Back == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyBack))) {

                    se_enter.Play(option_vol * 0.1f, 0, 0);

                    save_option2 = option_vol;
                    save_option3 = option_bgm_vol;

                    if (saveok == true) {
                        if (device.IsConnected == true) {
                            IAsyncResult result = device.BeginOpenContainer("D_STORM_BLASTER", null, null);
                            result.AsyncWaitHandle.WaitOne();

                            StorageContainer container = device.EndOpenContainer(result);
                            result.AsyncWaitHandle.Close();

                            string filename = "savedata";

                            // 存在する場合はデータを消去(いわゆる上書きモード)
                            if (container.FileExists(filename)) container.DeleteFile(filename);

                            Stream stream = container.OpenFile(filename, FileMode.OpenOrCreate);
                            BinaryWriter writer = new BinaryWriter(stream);
                            writer.Write(high + "|" + highstage + "|" + bestscore[0] + "|" + bestscore[1] + "|" + bestscore[2] + "|" + bestscore[3] + "|" + bestscore[4] + "|" + bestscore[5] + "|" + bestscore[6] + "|" + bestscore[7] + "|" + besttime[0] + "|" + besttime[1] + "|" + besttime[2] + "|" + besttime[3] + "|" + besttime[4] + "|" + besttime[5] + "|" + besttime[6] + "|" + besttime[7] + "|" + save_option2 + "|" + save_option3);
                            stream.Close();
                            container.Dispose();

                        }
                    }

                    // The music is paused, and the clear, ending and game-over state, the counters
                    // and the stage are reset before StageSelect, SetTekiModel and HensuSyokika(1)
                    // run. paused is cleared last.
                    player.PauseBGM();
                    bgm_no = 0;
                    bgmon = false;
                    ready_screen = 0;

                    ending_screen = false;
                    clear_screen = 0;
                    cleartime = 0;
                    gameover = 0;

                    encount_count = 0;
                    comp_target1 = 0;
                    comp_target2 = 0;

                    stage = 1;
                    stage_hanyo = 0;

                    StageSelect();
                    SetTekiModel();

                    HensuSyokika(1);

                    wait = 0.001f;


                    paused = false;
                }
            }

            // Stage select reuses select_titlemenu as the stage cursor, wrapping within 0 to
            // highstage - 1; with highstage 3, up from 0 gives 2 and down from 2 gives 0. A starts
            // stage select_titlemenu + 1, but only for the first three entries.
            if (title_screen == 4) {
                if (wait == 0 && (gpState.Buttons.A == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyOk)))) {
                    if (wait == 0) {
                        if (select_titlemenu < 3) {
                            se_enter.Play(option_vol * 0.1f, 0, 0);
                            stage = select_titlemenu + 1;
                            stage_hanyo = 0;
                            StageSelect();
                            SetTekiModel();
                            title_screen = 33;
                            wait = 0.001f;
                        }
                    }
                }
                // B returns to the main menu and puts the cursor back on its first entry, because
                // the same variable holds the menu choice.
                if (gpState.Buttons.B == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyCancel))) {
                    if (wait == 0) {
                        se_cansel.Play(option_vol * 0.1f, 0, 0);
                        title_screen = 2;
                        wait = 0.001f;
                        select_titlemenu = 0;
                    }
                }

                if (gpState.ThumbSticks.Left.Y > 0.2f || (keyctrl == true && keyState.IsKeyDown(keyW))) {
                    if (wait == 0) {
                        se_select.Play(option_vol * 0.1f, 0, 0);
                        select_titlemenu--;
                        wait = 0.011f;
                        if (select_titlemenu <= -1) select_titlemenu = highstage - 1;
                    }
                }
                if (gpState.ThumbSticks.Left.Y < -0.2f || (keyctrl == true && keyState.IsKeyDown(keyS))) {
                    if (wait == 0) {
                        se_select.Play(option_vol * 0.1f, 0, 0);
                        select_titlemenu++;
                        wait = 0.011f;
                        if (select_titlemenu >= highstage) select_titlemenu = 0;
                    }
                }

            }



            // チュートリアルの後やステージセレクトしてから
            // ゲーム開始
            if (title_screen == 33 && wait == 0) {
                main_screen = true;
                ready_screen = 0.001f;
                titleupdown = false;
                title_screen = 0;
                wait = 0.001f;

                player.PauseBGM();
                bgm_no = 1;
                bgmon = false;

                model_pos.Y = 0;

            }


            // タイトル操作説明（右）
            if (title_screen == 5 && wait == 0) {
                // The how-to-play pages (title_screen 5 to 8) read all four pads directly instead
                // of gpState, so any pad works and keyboard input is not read. A moves forward
                // through 5, 6, 7 and 8; B steps back, and B on page 5 or A on page 8 returns to
                // title_screen 1.
                if (gamePadStateP1.Buttons.A == ButtonState.Pressed || gamePadStateP2.Buttons.A == ButtonState.Pressed || gamePadStateP3.Buttons.A == ButtonState.Pressed || gamePadStateP4.Buttons.A == ButtonState.Pressed) {

                    se_enter.Play(option_vol * 0.1f, 0, 0);

                    // pad_stick holds the picture for the current page. Content.Load returns the
                    // asset the ContentManager has already cached when the same name was loaded
                    // before, and setting the field to null only drops this reference.
                    pad_stick = Content.Load<Texture2D>("pad_stick");

                    title_screen = 6;
                    wait = 0.001f;
                }
                if (gamePadStateP1.Buttons.B == ButtonState.Pressed || gamePadStateP2.Buttons.B == ButtonState.Pressed || gamePadStateP3.Buttons.B == ButtonState.Pressed || gamePadStateP4.Buttons.B == ButtonState.Pressed) {

                    player.PauseBGM();
                    se_cansel.Play(option_vol * 0.1f, 0, 0);

                    title_screen = 1;
                    wait = 0.001f;
                }
            }

            // タイトル操作説明（左）
            if (title_screen == 6 && wait == 0) {
                if (gamePadStateP1.Buttons.A == ButtonState.Pressed || gamePadStateP2.Buttons.A == ButtonState.Pressed || gamePadStateP3.Buttons.A == ButtonState.Pressed || gamePadStateP4.Buttons.A == ButtonState.Pressed) {

                    se_enter.Play(option_vol * 0.1f, 0, 0);

                    pad_stick = null;

                    title_screen = 7;
                    wait = 0.001f;
                }

                if (gamePadStateP1.Buttons.B == ButtonState.Pressed || gamePadStateP2.Buttons.B == ButtonState.Pressed || gamePadStateP3.Buttons.B == ButtonState.Pressed || gamePadStateP4.Buttons.B == ButtonState.Pressed) {

                    se_cansel.Play(option_vol * 0.1f, 0, 0);

                    pad_stick = null;

                    title_screen = 5;
                    wait = 0.001f;
                }

            }


            // タイトル操作説明(アイテム１)
            if (title_screen == 7 && wait == 0) {
                if (gamePadStateP1.Buttons.A == ButtonState.Pressed || gamePadStateP2.Buttons.A == ButtonState.Pressed || gamePadStateP3.Buttons.A == ButtonState.Pressed || gamePadStateP4.Buttons.A == ButtonState.Pressed) {

                    se_enter.Play(option_vol * 0.1f, 0, 0);

                    // The same field is reused for the item page's picture.
                    pad_stick = Content.Load<Texture2D>("howtoplay_items");

                    title_screen = 8;
                    wait = 0.001f;
                }

                if (gamePadStateP1.Buttons.B == ButtonState.Pressed || gamePadStateP2.Buttons.B == ButtonState.Pressed || gamePadStateP3.Buttons.B == ButtonState.Pressed || gamePadStateP4.Buttons.B == ButtonState.Pressed) {

                    se_cansel.Play(option_vol * 0.1f, 0, 0);

                    // Going back to page 6 reloads the stick picture, because the field now holds
                    // the item picture.
                    pad_stick = Content.Load<Texture2D>("pad_stick");

                    title_screen = 6;
                    wait = 0.001f;
                }

            }


            // タイトル操作説明（アイテム２）
            if (title_screen == 8 && wait == 0) {
                if (gamePadStateP1.Buttons.A == ButtonState.Pressed || gamePadStateP2.Buttons.A == ButtonState.Pressed || gamePadStateP3.Buttons.A == ButtonState.Pressed || gamePadStateP4.Buttons.A == ButtonState.Pressed) {

                    player.PauseBGM();
                    se_cansel.Play(option_vol * 0.1f, 0, 0);
                    pad_stick = null;

                    title_screen = 1;
                    wait = 0.001f;
                }

                if (gamePadStateP1.Buttons.B == ButtonState.Pressed || gamePadStateP2.Buttons.B == ButtonState.Pressed || gamePadStateP3.Buttons.B == ButtonState.Pressed || gamePadStateP4.Buttons.B == ButtonState.Pressed) {

                    se_cansel.Play(option_vol * 0.1f, 0, 0);
                    // Back to page 7 leaves pad_stick holding the item picture, as page 7 expects.
                    title_screen = 7;
                    wait = 0.001f;
                }

            }


            // Game-over screen, once gameover passes 2000. B stops the music, runs HensuSyokika(1)
            // and reloads the first floor and box models. A retries with the stage unchanged,
            // rebuilding it with StageSelect, SetTekiModel and HensuSyokika(2) and restarting the
            // ready value.
            if (paused == false && main_screen == true && gameover > 2000) {
                if (gpState.Buttons.B == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyCancel))) {
                    se_cansel.Play(option_vol * 0.1f, 0, 0);
                    gameover = 0;

                    HensuSyokika(1);
                    player.PauseBGM();
                    bgm_no = 0;
                    bgmon = false;
                    gridModel = Content.Load<Model>("stage_floor1");//床
                    boxModel = Content.Load<Model>("stage_box1");//四角い箱

                    wait = 0.001f;
                }
                if (gpState.Buttons.A == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyOk))) {
                    se_enter.Play(option_vol * 0.1f, 0, 0);

                    encount_count = 0;
                    comp_target1 = 0;
                    comp_target2 = 0;

                    StageSelect();
                    SetTekiModel();
                    clear_screen = 0;
                    cleartime = 0;
                    ending_screen = false;
                    gameover = 0;

                    HensuSyokika(2);
                    ready_screen = 0.001f;
                }
            }


            // ED画面へ
            if (paused == false && clear_screen == 1 && ending_screen == true) {

                // On the ending screen, A is accepted once cleartime passes 5500, or at once when
                // stage is 0. It resets to stage 1 in the same way as quitting from pause.
                if (cleartime > 5500 || stage == 0) {
                    if (gpState.Buttons.A == ButtonState.Pressed || (keyctrl == true && keyState.IsKeyDown(keyOk))) {
                        se_enter.Play(option_vol * 0.1f, 0, 0);

                        player.PauseBGM();
                        bgm_no = 0;
                        bgmon = false;
                        ending_screen = false;
                        clear_screen = 0;
                        cleartime = 0;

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

            // マニュアルページへ
            if (maker_logo_life == 0 && title_screen == 1 && keyconfig == false) {

                // On the press-start screen outside key configuration, Back on any pad or the
                // keyBack key quits. These keyboard checks do not require keyctrl, which is
                // cleared on this screen on every call.
                if (gamePadStateP1.Buttons.Back == ButtonState.Pressed || gamePadStateP2.Buttons.Back == ButtonState.Pressed || gamePadStateP3.Buttons.Back == ButtonState.Pressed || gamePadStateP4.Buttons.Back == ButtonState.Pressed || keyState.IsKeyDown(keyBack)) {
                    if (wait == 0) {
                        se_cansel.Play(option_vol * 0.1f, 0, 0);
                        this.Exit();
                    }
                }

                // B on any pad or keyCancel restarts the select BGM and starts an external browser
                // process to show the manual page.
                if (gamePadStateP1.Buttons.B == ButtonState.Pressed || gamePadStateP2.Buttons.B == ButtonState.Pressed || gamePadStateP3.Buttons.B == ButtonState.Pressed || gamePadStateP4.Buttons.B == ButtonState.Pressed || keyState.IsKeyDown(keyCancel)) {
                    if (wait == 0) {
                        player.PauseBGM();
                        player.PlayBGM("bgm_select");
                        // wait 1.5 keeps a held B from starting another browser process on each
                        // frame, and it also blocks the other checks on this screen, which need
                        // wait == 0.
                        wait = 1.5f;
                        System.Diagnostics.Process.Start("IExplore.exe", "http://games.sample-studio.example/pc/dstormblaster/manual_en.htm");
                    }
                }
            }


        }

    }



}
