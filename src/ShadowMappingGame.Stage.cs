/*
 * Holds stage setup and helper routines of the game class. StageSelect loads each stage's floor,
 * box and terrain models and fills the shared enemy, clear-target, power-up and gate arrays from a
 * fixed table keyed by the stage number. HensuSyokika resets play state to a degree chosen by its
 * argument. MsgWindow, drawLine and NumDraw call Draw on the class's spriteBatch, so they must run
 * between its Begin and End, and SaveKeyConfigData writes the key bindings to a storage container
 * as one delimited string.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO;

namespace ShadowMapping
{
    /// <summary>
    /// テクスチャに影を落とす処理を見てみる
    /// </summary>
    public partial class ShadowMappingGame : Microsoft.Xna.Framework.Game
    {
        //ステージ構成
        private static readonly string[] ModelFilenames = new string[] { "stage_tripic1" };
        /// <summary>
        /// Reads the stage field, which must already be set. Values 1 to 8 each have a block; any
        /// other value only clears the power-up slots and leaves models, enemies, targets and gates
        /// from the previous stage.
        /// </summary>
        private void StageSelect()
        {
            // Every power-up slot is cleared first because stages fill different numbers of slots:
            // stages 2 and 7 fill one, stage 5 none and stage 8 three. Without this, a slot from
            // an earlier stage would keep its position and type.
            for (int i = 0; i < powerup_show.Length; i++)
            {
                powerup_pos[i] = Vector3.Zero;
                powerup_show[i] = 0.0f;
                powerup_syurui[i] = 0;
            }
            //ステージ（フィールドと地形追加分）
            if (stage == 1)
            {
                //地面 ゲートを4枚（柵なし)
                gridModel = Content.Load<Model>("stage_floor1");
                boxModel = Content.Load<Model>("stage_box1");
                //地形
                ModelFilenames[0] = "stage_tripic1";
                // ModelFilenames is static readonly, which fixes only the array reference. Its
                // single element is overwritten so it names the terrain now in models[0], and
                // being static it is shared by every instance.
                models[0] = Content.Load<Model>(ModelFilenames[0]);


                //ステージの登場敵番号
                stage_teki[0] = 1;
                // Each stage writes exactly five enemy numbers into stage_teki[0..4]. Stages 6, 7
                // and 8 use the same list 4, 2, 7, 8, 9.
                stage_teki[1] = 2;
                stage_teki[2] = 3;
                stage_teki[3] = 5;
                stage_teki[4] = 6;


                // All eight stage blocks set target_count 1, teki_no1 2 and a zero second target.
                // Only teki_count1 differs, from 3 in stages 1 and 2 up to 10 in stages 4 and 6.
                clear_target.target_count = 1;

                clear_target.teki_no1 = 2;
                clear_target.teki_count1 = 3;
                clear_target.teki_no2 = 0;
                clear_target.teki_count2 = 0;

                //パワーアップ
                powerup_pos[0] = new Vector3(888.0f, 400.0f, -88.0f);
                powerup_show[0] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                // Types are stored as plain ints. This stage places type 4 and type 5, while every
                // other stage uses only type 4.
                powerup_syurui[0] = 4;
                powerup_pos[1] = new Vector3(0.0f, -20.0f, 220.0f);
                powerup_show[1] = 0.001f;
                powerup_syurui[1] = 5;

                gate_pos[0] = new Vector3(-680.0f, 240.0f, 1861.0f);
                // Gate angles are written in degrees and stored in radians, so 90 becomes about
                // 1.5708 and 270 about 4.7124.
                gate_rot[0] = MathHelper.ToRadians(90.0f);
                gate_pos[1] = new Vector3(680.0f, 240.0f, 1861.0f);
                gate_rot[1] = MathHelper.ToRadians(270.0f);
                gate_pos[2] = new Vector3(0.0f, 240.0f, 3180.0f);
                gate_rot[2] = MathHelper.ToRadians(180.0f);

                gate_pos[3] = new Vector3(0.0f, 0.0f, 0.0f);  //これはハリボテ扉で扉が１枚しかない場合に使われると思う
                gate_rot[3] = MathHelper.ToRadians(0.0f);



            }
            if (stage == 2)
            {
                gridModel = Content.Load<Model>("stage_floor2");
                boxModel = Content.Load<Model>("stage_box2");
                //地形
                ModelFilenames[0] = "stage_tripic2";
                models[0] = Content.Load<Model>(ModelFilenames[0]);


                //ステージの登場敵番号
                stage_teki[0] = 1;
                stage_teki[1] = 2;
                stage_teki[2] = 3;
                stage_teki[3] = 5;
                stage_teki[4] = 6;


                clear_target.target_count = 1;

                clear_target.teki_no1 = 2;
                clear_target.teki_count1 = 3;
                clear_target.teki_no2 = 0;
                clear_target.teki_count2 = 0;

                //パワーアップ
                powerup_pos[0] = new Vector3(888.0f, 400.0f, -88.0f);
                powerup_show[0] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[0] = 4;

                //ゲート位置★
                gate_pos[0] = new Vector3(0.0f, 240.0f, 669.0f);
                gate_rot[0] = MathHelper.ToRadians(180.0f);

                gate_pos[1] = new Vector3(1055.0f, 240.0f, 1350.0f);
                gate_rot[1] = MathHelper.ToRadians(270.0f);

                gate_pos[2] = new Vector3(1055.0f, 240.0f, 200.0f);
                gate_rot[2] = MathHelper.ToRadians(270.0f);
                // Every stage block writes all four gate slots, so unlike the power-ups they need
                // no clearing beforehand. Stage 2 zeroes gate 3, as stages 1 and 5 do.
                gate_pos[3] = new Vector3(0.0f, 0.0f, 0.0f);
                gate_rot[3] = MathHelper.ToRadians(0.0f);

            }

            if (stage == 3)
            {
                //地面 ゲートを4枚（柵なし)
                gridModel = Content.Load<Model>("stage_floor3");
                boxModel = Content.Load<Model>("stage_box3");
                //地形
                ModelFilenames[0] = "stage_tripic3";
                models[0] = Content.Load<Model>(ModelFilenames[0]);


                //ステージの登場敵番号
                stage_teki[0] = 1;
                stage_teki[1] = 2;
                stage_teki[2] = 6;
                stage_teki[3] = 5;
                stage_teki[4] = 8;

                clear_target.target_count = 1;

                clear_target.teki_no1 = 2;
                clear_target.teki_count1 = 8;
                clear_target.teki_no2 = 0;
                clear_target.teki_count2 = 0;

                //パワーアップ
                powerup_pos[0] = new Vector3(400.0f, 400.0f, 1196.0f);
                powerup_show[0] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[0] = 4;
                powerup_pos[1] = new Vector3(-753.0f, 275.0f, -1145.0f);
                // This slot gets a type and position but a show value of 0, the same value the
                // clearing loop writes, whereas every other filled slot uses 0.001.
                powerup_show[1] = 0.000f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[1] = 4;



                gate_pos[0] = new Vector3(1774.0f, 240.0f, 2191.0f);
                gate_rot[0] = MathHelper.ToRadians(180.0f);
                gate_pos[1] = new Vector3(1050.0f, 240.0f, 844.0f);
                gate_rot[1] = MathHelper.ToRadians(0.0f);
                // This gate's height is the FLOOR constant instead of the 240 used by the other
                // gates. Power-ups in stages 4, 7 and 8 also use FLOOR for their height.
                gate_pos[2] = new Vector3(1100.0f, FLOOR, 2035.0f);
                gate_rot[2] = MathHelper.ToRadians(180.0f);

                gate_pos[3] = new Vector3(-735.0f, 240.0f, 1773.0f);
                gate_rot[3] = MathHelper.ToRadians(90.0f);
            }
            if (stage == 4)
            {
                //地面 ゲートを4枚（柵なし)
                gridModel = Content.Load<Model>("stage_floor4");
                boxModel = Content.Load<Model>("stage_box4");
                //地形
                ModelFilenames[0] = "stage_tripic4";
                models[0] = Content.Load<Model>(ModelFilenames[0]);


                //ステージの登場敵番号
                stage_teki[0] = 1;
                stage_teki[1] = 2;
                stage_teki[2] = 3;
                stage_teki[3] = 6;
                stage_teki[4] = 8;

                clear_target.target_count = 1;

                clear_target.teki_no1 = 2;
                clear_target.teki_count1 = 10;
                clear_target.teki_no2 = 0;
                clear_target.teki_count2 = 0;

                //パワーアップ
                powerup_pos[0] = new Vector3(2613.0f, FLOOR, -1715.0f);
                powerup_show[0] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[0] = 4;
                powerup_pos[1] = new Vector3(-2856.0f, 400.0f, 640.0f);
                powerup_show[1] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[1] = 4;
                //ゲート位置★
                gate_pos[0] = new Vector3(2442.0f, 240.0f, 938.0f);
                gate_rot[0] = MathHelper.ToRadians(180.0f);
                gate_pos[1] = new Vector3(-2442.0f, 240.0f, 938.0f);
                gate_rot[1] = MathHelper.ToRadians(180.0f);
                gate_pos[2] = new Vector3(2369.0f, 240.0f, -629.0f);
                gate_rot[2] = MathHelper.ToRadians(90.0f);

                gate_pos[3] = new Vector3(-2369.0f, 240.0f, -629.0f);
                gate_rot[3] = MathHelper.ToRadians(270.0f);
            }
            if (stage == 5)
            {

                // Stage 5 sets no power-ups, so all slots stay as cleared at the top of the
                // method.
                gridModel = Content.Load<Model>("stage_floor5");
                boxModel = Content.Load<Model>("stage_box5");
                //地形
                ModelFilenames[0] = "stage_tripic5";
                models[0] = Content.Load<Model>(ModelFilenames[0]);


                //ステージの登場敵番号  ★キャタピラ
                stage_teki[0] = 4;
                stage_teki[1] = 2;
                stage_teki[2] = 7;
                stage_teki[3] = 6;
                stage_teki[4] = 3;


                clear_target.target_count = 1;

                clear_target.teki_no1 = 2;
                clear_target.teki_count1 = 9;
                clear_target.teki_no2 = 0;
                clear_target.teki_count2 = 0;



                //ゲート位置★
                gate_pos[0] = new Vector3(0.0f, 240.0f, 550.0f);  //触れたらクリアで一枚の扉
                gate_rot[0] = MathHelper.ToRadians(180.0f);

                // The three positioned gates of this stage stand on the line z = 550, 450 units
                // apart in x, all at 180 degrees.
                gate_pos[1] = new Vector3(450.0f, 240.0f, 550.0f);
                gate_rot[1] = MathHelper.ToRadians(180.0f);
                gate_pos[2] = new Vector3(-450.0f, 240.0f, 550.0f);
                gate_rot[2] = MathHelper.ToRadians(180.0f);

                gate_pos[3] = new Vector3(0.0f, 0.0f, 0.0f);  //ハリボテ扉で扉が１枚しかない場合に使われると思う
                gate_rot[3] = MathHelper.ToRadians(0.0f);



            }
            if (stage == 6)
            {
                gridModel = Content.Load<Model>("stage_floor6");
                boxModel = Content.Load<Model>("stage_box6");
                //地形
                ModelFilenames[0] = "stage_tripic6";
                models[0] = Content.Load<Model>(ModelFilenames[0]);


                //ステージの登場敵番号  ★キャタピラ
                stage_teki[0] = 4;
                stage_teki[1] = 2;
                stage_teki[2] = 7;
                stage_teki[3] = 8;
                stage_teki[4] = 9;

                clear_target.target_count = 1;

                clear_target.teki_no1 = 2;
                clear_target.teki_count1 = 10;
                clear_target.teki_no2 = 0;
                clear_target.teki_count2 = 0;


                //パワーアップ
                powerup_pos[0] = new Vector3(-1500.0f, 400.0f, 2401.0f);
                powerup_show[0] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[0] = 4;
                powerup_pos[1] = new Vector3(1181.0f, 400.0f, -993.0f);
                powerup_show[1] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[1] = 4;


                //ゲート位置★
                gate_pos[0] = new Vector3(0.0f, 240.0f, 2765.0f);
                gate_rot[0] = MathHelper.ToRadians(180.0f);
                // Stages 6 and 7 place their four gates symmetrically about the origin: the +z
                // gate at 180 degrees, -z at 0, +x at 270 and -x at 90.
                gate_pos[1] = new Vector3(0.0f, 240.0f, -2765.0f);
                gate_rot[1] = MathHelper.ToRadians(0.000f);
                gate_pos[2] = new Vector3(3147.0f, 240.0f, 0.0f);
                gate_rot[2] = MathHelper.ToRadians(270.0f);

                gate_pos[3] = new Vector3(-3147.0f, 240.0f, 0.0f);
                gate_rot[3] = MathHelper.ToRadians(90.0f);
            }
            if (stage == 7)
            {

                //地面
                gridModel = Content.Load<Model>("stage_floor7");
                boxModel = Content.Load<Model>("stage_box7");
                //地形
                ModelFilenames[0] = "stage_tripic7";
                models[0] = Content.Load<Model>(ModelFilenames[0]);


                //ステージの登場敵番号  ★キャタピラ
                stage_teki[0] = 4;
                stage_teki[1] = 2;
                stage_teki[2] = 7;
                stage_teki[3] = 8;
                stage_teki[4] = 9;

                clear_target.target_count = 1;

                clear_target.teki_no1 = 2;
                clear_target.teki_count1 = 8;
                clear_target.teki_no2 = 0;
                clear_target.teki_count2 = 0;

                //パワーアップ
                powerup_pos[0] = new Vector3(1257.0f, FLOOR, 0.0f);
                powerup_show[0] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[0] = 4;

                //ゲート位置★
                gate_pos[0] = new Vector3(0.0f, 240.0f, 1627.0f);
                gate_rot[0] = MathHelper.ToRadians(180.0f);
                gate_pos[1] = new Vector3(0.0f, 240.0f, -1627.0f);
                gate_rot[1] = MathHelper.ToRadians(0.0f);
                gate_pos[2] = new Vector3(1627.0f, 240.0f, 0.0f);
                gate_rot[2] = MathHelper.ToRadians(270.0f);

                gate_pos[3] = new Vector3(-1627.0f, 240.0f, 0.0f);
                gate_rot[3] = MathHelper.ToRadians(90.0f);
            }
            if (stage == 8)
            {

                //地面
                gridModel = Content.Load<Model>("stage_floor8");
                boxModel = Content.Load<Model>("stage_box8");
                //地形
                ModelFilenames[0] = "stage_tripic8";
                models[0] = Content.Load<Model>(ModelFilenames[0]);


                //ステージの登場敵番号  ★キャタピラ
                stage_teki[0] = 4;
                stage_teki[1] = 2;
                stage_teki[2] = 7;
                stage_teki[3] = 8;
                stage_teki[4] = 9;

                clear_target.target_count = 1;

                clear_target.teki_no1 = 2;
                clear_target.teki_count1 = 8;
                clear_target.teki_no2 = 0;
                clear_target.teki_count2 = 0;

                //パワーアップ
                powerup_pos[0] = new Vector3(-3735.0f, FLOOR, 6087.0f);
                powerup_show[0] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[0] = 4;
                powerup_pos[1] = new Vector3(-3735.0f, FLOOR, -1893.0f);
                powerup_show[1] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[1] = 4;
                powerup_pos[2] = new Vector3(3837.0f, FLOOR, 1706.0f);
                powerup_show[2] = 0.001f;  //0.はアニメパターン(循環していくので数が多く難しいね)
                powerup_syurui[2] = 4;


                gate_pos[0] = new Vector3(0.0f, 240.0f, 4090.0f);
                gate_rot[0] = MathHelper.ToRadians(180.0f);
                gate_pos[1] = new Vector3(0.0f, 240.0f, -4282.0f);
                gate_rot[1] = MathHelper.ToRadians(0.0f);
                gate_pos[2] = new Vector3(2480.0f, 240.0f, -60.0f);
                gate_rot[2] = MathHelper.ToRadians(270.0f);

                gate_pos[3] = new Vector3(-2300.0f, 240.0f, -60.0f);
                gate_rot[3] = MathHelper.ToRadians(90.0f);
            }







        }


        /// <summary>
        /// ウインドウの表示
        /// </summary>
        private void MsgWindow(float sx, float sy, int width)
        {
            // Draws a two-row window from menu_back. Each row is a 190-wide left piece, then width
            // + 1 tiles 130 wide cut from source x 32, then a 36-wide right cap; the top row is 70
            // high from source y 0 and the bottom row 36 high from source y 146. For width 2 the
            // tiles sit at sx + 190, 320 and 450 and the cap at sx + 580, so the window is 616 by
            // 106 pixels.
            float i;
            spriteBatch.Draw(menu_back, new Vector2(0.0f + sx, 0.0f + sy), new Rectangle(0, 0, 190, 70), Color.White);

            for (i = 0; i < width + 1; i++)
            {
                spriteBatch.Draw(menu_back, new Vector2(0.0f + sx + 190 + 130 * i, 0.0f + sy), new Rectangle(32, 0, 130, 70), Color.White);
            }
            // i is declared outside the loop, so after the loop it equals width + 1 and places the
            // right cap just past the last tile.
            spriteBatch.Draw(menu_back, new Vector2(0.0f + sx + 190 + 130 * i, 0.0f + sy), new Rectangle(190, 0, 36, 70), Color.White);
            spriteBatch.Draw(menu_back, new Vector2(0.0f + sx, 0.0f + sy + 70), new Rectangle(0, 146, 190, 36), Color.White);
            for (i = 0; i < width + 1; i++)
            {
                spriteBatch.Draw(menu_back, new Vector2(0.0f + sx + 190 + 130 * i, 0.0f + sy + 70), new Rectangle(32, 146, 130, 36), Color.White);
            }
            spriteBatch.Draw(menu_back, new Vector2(0.0f + sx + 190 + 130 * i, 0.0f + sy + 70), new Rectangle(190, 146, 36, 36), Color.White);
        }
        private void MsgWindow(float sx, float sy, int width, int height)
        {
            // Taller variant: a 150-high top band, then height rows of 50 cut from source y 30 and
            // stacked from sy + 150, then a 150-high bottom band also cut from source y 30. Each
            // band uses the same left, tile and cap layout as the shorter window.
            float i;
            int back_height = 0;
            spriteBatch.Draw(menu_back, new Vector2(0.0f + sx, 0.0f + sy), new Rectangle(0, 0, 190, 150), Color.White);

            for (i = 0; i < width + 1; i++)
            {
                spriteBatch.Draw(menu_back, new Vector2(0.0f + sx + 190 + 130 * i, 0.0f + sy), new Rectangle(32, 0, 130, 150), Color.White);
            }
            spriteBatch.Draw(menu_back, new Vector2(0.0f + sx + 190 + 130 * i, 0.0f + sy), new Rectangle(190, 0, 36, 150), Color.White);

            for (int j = 0; j < height; j++)
            {
                spriteBatch.Draw(menu_back, new Vector2(0.0f + sx, 150.0f + sy + 50 * j), new Rectangle(0, 30, 190, 50), Color.White);
                for (i = 0; i < width + 1; i++)
                {
                    spriteBatch.Draw(menu_back, new Vector2(0.0f + sx + 190 + 130 * i, 150.0f + sy + 50 * j), new Rectangle(32, 30, 130, 50), Color.White);
                }
                spriteBatch.Draw(menu_back, new Vector2(0.0f + sx + 190 + 130 * i, 150.0f + sy + 50 * j), new Rectangle(190, 30, 36, 50), Color.White);
                // back_height ends as 50 * (height - 1), the offset of the last row, so the bottom
                // band at sy + 200 + back_height starts right after it. For height 3 the rows sit
                // at sy + 150, 200 and 250, and the bottom band at sy + 300.
                back_height = 50 * j;
            }

            spriteBatch.Draw(menu_back, new Vector2(0.0f + sx, 200.0f + sy + back_height), new Rectangle(0, 30, 190, 150), Color.White);
            for (i = 0; i < width + 1; i++)
            {
                spriteBatch.Draw(menu_back, new Vector2(0.0f + sx + 190 + 130 * i, 200.0f + sy + back_height), new Rectangle(32, 30, 130, 150), Color.White);
            }
            spriteBatch.Draw(menu_back, new Vector2(0.0f + sx + 190 + 130 * i, 200.0f + sy + back_height), new Rectangle(190, 30, 36, 150), Color.White);
        }

        private void drawLine(int x1, int y1, int x2, int y2, Color lineColor)
        {
            // Draws the line as the single sprite linePoint, stretched to the segment length and
            // rotated about lineCenter. lineDrawArea is a shared field and only its position and
            // width change here, so the line's thickness is whatever height lineDrawArea already
            // holds.
            double len, rad;
            int x = x2 - x1, y = y2 - y1;

            len = Math.Sqrt(x * x + y * y);
            // Asin alone covers only -90 to 90 degrees, so when x is not positive the angle is
            // mirrored as pi minus it. From (0,0) to (3,4) the length is 5 and the angle asin(0.8)
            // ≈ 0.927 rad; to (-3,4) it is pi - 0.927 ≈ 2.214 rad.
            rad = (x > 0) ? (Math.Asin(y / len)) : (Math.PI - Math.Asin(y / len));

            lineDrawArea.X = x1;
            lineDrawArea.Y = y1;
            // The length is truncated to int, so a 5.9-pixel segment is drawn 5 pixels wide.
            lineDrawArea.Width = (int)len;
            spriteBatch.Draw(linePoint, lineDrawArea, lineSrcArea, lineColor, (float)rad, lineCenter, lineSpEffect, 0.0f);
        }

      

        private void SaveKeyConfigData()
        {
            // Saves only when saveok is set and the storage device is connected; otherwise nothing
            // is written.
            if (saveok == true && device.IsConnected)
            {
                //非同期処理によるセーブ領域へのオープン
                IAsyncResult async;
                async = device.BeginOpenContainer("D_STORM_BLASTER", null, null);
                // The container is opened through the Begin/End pair, but the thread blocks on the
                // wait handle until it is ready, so the caller stalls for the open.
                async.AsyncWaitHandle.WaitOne();
                StorageContainer container = device.EndOpenContainer(async);
                async.AsyncWaitHandle.Close();

                //セーブ処理
                const string fileName = "keyconfig";
                if (container.FileExists(fileName))
                {
                    // The old file is deleted first because OpenOrCreate does not truncate.
                    // Writing a shorter string over a longer one would otherwise leave the old
                    // tail bytes in the file.
                    container.DeleteFile(fileName);
                }

                Stream file = container.OpenFile(fileName, FileMode.OpenOrCreate);
                BinaryWriter writer = new BinaryWriter(file);
                // BinaryWriter.Write(string) writes a length prefix followed by the text, so a
                // loader needs BinaryReader.ReadString. The text is ten CheckKeys values, each
                // followed by '|', in the order W, S, A, D, LB, RB, Ok, Cancel, Start, Back.
                writer.Write(CheckKeys(keyW).ToString() + "|" + CheckKeys(keyS).ToString() + "|" + CheckKeys(keyA).ToString() + "|" + CheckKeys(keyD).ToString() + "|" + CheckKeys(keyLB).ToString() + "|" + CheckKeys(keyRB).ToString() + "|" + CheckKeys(keyOk).ToString() + "|" + CheckKeys(keyCancel).ToString() + "|" + CheckKeys(keyStart).ToString() + "|" + CheckKeys(keyBack).ToString() + "|");

                file.Close();
                container.Dispose();
            }
        }





        private void HensuSyokika(int info)
        {
            // Every call clears aim, turn, model rotation and position, camera direction, jump and
            // the player shot, storm and enemy shot slots. Any info other than 3 also drops
            // shot_powerup and sgu, and any info other than 0 resets the encounter and target
            // counters and hides enemies. Info 1 and 2 also reset score, stage score, zanki to 4
            // and hp to 3, and 1 alone sets stage 1 and the title flags. Info 3 keeps the
            // power-ups and refills hp to 3.
            syojun_pos = Vector2.Zero;
            syojun_vec3 = Vector3.Zero;
            turn = 0.0f;
            model_Y_rot = 0.0f;
            model_X_rot = 0.0f;
            model_Z_rot = 0.0f;
            model_pos = new Vector3(0.0f, 0.0f, 0.0f);
            // This is (0, -1, 2) divided by √5, a unit vector tilted down along +z: 1/√5 ≈ 0.4472
            // and 2/√5 ≈ 0.8944.
            cameraForward = new Vector3(0, -0.4472136f, 0.8944272f);
            target_dest = 0.0f;
            target_dest1or2 = 0;
            kaiten_plus = 0.0f;
            jump_fg = 0.0f;
            for (int i = 0; i < tama_show.Length; i++)
            {

                tama_pos[i] = Vector3.Zero;
                tama_muki[i] = Vector3.Zero;
                tama_show[i] = false;
                tama_life[i] = 0.0f;
                tama_lifemax[i] = 0.0f;
                tama_dis[i] = Vector3.Zero;
                tama_dis_check[i] = false;
                tama_rot[i] = 0.0f;
                tama_ground_type[i] = false;
            }

            for (int i = 0; i < storm_show.Length; i++)
            {

                storm_pos[i] = Vector3.Zero;
                storm_size[i] = 0.0f;
                storm_life[i] = 0.0f;
                storm_show[i] = false;
            }

            for (int i = 0; i < teki_tama_show.Length; i++)
            {

                teki_tama_pos[i] = Vector3.Zero;
                teki_tama_muki[i] = Vector3.Zero;
                teki_tama_show[i] = false;
                teki_tama_life[i] = 0.0f;
                teki_tama_dis[i] = Vector3.Zero;
                teki_tama_dis_check[i] = false;
            }
            if (info != 3)
            {
                shot_powerup = 0;
                sgu = 0;
            }

            shoot_waittime = 0.0f;
            shoot_waittime_b = 0.0f;

            syojun_pos_set = false;



            if (info != 0)
            {
                encount_count = 0;
                comp_target1 = 0;
                comp_target2 = 0;
                for (int i = 0; i < teki_show.Length; i++)
                {
                    teki_show[i] = false;
                    teki_kinshi_time[i] = 0.0f;
                }

            }

            if (info == 1 || info == 2)
            {
                if (info == 1)
                {//ゲームスタート時
                    stage = 1;
                    main_screen = false;
                    title_screen = 1;
                }
                score = 0;
                stagescore = 0;
                zanki = 4;
                hp = 3;
                sgu = 0;
                hpmax = 3;
                ziki_show = true;
            }
            if (info == 3)
            {
                hp = 3;
                hpmax = 3;
            }

        }

        private void NumDraw(int numx, int numy, int num, int seiretsu)
        {
            // keta counts digits minus one. For 345 the loop passes 10 and 100 and stops at 1000,
            // leaving keta at 2.
            int keta = 0, ketasa = 10;
            while (num >= ketasa)
            {
                keta++;
                ketasa *= 10;
            }
            // A positive seiretsu smaller than keta caps the count, so only the low seiretsu + 1
            // digits are drawn; with seiretsu 1, 345 is drawn as 45.
            if (seiretsu > 0 && seiretsu < keta)
            {
                keta = seiretsu;
            }
            numx += keta * 22;
            if (seiretsu > 0)
            {
                // With a positive seiretsu, the two offsets together move numx to the starting
                // numx + seiretsu * 22, which right-aligns the number. For example, 345 with
                // seiretsu 5 puts 5 at +110, 4 at +88 and 3 at +66. With seiretsu 0 the rightmost
                // digit lands at +keta * 22.
                numx += (seiretsu - keta) * 22;
            }

            for (int i = 0; i <= keta; i++)
            {

                // Digits are drawn from the least significant one leftward, each a 22 by 42 cell
                // taken at x = digit * 22 in the ascii strip.
                spriteBatch.Draw(ascii, new Vector2(numx, numy), new Rectangle((num % 10) * 22, 0, 22, 42), Color.White);
                numx -= 22;
                num /= 10;
            }
        }




        /// <summary>
        /// Created once and shared as static state: wireframe fill with culling off, so back faces
        /// also appear as lines.
        /// </summary>
        private static RasterizerState WireFrame = new RasterizerState() { FillMode = FillMode.WireFrame, CullMode = CullMode.None };
    }

    
}
