/*
 * Wraps XACT audio for the game. The constructor loads an engine settings file named by its
 * argument, plus fixed wave and sound banks, and every later call goes through those three
 * objects. Volume, stop, pause and resume act on the whole "Music" category. The BGM methods track
 * one cue in a field, and the SE methods remember the last cue per name in a dictionary. Update
 * has to run regularly so the engine processes these cue changes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace ShadowMapping
{
public partial class ShadowMappingGame
    {
        public class Player
        {
            /// <summary>
            /// オーディオ再生エンジン。
            /// </summary>
            AudioEngine engine;
            /// <summary>
            /// ウェーブバンク。
            /// 音声波形データを管理する。
            /// </summary>
            WaveBank waveBank;
            /// <summary>
            /// サウンドバンク。
            /// 波形データをどのように再生するか管理する。
            /// </summary>
            SoundBank soundBank;
            /// <summary>
            /// BGMのカテゴリ。
            /// </summary>
            AudioCategory category;
            /// <summary>
            /// 音量（0～2.0の範囲）。
            /// </summary>
            float volume;

            //BGM
            Cue bgm;

            // The cue last played under each SE name, so that StopSE reaches the playing sound.
            Dictionary<string, Cue> se_cues = new Dictionary<string, Cue>();

            //ロード時に波形データを全部読み込んでいる。（ストリーム再生を使っていない）［エラーが出たら疑うところ］
            public Player(string name)
            {
                //サウンドファイルのロード、管理クラスの初期化。
                engine = new AudioEngine(@"Content\" + name + ".xgs");
                // Only the engine settings file comes from the argument, and the wave and sound
                // bank paths are fixed. Both banks take the engine, so it must be created first.
                waveBank = new WaveBank(engine, @"Content\Wave Bank.xwb");
                soundBank = new SoundBank(engine, @"Content\Sound Bank.xsb");
                // Volume, Stop, Pause and Resume act only on cues in this category.
                category = engine.GetCategory("Music");
                // Starts at 2, the top of the range SetVolume allows.
                volume = 2;
                SetVolume(volume);
            }

            public void Update()
            {
                engine.Update();
            }

            /// <summary>
            /// 音量を設定する。
            /// </summary>
            public void SetVolume(float volume)
            {
                // Out-of-range input is clamped, not rejected: 3.5 is stored as 2.0 and -1 as 0.
                // The parameter hides the field, hence this.volume on the next line.
                volume = MathHelper.Clamp(volume, 0.0f, 2.0f);
                this.volume = volume;
                category.SetVolume(volume);
            }

            /// <summary>
            /// 音量を取得する。
            /// </summary>
            public float GetVolume()
            {
                // Returns the stored clamped value, not one read back from the category.
                return volume;
            }

            /// <summary>
            /// 全ての音を停止する。
            /// </summary>
            public void Stop()
            {
                category.Stop(AudioStopOptions.Immediate);
            }

            /// <summary>
            /// 全ての音を一時停止する。（再度鳴らす場合はResume）
            /// </summary>
            public void Pause()
            {
                category.Pause();
            }

            /// <summary>
            /// 全ての音を再度鳴らす。
            /// </summary>
            public void Resume()
            {
                category.Resume();
            }


            /// <summary>
            /// BGMを鳴らす。
            /// </summary>
            /// <param name="name">BGMの名前。</param>
            /// <remarks>
            /// BGMはゲーム中にひとつしか再生されないことが前提です。
            /// </remarks>
            public void PlayBGM(string name)
            {
                // The earlier BGM, playing or paused, is stopped before its reference is replaced.
                StopBGM();
                // GetCue returns a new cue on each call, so the field always holds the cue started
                // here.
                bgm = soundBank.GetCue(name);
                bgm.Play();
            }

            /// <summary>
            /// 全てのBGMを停止する。
            /// </summary>
            public void StopBGM()
            {
                if (bgm != null)
                {
                    bgm.Stop(AudioStopOptions.Immediate);
                    // Clearing the field makes later StopBGM, PauseBGM and ResumeBGM calls do
                    // nothing until the next PlayBGM.
                    bgm = null;
                }
            }


            /// <summary>
            /// 全てのBGMを一時停止する。（再度鳴らす場合はResumeBGM）
            /// </summary>
            public void PauseBGM()
            {
                if (bgm != null)
                {
                    bgm.Pause();
                }
            }


            /// <summary>
            /// 全てのBGMを再度鳴らす。
            /// </summary>
            public void ResumeBGM()
            {
                if (bgm != null)
                {
                    bgm.Resume();
                }
            }

            /// <summary>
            /// SEを鳴らす。
            /// </summary>
            public Cue PlaySE(string name)
            {
                Cue se = soundBank.GetCue(name);
                se.Play();
                // Playing the same name again replaces the entry, so StopSE reaches only the
                // newest cue. The returned cue lets a caller stop an earlier one through
                // StopSE_kai.
                se_cues[name] = se;
                return se;
            }

            /// <summary>
            /// SEを停止する。
            /// </summary>
            public Cue StopSE(string name)
            {
                Cue se;
                // For a name never played, TryGetValue leaves se null, so nothing is stopped and
                // null is returned. A stopped entry stays in the dictionary.
                se_cues.TryGetValue(name, out se);
                if (se != null)
                {
                    se.Stop(AudioStopOptions.Immediate);
                }
                return se;
            }
            /// <summary>
            /// SEを停止する。
            /// </summary>
            public void StopSE_kai(Cue cue_a)
            {
                if (cue_a != null)
                {
                    cue_a.Stop(AudioStopOptions.Immediate);
                }
            }

        }

    }
}
