/*
 * Loads enemy models and sets up enemy stats from small hard-coded tables, and converts keyboard
 * keys to and from the numeric codes used for key binding and for locating a key's icon.
 * SetTekiModel fills teki_model from the stage's enemy-type list in stage_teki. SetTekiPara later
 * searches that same list so that a newly spawned enemy slot points at the matching loaded model.
 * SetTekiPara writes many parallel per-slot arrays indexed like teki_show, so each of them must be
 * at least as long as teki_show. CheckKeys and SetKeys undo each other over codes 0 to 18, and
 * KeysImage turns the same codes into offsets on a grid of 48-unit cells, ten per row.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace ShadowMapping
{
    /// <summary>
    /// ゲームメインクラス
    /// </summary>
    public partial class ShadowMappingGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Loads one model for each entry of the stage's enemy list. Slot i gets the asset "tekiN",
        /// where N is stage_teki[i] and runs from 1 to 9. stage_teki must be at least as long as
        /// teki_model, or indexing throws. A value outside 1 to 9 leaves that slot holding whatever
        /// model it already had.
        /// </summary>
        void SetTekiModel()
        {
            for (int i = 0; i < teki_model.Length; i++)
            {
                if (stage_teki[i] == 1)
                {
                    // XNA's ContentManager caches assets by name, so two slots that list the same
                    // enemy type end up sharing one Model instance.
                    teki_model[i] = Content.Load<Model>("teki1");
                }
                if (stage_teki[i] == 2)
                {
                    teki_model[i] = Content.Load<Model>("teki2");
                }
                if (stage_teki[i] == 3)
                {
                    teki_model[i] = Content.Load<Model>("teki3");
                }
                if (stage_teki[i] == 4)
                {
                    teki_model[i] = Content.Load<Model>("teki4");
                }
                if (stage_teki[i] == 5)
                {
                    teki_model[i] = Content.Load<Model>("teki5");
                }
                if (stage_teki[i] == 6)
                {
                    teki_model[i] = Content.Load<Model>("teki6");
                }
                if (stage_teki[i] == 7)
                {
                    teki_model[i] = Content.Load<Model>("teki7");
                }
                if (stage_teki[i] == 8)
                {
                    teki_model[i] = Content.Load<Model>("teki8");
                }
                if (stage_teki[i] == 9)
                {
                    teki_model[i] = Content.Load<Model>("teki9");
                }
            }
        }

        /// <summary>
        /// Spawns one enemy of type encount_tekino into the first free slot, meaning one whose
        /// teki_show is false. It gives that enemy the type's fixed stats, and vec is the spawn
        /// position. Once a slot has been set up, set_flg stops any later free slot from being
        /// filled as well. When encount_tekino is not 1 to 9, set_flg never rises and no slot
        /// becomes visible. Every free slot then still has its model index, damage, self-destruct
        /// counters and general-purpose values reset. If no slot is free, nothing changes.
        /// </summary>
        void SetTekiPara(int encount_tekino, Vector3 vec)
        {
            // パラメータ内容の設定
            // 引数(encount_tekino) encount_table配列内容, Vector3型座標

            //---ENCOUNT

            int set_flg = 0; //すでに配置していたらフラグを立てる。

            int i; int j;
            for (i = 0; i < teki_show.Length; i++)
            {
                // Occupied slots are skipped entirely, so a live enemy is never overwritten by a
                // spawn.
                if (!teki_show[i] && set_flg == 0)
                { //非表示なら設定する.ただし、すでに配置していたらもう一度配置しない
                    // Finds which loaded model, by its index into stage_teki and teki_model,
                    // belongs to this enemy type. The loop does not break, so with duplicate
                    // entries the last match wins: stage_teki = {2, 5, 2} with type 2 gives
                    // teki_modelno 2. If the type is missing from the stage list, teki_modelno
                    // keeps the slot's previous value.
                    for (j = 0; j < stage_teki.Length; j++)
                    {
                        if (encount_tekino == stage_teki[j])
                        {
                            teki_modelno[i] = j;
                        }
                    }

                    // Slots are reused, so the damage left by the previous occupant is cleared
                    // before the type-specific setup below.
                    teki_damage[i] = 0;

                    //----ザコが爆風に撒き込まれてやられるときのために----
                    teki_zibaku_timeALL[i] = 0;
                    teki_zibaku_count[i] = 0;
                    teki_zibaku_time[i] = 0;

                    // The three general-purpose values are reset to 0 for every type, and none of
                    // the type blocks below sets them again.
                    teki_hanyo_1[i] = 0;
                    teki_hanyo_2[i] = 0;
                    teki_hanyo_3[i] = 0;

                    // Each type block sets the same core fields. teki_no records the type,
                    // teki_show marks the slot as in use, life starts equal to lifemax, and
                    // teki_posYbk keeps the spawn Y even when vec is zero. Only type 1 also clears
                    // teki_kinshi_moveptn and teki_kinshi_time. For every other type, those two
                    // keep whatever the slot's previous occupant left in them.
                    if (encount_tekino == 1)
                    {//戦艦トーテム
                        set_flg = 1;
                        teki_no[i] = encount_tekino; //何番？
                        // teki_nowmoving starts at 1999.0f and teki_moveptn at 1 for every one of
                        // the nine types.
                        teki_nowmoving[i] = 1999.0f;
                        teki_moveptn[i] = 1;
                        teki_kinshi_moveptn[i] = 0;
                        teki_kinshi_time[i] = 0;
                        // teki_intersection is 180 for types 1, 3, 4 and 7, and 60 for types 2, 5,
                        // 6, 8 and 9.
                        teki_intersection[i] = 180;
                        teki_show[i] = true;
                        teki_lifemax[i] = 1;
                        teki_life[i] = teki_lifemax[i];
                        teki_Y_rot[i] = 0;
                        teki_shoot[i] = true;
                        teki_shoot_waittimemax[i] = 3000;
                        teki_speed[i] = 0.2f;
                        // Movement type 21 goes with the same types that use intersection 180 (1,
                        // 3, 4, 7). Types 5, 6 and 8 use 1, and types 2 and 9 use 0.
                        teki_movetype[i] = 21;
                        teki_posYbk[i] = vec.Y;
                    }
                    if (encount_tekino == 2)
                    {//鉱石
                        set_flg = 1;
                        teki_no[i] = encount_tekino; //何番？
                        teki_nowmoving[i] = 1999.0f;
                        teki_moveptn[i] = 1;
                        teki_show[i] = true;
                        teki_intersection[i] = 60;
                        // Type 2 gets tougher by stage, with lifemax 3, 5, 10, 10, 8, 14, 16 and
                        // 14 for stages 1 to 8. For any other stage value none of these branches
                        // runs. teki_lifemax then keeps the previous occupant's value, and that
                        // value also becomes the starting life.
                        if (stage == 1)
                        {
                            teki_lifemax[i] = 3;
                        }
                        if (stage == 2)
                        {
                            teki_lifemax[i] = 5;
                        }
                        if (stage == 3)
                        {
                            teki_lifemax[i] = 10;
                        }
						if (stage == 4)
						{
							teki_lifemax[i] = 10;
						}
						if (stage == 5)
						{
							teki_lifemax[i] = 8;
						}
						if (stage == 6)
						{
							teki_lifemax[i] = 14;
						}
						if (stage == 7)
						{
							teki_lifemax[i] = 16;
						}
						if (stage == 8)
						{
							teki_lifemax[i] = 14;
						}

                        // Life is copied only after lifemax has been chosen for the stage, so this
                        // line must stay below the stage checks.
                        teki_life[i] = teki_lifemax[i];
                        teki_Y_rot[i] = 0;
                        teki_shoot[i] = true;
                        // Type 2's firing wait shrinks by stage: 3500, 3000, 2500, 2000, 2000,
                        // 1500, 1500 and 1200 for stages 1 to 8. Outside that range the old value
                        // stays, just as with lifemax.
                        if (stage == 1)
                        {
                            teki_shoot_waittimemax[i] = 3500;
                        }
                        if (stage == 2)
                        {
                            teki_shoot_waittimemax[i] = 3000;
                        }
                        if (stage == 3)
                        {
                            teki_shoot_waittimemax[i] = 2500;
                        }
						if (stage == 4)
						{
							teki_shoot_waittimemax[i] = 2000;
						}
						if (stage == 5)
						{
							teki_shoot_waittimemax[i] = 2000;
						}
						if (stage == 6)
						{
							teki_shoot_waittimemax[i] = 1500;
						}
						if (stage == 7)
						{
							teki_shoot_waittimemax[i] = 1500;
						}
						if (stage == 8)
						{
							teki_shoot_waittimemax[i] = 1200;
						}
                        teki_speed[i] = 0.1f;
                        teki_movetype[i] = 0;
                        teki_posYbk[i] = vec.Y;
                    }
                    if (encount_tekino == 3)
                    {//ソロ戦艦
                        set_flg = 1;
                        teki_no[i] = encount_tekino; //何番？

                        teki_nowmoving[i] = 1999.0f;
                        teki_moveptn[i] = 1;
                        teki_show[i] = true;
                        teki_intersection[i] = 180;
                        teki_lifemax[i] = 3;
                        teki_life[i] = teki_lifemax[i];
                        teki_Y_rot[i] = 0;
                        teki_shoot[i] = true;
                        teki_shoot_waittimemax[i] = 2500;
                        teki_speed[i] = 0.2f;
                        teki_movetype[i] = 21;
                        teki_posYbk[i] = vec.Y;
                    }
                    if (encount_tekino == 4)
                    {//スカル
                        set_flg = 1;
                        teki_no[i] = encount_tekino; //何番？

                        teki_nowmoving[i] = 1999.0f;
                        teki_moveptn[i] = 1;
                        teki_show[i] = true;
                        teki_intersection[i] = 180;
                        teki_lifemax[i] = 3;
                        teki_life[i] = teki_lifemax[i];
                        teki_Y_rot[i] = 0;
                        teki_shoot[i] = true;
                        teki_shoot_waittimemax[i] = 1500;
                        teki_speed[i] = 0.15f;
                        teki_movetype[i] = 21;
                        teki_posYbk[i] = vec.Y;
                    }
                    if (encount_tekino == 5)
                    {//スクロール
                        set_flg = 1;
                        teki_no[i] = encount_tekino; //何番？
                        teki_nowmoving[i] = 1999.0f;
                        teki_moveptn[i] = 1;
                        teki_show[i] = true;
                        teki_intersection[i] = 60;
                        teki_lifemax[i] = 2;
                        teki_life[i] = teki_lifemax[i];
                        teki_Y_rot[i] = 0;
                        teki_shoot[i] = true;
                        teki_shoot_waittimemax[i] = 3000;
                        teki_speed[i] = 0.08f;
                        teki_movetype[i] = 1;
                        teki_posYbk[i] = vec.Y;
                    }
                    if (encount_tekino == 6)
                    {//排球
                        set_flg = 1;
                        teki_no[i] = encount_tekino; //何番？
                        teki_nowmoving[i] = 1999.0f;
                        teki_moveptn[i] = 1;
                        teki_show[i] = true;
                        teki_intersection[i] = 60;
                        teki_lifemax[i] = 3;
                        teki_life[i] = teki_lifemax[i];
                        teki_Y_rot[i] = 0;
                        teki_shoot[i] = true;
                        teki_shoot_waittimemax[i] = 1500;
                        teki_speed[i] = 0.18f;
                        teki_movetype[i] = 1;
                        teki_posYbk[i] = vec.Y;
                    }
                    if (encount_tekino == 7)
                    {//残念ポジ
                        set_flg = 1;
                        teki_no[i] = encount_tekino; //何番？
                        teki_nowmoving[i] = 1999.0f;
                        teki_moveptn[i] = 1;
                        teki_show[i] = true;
                        teki_intersection[i] = 180;
                        teki_lifemax[i] = 4;
                        teki_life[i] = teki_lifemax[i];
                        teki_Y_rot[i] = 0;
                        // Type 7 is the only type with teki_shoot set to false, and its wait of
                        // 9999 is the largest in the table.
                        teki_shoot[i] = false;
                        teki_shoot_waittimemax[i] = 9999;
                        teki_speed[i] = 0.14f;
                        teki_movetype[i] = 21;
                        teki_posYbk[i] = vec.Y;
                    }
                    if (encount_tekino == 8)
                    {//飛行機
                        set_flg = 1;
                        teki_no[i] = encount_tekino; //何番？
                        teki_nowmoving[i] = 1999.0f;
                        teki_moveptn[i] = 1;
                        teki_show[i] = true;
                        teki_intersection[i] = 60;
                        teki_lifemax[i] = 4;
                        teki_life[i] = teki_lifemax[i];
                        teki_Y_rot[i] = 0;
                        teki_shoot[i] = true;
                        teki_shoot_waittimemax[i] = 1500;
                        teki_speed[i] = 0.2f;
                        teki_movetype[i] = 1;
                        teki_posYbk[i] = vec.Y;
                    }
                    if (encount_tekino == 9)
                    {//デビル
                        set_flg = 1;
                        teki_no[i] = encount_tekino; //何番？
                        teki_nowmoving[i] = 1999.0f;
                        teki_moveptn[i] = 1;
                        teki_show[i] = true;
                        teki_intersection[i] = 60;
                        teki_lifemax[i] = 10;
                        teki_life[i] = teki_lifemax[i];
                        teki_Y_rot[i] = 0;
                        teki_shoot[i] = true;
                        teki_shoot_waittimemax[i] = 2000;
                        teki_speed[i] = 0.2f;
                        teki_movetype[i] = 0;
                        teki_posYbk[i] = vec.Y;
                    }

                    //---座標の指定---
                    if (teki_show[i] && vec != Vector3.Zero)
                    {//表示しており、値が初期値じゃないとき（避けて通ってるのはIfでよんでいるからだ
                        // A zero vec counts as no position given, so teki_pos keeps the slot's
                        // previous position even though teki_posYbk above was set to 0. teki_show
                        // can only be true here if a type block ran, so an unknown type never
                        // writes a position.
                        teki_pos[i] = vec;
                    }
                }
            }
        }

        /// <summary>
        /// 受け取ったキー一つを文字網image参照用に変換する
        /// 左
        /// 右,ダッシュ
        /// C、武装
        /// D、OKボタン
        /// M,つけなおし
        /// N,初期化
        /// S、キャンセル
        /// W、上
        /// X、下
        /// Z、下移動視点反転キー
        /// スペース
        /// エンター
        /// エスケープ
        /// 左シフト（ブースト)
        /// 右シフト
        /// f1
        /// f2
        /// f3
        /// f4
        /// f5
        /// ##y軸反転
        /// </summary>
        /// <param name="k"></param>
        /// <returns></returns>
        Vector2 KeysImage(Keys k)
        {
            // Returns the offset of key k's icon on an image laid out in 48-unit cells, ten per
            // row. Keys get the same codes as in CheckKeys (A is 0 through F4 at 18), plus F5 as
            // 19 and F9 as 100. Any other key keeps k2 at 0 and so gets A's cell.
            float XImg = 0;
            float YImg = 0;
            int k2 = 0;
            if (k == Keys.A)
            {
                k2 = 0;
            }
            if (k == Keys.B)
            {
                k2 = 1;
            }
            if (k == Keys.C)
            {
                k2 = 2;
            }
            if (k == Keys.D)
            {
                k2 = 3;
            }
            if (k == Keys.M)
            {
                k2 = 4;
            }
            if (k == Keys.N)
            {
                k2 = 5;
            }
            if (k == Keys.S)
            {
                k2 = 6;
            }
            if (k == Keys.W)
            {
                k2 = 7;
            }
            if (k == Keys.X)
            {
                k2 = 8;
            }
            if (k == Keys.Z)
            {
                k2 = 9;
            }
            if (k == Keys.Space)
            {
                k2 = 10;
            }
            if (k == Keys.Enter)
            {
                k2 = 11;
            }
            if (k == Keys.Escape)
            {
                k2 = 12;
            }
            if (k == Keys.LeftShift)
            {
                k2 = 13;
            }
            if (k == Keys.RightShift)
            {
                k2 = 14;
            }
            if (k == Keys.F1)
            {
                k2 = 15;
            }
            if (k == Keys.F2)
            {
                k2 = 16;
            }
            if (k == Keys.F3)
            {
                k2 = 17;
            }
            if (k == Keys.F4)
            {
                k2 = 18;
            }
            if (k == Keys.F5)
            {
                k2 = 19;
            }
            if (k == Keys.F9)
            {
                k2 = 100;
            }//y反転 add6/24

            // Code 100, which is F9, is placed by hand at the start of the third row, giving (0,
            // 96).
            if (k2 == 100)
            { //add6/24
                XImg = 0;
                YImg = 48 * 2;
            }
            else
            {
                // Codes 10 to 19 go to the second row, using the code minus 10 as the column. For
                // example, Enter is 11, so YImg becomes 48 and k2 becomes 1, giving (48, 48). F5
                // is 19 and gives (432, 48).
                if (k2 > 9)
                {
                    YImg = 48;
                    k2 = k2 - 10;
                }
                // First-row codes use their own value as the column, so Z, code 9, gives (432, 0).
                XImg = k2 * 48;
            }

            // Only the top-left offset is returned; the 48-unit cell size is not part of the
            // result.
            return new Vector2(XImg, YImg);
        }

        /// <summary>
        /// 受け取ったキーを要素番号に変換する
        /// </summary>
        /// <param name="k"></param>
        /// <returns></returns>
        int CheckKeys(Keys k)
        {
            // Converts a key to its binding index from 0 to 18, in the same order SetKeys reads
            // back. F5, F9 and every other key keep the default of 99, which marks a key that has
            // no index here.
            int ret = 99;
            if (k == Keys.A)
            {
                ret = 0;
            }
            if (k == Keys.B)
            {
                ret = 1;
            }
            if (k == Keys.C)
            {
                ret = 2;
            }
            if (k == Keys.D)
            {
                ret = 3;
            }
            if (k == Keys.M)
            {
                ret = 4;
            }
            if (k == Keys.N)
            {
                ret = 5;
            }
            if (k == Keys.S)
            {
                ret = 6;
            }
            if (k == Keys.W)
            {
                ret = 7;
            }
            if (k == Keys.X)
            {
                ret = 8;
            }
            if (k == Keys.Z)
            {
                ret = 9;
            }
            if (k == Keys.Space)
            {
                ret = 10;
            }
            if (k == Keys.Enter)
            {
                ret = 11;
            }
            if (k == Keys.Escape)
            {
                ret = 12;
            }
            if (k == Keys.LeftShift)
            {
                ret = 13;
            }//左シフト
            if (k == Keys.RightShift)
            {
                ret = 14;
            }
            if (k == Keys.F1)
            {
                ret = 15;
            }
            if (k == Keys.F2)
            {
                ret = 16;
            }
            if (k == Keys.F3)
            {
                ret = 17;
            }
            if (k == Keys.F4)
            {
                ret = 18;
            }
            // F5 has code 19 in KeysImage but gets 99 here, so the two tables agree only up to F4.
            return ret;
        }

        /// <summary>
        /// 引数要素番号のキー番号を返す
        /// </summary>
        /// <param name="keyNo"></param>
        Keys SetKeys(int keyNo)
        {
            // Inverse of CheckKeys: indices 0 to 18 give back the same key, so
            // SetKeys(CheckKeys(k)) equals k for those nineteen keys. Index 100 gives F9, matching
            // the code KeysImage uses for F9. Any other number, including 19 and CheckKeys' 99,
            // returns the initial Keys.A.
            Keys ret = Keys.A;
            if (keyNo == 0)
            {
                ret = Keys.A;
            }
            if (keyNo == 1)
            {
                ret = Keys.B;
            }
            if (keyNo == 2)
            {
                ret = Keys.C;
            }
            if (keyNo == 3)
            {
                ret = Keys.D;
            }
            if (keyNo == 4)
            {
                ret = Keys.M;
            }
            if (keyNo == 5)
            {
                ret = Keys.N;
            }
            if (keyNo == 6)
            {
                ret = Keys.S;
            }
            if (keyNo == 7)
            {
                ret = Keys.W;
            }
            if (keyNo == 8)
            {
                ret = Keys.X;
            }
            if (keyNo == 9)
            {
                ret = Keys.Z;
            }
            if (keyNo == 10)
            {
                ret = Keys.Space;
            }
            if (keyNo == 11)
            {
                ret = Keys.Enter;
            }
            if (keyNo == 12)
            {
                ret = Keys.Escape;
            }
            if (keyNo == 13)
            {
                ret = Keys.LeftShift;
            }

            if (keyNo == 14)
            {
                ret = Keys.RightShift;
            }
            if (keyNo == 15)
            {
                ret = Keys.F1;
            }
            if (keyNo == 16)
            {
                ret = Keys.F2;
            }
            if (keyNo == 17)
            {
                ret = Keys.F3;
            }
            if (keyNo == 18)
            {
                ret = Keys.F4;
            }
			// CheckKeys never produces 100, since it returns 99 for F9; only KeysImage uses 100
			// for F9.
			if (keyNo == 100)
			{
				ret = Keys.F9;
			}
            return ret;
        }

    }
}
