/*
 * Renders the scene twice to produce shadows. CreateShadowMap draws each visible object into
 * shadowRenderTarget with the "CreateShadowMap" technique, and DrawWithShadowMap draws them again
 * through the bloom component with the "DrawWithShadowMap" technique, which samples that target.
 * Both passes go through DrawModel, which reads shared fields rather than arguments: callers must
 * set world, and where needed damage_effect and tama_light, immediately before each call.
 * CreateLightViewProjectionMatrix builds an orthographic light matrix that encloses the camera
 * frustum, and DrawShadowMapToScreen shows the shadow map as a small thumbnail.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShadowMapping
{
    public partial class ShadowMappingGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Draws a model with its AlphaTestEffect materials using the shared view and projection
        /// and the given world matrix, applied unchanged to every mesh. The foreach cast throws
        /// InvalidCastException if any mesh effect is not an AlphaTestEffect.
        /// </summary>
        private void DrawFade(Model model, Matrix world)
        {
            // Draw the model.
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (AlphaTestEffect effect in mesh.Effects)
                {
                    effect.World = world;
                    effect.View = view;
                    effect.Projection = projection;
                }

                mesh.Draw();
            }
        }

        private Matrix CreateLightViewProjectionMatrix()
        {
            // 光源の向きからライトビュー行列を作成。
            Matrix lightViewMatrix = Matrix.CreateLookAt(Vector3.Zero, -lightDir, Vector3.Up);

            // カメラの視錐台を囲むバウンディング ボックスを作成。
            Vector3[] frustumCorners = cameraFrustum.GetCorners();

            // ライト空間でのバウンディングボックスをタイトにするため、カメラの視錐台の頂点を予めライト空間に変換しておく。
            for (int i = 0; i < frustumCorners.Length; ++i)
            {
                // Moving the corners into light space first means the box is aligned with the
                // light's axes, so it hugs the frustum as seen from the light instead of being a
                // loose world-aligned box.
                frustumCorners[i] = Vector3.Transform(frustumCorners[i], lightViewMatrix);
            }

            // 上記で作成したライト空間の頂点が入った配列を渡すことで、ライト空間におけるバウンディングボックスを作成。
            BoundingBox lightSpaceBoundingBox = BoundingBox.CreateFromPoints(frustumCorners);

            // バウンディングボックスの最大位置と最小位置の差からキューブの各辺の長さを求める。
            Vector3 boxSize = lightSpaceBoundingBox.Max - lightSpaceBoundingBox.Min;

            // バウンディングボックスの中心位置を求める。
            Vector3 halfBoxSize = boxSize * 0.5f;
            // X and Y are centred on the box, so the orthographic width and height split evenly
            // around the light's line of sight.
            Vector3 lightSpacePosition = lightSpaceBoundingBox.Min + halfBoxSize;
            // The view looks along -Z, so Min.Z is the face of the box farthest along the look
            // direction. Placing the eye there puts the whole box behind the eye, from 0 to
            // boxSize.Z. For example, a box spanning Z -300 to -100 gives boxSize.Z 200 and an eye
            // at -300, and the near value -210 and far value 200 then cover view depths from 210
            // behind the eye to 200 in front of it.
            lightSpacePosition.Z = lightSpaceBoundingBox.Min.Z;  // これを行ってる理由がわからない。

            // バウンディングボックス中心のライト空間座標をワールド座標に変換し、ライトの位置を算出。
            lightSpacePosition = Vector3.Transform(lightSpacePosition, Matrix.Invert(lightViewMatrix));

            // バウンディングボックスの中心とライトの向きから、ライトビュー行列を作成。
            Matrix lightViewMatrix2 = Matrix.CreateLookAt(lightSpacePosition, lightSpacePosition - lightDir, Vector3.Up);

            // ライト射影行列を作成。
            Matrix lightProjectionMatrix = Matrix.CreateOrthographic(boxSize.X, boxSize.Y, -boxSize.Z * 1.05f, boxSize.Z); // ライトのビューボリューム前後の値は余裕を持たせることでビューボリュームに収まらないワールド座標をシャドウマップに反映させる

            // XNA uses row vectors, so the light view is applied first and the projection second.
            return lightViewMatrix2 * lightProjectionMatrix;
        }

        private void CreateShadowMap()
        {

            // シャドウマップ用のレンダリングターゲットをセット。
            GraphicsDevice.SetRenderTarget(shadowRenderTarget);
            // Clearing first means texels that no object covers hold white instead of whatever the
            // previous pass left in the target.
            GraphicsDevice.Clear(Color.White);

            // モデルの個数分、シャドウマップを作成。
            if (ziki_show && title_screen == 0)
            {
                // DrawModel sends damage_effect to the shader's "damage" parameter. It is set just
                // before this object and reset right after, so later objects do not inherit it.
                if (dmgtime > 0)
                {
                    damage_effect = true;
                }
                else
                {
                    damage_effect = false;
                }

                // The rotations apply in the order Z, X, then Y, followed by a translation lifted
                // 10 units on Y. The main pass builds the identical matrix, and it must stay
                // identical or the shadow will not line up with the model.
                world = Matrix.CreateRotationZ(model_Z_rot)
                    * Matrix.CreateRotationX(model_X_rot)
                    * Matrix.CreateRotationY(model_Y_rot)
                    * Matrix.CreateTranslation(model_pos + new Vector3(0, 10, 0));
                DrawModel(test_model, true);   // シャドウマップを作成
                damage_effect = false;
                // The flags are rebuilt from the sgu count each time: 0 shows neither unit, 1
                // shows the first, and 2 or more show both.
                sgu_show[0] = false;
                sgu_show[1] = false;
                if (sgu > 0)
                {
                    sgu_show[0] = true;
                }
                if (sgu > 1)
                {
                    sgu_show[1] = true;
                }
                for (int b = 0; b < sgu_show.Length; b++)
                {
                    if (sgu_show[b])
                    {
                        world = Matrix.CreateTranslation(sgu_pos[b]);
                        DrawModel(sg_unit, true);
                    }
                }
            }

            if (testmode1)
            {
                world = Matrix.CreateTranslation(testmode1_vec);
                DrawModel(testModel, true);
                world = Matrix.CreateTranslation(testmode1_vecb);
                DrawModel(testModel, true);
                world = Matrix.CreateTranslation(testmode1_vecc);
                DrawModel(testModel, true);
                world = Matrix.CreateTranslation(testmode1_vecd);
                DrawModel(testModel, true);
                world = Matrix.CreateTranslation(testmode1_vece);
                DrawModel(testModel, true);
                world = Matrix.CreateTranslation(testmode1_vecf);
                DrawModel(testModel, true);
                world = Matrix.CreateTranslation(testmode1_vecg);
                DrawModel(test2Model, true);
                world = Matrix.CreateTranslation(testmode1_vech);
                DrawModel(test2Model, true);
                world = Matrix.CreateTranslation(testmode1_veci);
                DrawModel(test2Model, true);
                world = Matrix.CreateTranslation(testmode1_vecj);
                DrawModel(test2Model, true);
            }

            // tama_ground_type chooses the model for each active shot: false draws zidan and true
            // draws ground_shot.
            for (int a = 0; a < tama_show.Length; a++)
            {
                if (tama_show[a])
                {
                    world = Matrix.CreateRotationY(tama_rot[a]) * Matrix.CreateTranslation(tama_pos[a]);
                    if (!tama_ground_type[a])
                    {
                        DrawModel(zidan, true);
                    }
                    else
                    {

                        DrawModel(ground_shot, true);
                    }
                }
            }

            for (int a = 0; a < teki_tama_show.Length; a++)
            {
                if (teki_tama_show[a])
                {
                    // tama_light is set only when onoff_hi is on and is cleared after every draw,
                    // so it never leaks to the next object.
                    if (onoff_hi)
                    {
                        tama_light = true;
                    }
                    world = Matrix.CreateRotationY(teki_tama_rotate) * Matrix.CreateTranslation(teki_tama_pos[a]);
                    DrawModel(teki_tama, true);
                    tama_light = false;
                }
            }
            for (int a = 0; a < teki_show.Length; a++)
            {
                if (teki_show[a])
                {
                    if (teki_damage[a] != 0)
                    {
                        damage_effect = true;
                    }
                    else
                    {
                        damage_effect = false;
                    }
                    // Type 4 adds a Z roll from teki_rotate before the Y turn. Type 7 uses
                    // teki_rotate as its Y turn instead of teki_Y_rot. Every other type turns by
                    // teki_Y_rot only. teki_modelno picks which entry of teki_model is drawn.
                    if (teki_no[a] == 4)
                    {
                        world = Matrix.CreateRotationZ(teki_rotate[a]) * Matrix.CreateRotationY(teki_Y_rot[a]) * Matrix.CreateTranslation(teki_pos[a]);
                    }
                    else if (teki_no[a] == 7)
                    {
                        world = Matrix.CreateRotationY(teki_rotate[a]) * Matrix.CreateTranslation(teki_pos[a]);
                    }
                    else
                    {
                        world = Matrix.CreateRotationY(teki_Y_rot[a]) * Matrix.CreateTranslation(teki_pos[a]);
                    }
                    DrawModel(teki_model[teki_modelno[a]], true);
                }
            }
            // The reset keeps the last enemy's damage state from carrying over into the box and
            // gates drawn next.
            damage_effect = false;
            if (title_screen == 0)
            {
                world = Matrix.Identity;
                DrawModel(boxModel, true);
            }

            if (title_screen == 0)
            {
                for (int a = 0; a < gate_pos.Length; a++)
                {
                    // A gate slot at the origin counts as empty and is skipped, so a gate placed
                    // exactly at (0,0,0) would never be drawn.
                    if (gate_pos[a] != new Vector3(0, 0, 0))
                    {
                        world = Matrix.CreateRotationY(gate_rot[a]) * Matrix.CreateTranslation(gate_pos[a]);
                        DrawModel(gate_sky, true);
                    }
                }
            }
            // Debug markers are drawn at testpos and 40 units from it along up, cameraForward,
            // cameraRight and flatFront, each with its own test model so the axes can be told
            // apart.
            if (debugtest)
            {
                world = Matrix.CreateTranslation(testpos);
                DrawModel(testModel, true);
                world = Matrix.CreateTranslation(testpos + Vector3.Up * 40);
                DrawModel(testModel, true);
                world = Matrix.CreateTranslation(testpos + cameraForward * 40);
                DrawModel(test2Model, true);
                world = Matrix.CreateTranslation(testpos + cameraRight * 40);
                DrawModel(test3Model, true);
                world = Matrix.CreateTranslation(testpos + flatFront * 40);
                DrawModel(test4Model, true);
            }

            // メインで描画するので、レンダリングターゲットをメインに戻す。
            GraphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// Chooses the bloom preset and the displayed buffer. The title screen takes priority.
        /// Otherwise a dmgtime from 1 to 349, for example 100, shows the horizontally blurred
        /// buffer. Any other value, including 0 or 350 and above, shows the pre-bloom buffer.
        /// </summary>
        private void DrawWithShadowMap()
        {
            if (title_screen > 0)
            {
                bloom.Visible = true;
                bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[4];
                bloom.ShowBuffer = BloomPostprocess.BloomComponent.IntermediateBuffer.FinalResult;
            }
            else if (dmgtime > 0 && dmgtime < 350)
            {
                bloom.Visible = true;
                bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[0];
                bloom.ShowBuffer = BloomPostprocess.BloomComponent.IntermediateBuffer.BlurredHorizontally;
            }
            else
            {
                bloom.Visible = true;
                bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[0];
                bloom.ShowBuffer = BloomPostprocess.BloomComponent.IntermediateBuffer.PreBloom; // 白飛びが強い方がブルーム掛ける前より見栄えがいい模様。
            }
            // BeginDraw comes before the clear so that the clear and all following draws land in
            // the bloom component's input.
            bloom.BeginDraw();

            if (maker_logo_life > 0)
            {
                graphics.GraphicsDevice.Clear(Color.White);
            }
            else
            {
                // The screen is cleared to white while maker_logo_life is positive and to black
                // afterwards.
                graphics.GraphicsDevice.Clear(Color.Black);
            }                 // 画面クリア。
            GraphicsDevice.SamplerStates[1] = SamplerState.PointClamp; // ポイントサンプリングで「ドット感」を保持。

            if (title_screen == 0)
            {
                world = Matrix.Identity;
                // The grid is drawn only in this pass and is absent from CreateShadowMap, so it
                // receives shadows but casts none.
                DrawModel(gridModel, false);
            }

            if (testmode1)
            {
                world = Matrix.CreateTranslation(testmode1_vec);
                DrawModel(testModel, false);
                world = Matrix.CreateTranslation(testmode1_vecb);
                DrawModel(testModel, false);
                world = Matrix.CreateTranslation(testmode1_vecc);
                DrawModel(testModel, false);
                world = Matrix.CreateTranslation(testmode1_vecd);
                DrawModel(testModel, false);
                world = Matrix.CreateTranslation(testmode1_vece);
                DrawModel(testModel, false);
                world = Matrix.CreateTranslation(testmode1_vecf);
                DrawModel(testModel, false);
                world = Matrix.CreateTranslation(testmode1_vecg);
                DrawModel(test2Model, false);
                world = Matrix.CreateTranslation(testmode1_vech);
                DrawModel(test2Model, false);
                world = Matrix.CreateTranslation(testmode1_veci);
                DrawModel(test2Model, false);
                world = Matrix.CreateTranslation(testmode1_vecj);
                DrawModel(test2Model, false);
            }

            // Each object here uses the same world matrix and flags as in CreateShadowMap, so its
            // shadow-map depth matches where it is drawn now.
            if (ziki_show && title_screen == 0)
            {

                if (dmgtime > 0)
                {
                    damage_effect = true;
                }
                else
                {
                    damage_effect = false;
                }

                world = Matrix.CreateRotationZ(model_Z_rot)
                    * Matrix.CreateRotationX(model_X_rot)
                    * Matrix.CreateRotationY(model_Y_rot)
                    * Matrix.CreateTranslation(model_pos + new Vector3(0, 10, 0));
                DrawModel(test_model, false);
                damage_effect = false;
                sgu_show[0] = false;
                sgu_show[1] = false;
                if (sgu > 0)
                {
                    sgu_show[0] = true;
                }
                if (sgu > 1)
                {
                    sgu_show[1] = true;
                }
                // The flags were already rebuilt from sgu in the shadow pass; rebuilding them here
                // gives the same result for the same sgu.
                for (int a = 0; a < sgu_show.Length; a++)
                {
                    if (sgu_show[a])
                    {
                        world = Matrix.CreateTranslation(sgu_pos[a]);
                        DrawModel(sg_unit, false);
                    }
                }
            }
            if (title_screen == 0)
            {

                world = Matrix.Identity;
                DrawModel(boxModel, false);
            }

            if (title_screen == 0)
            {
                for (int a = 0; a < gate_pos.Length; a++)
                {
                    if (gate_pos[a] != new Vector3(0, 0, 0))
                    {
                        world = Matrix.CreateRotationY(gate_rot[a]) * Matrix.CreateTranslation(gate_pos[a]);
                        DrawModel(gate_sky, false);
                    }
                }
            }
            for (int a = 0; a < tama_show.Length; a++)
            {
                if (tama_show[a])
                {
                    world = Matrix.CreateRotationY(tama_rot[a]) * Matrix.CreateTranslation(tama_pos[a]);
                    if (!tama_ground_type[a])
                    {
                        DrawModel(zidan, false);

                    }
                    else
                    {
                        DrawModel(ground_shot, false);
                    }
                }
            }
            for (int a = 0; a < teki_tama_show.Length; a++)
            {
                if (teki_tama_show[a])
                {
                    if (onoff_hi)
                    {
                        tama_light = true;
                    }
                    world = Matrix.CreateRotationY(teki_tama_rotate) * Matrix.CreateTranslation(teki_tama_pos[a]);
                    DrawModel(teki_tama, false);
                    tama_light = false;
                }
            }
            for (int a = 0; a < teki_show.Length; a++)
            {
                if (teki_show[a])
                {
                    if (teki_damage[a] != 0)
                    {
                        damage_effect = true;
                    }
                    else
                    {
                        damage_effect = false;
                    }
                    if (teki_no[a] == 4)
                    {
                        world = Matrix.CreateRotationZ(teki_rotate[a]) * Matrix.CreateRotationY(teki_Y_rot[a]) * Matrix.CreateTranslation(teki_pos[a]);
                    }
                    else if (teki_no[a] == 7)
                    {
                        world = Matrix.CreateRotationY(teki_rotate[a]) * Matrix.CreateTranslation(teki_pos[a]);
                    }
                    else
                    {
                        world = Matrix.CreateRotationY(teki_Y_rot[a]) * Matrix.CreateTranslation(teki_pos[a]);
                    }
                    DrawModel(teki_model[teki_modelno[a]], false);
                }
            }
            // damage_effect is cleared so the debug markers below and the next frame's first draws
            // start with it off.
            damage_effect = false;

            if (debugtest)
            {
                world = Matrix.CreateTranslation(testpos);
                DrawModel(testModel, false);
                world = Matrix.CreateTranslation(testpos + Vector3.Up * 40);
                DrawModel(testModel, false);
                world = Matrix.CreateTranslation(testpos + cameraForward * 40);
                DrawModel(test2Model, false);
                world = Matrix.CreateTranslation(testpos + cameraRight * 40);
                DrawModel(test3Model, false);
                world = Matrix.CreateTranslation(testpos + flatFront * 40);
                DrawModel(test4Model, false);
            }
        }

        /// <summary>
        /// Sets up every effect of every mesh and then draws the mesh. Each effect must define both
        /// technique names and the parameters World, View, Projection, LightDirection,
        /// LightViewProj, damage and tama_light, plus ShadowMap for the main pass. A missing
        /// parameter yields a null lookup, and SetValue on it throws.
        /// </summary>
        private void DrawModel(Model model, bool createShadowMap)
        {
            string techniqueName = createShadowMap ? "CreateShadowMap" : "DrawWithShadowMap";
            Matrix[] transforms = new Matrix[model.Bones.Count];
            // Absolute bone transforms place each mesh relative to the model root; multiplying by
            // world afterwards moves the whole model.
            model.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect currentEffect in mesh.Effects)
                {
                    // createShadowMap picks the technique, so one effect file serves both the
                    // shadow pass and the main pass.
                    currentEffect.CurrentTechnique = currentEffect.Techniques[techniqueName];
                    currentEffect.Parameters["World"].SetValue(transforms[mesh.ParentBone.Index] * world);
                    currentEffect.Parameters["View"].SetValue(view);
                    currentEffect.Parameters["Projection"].SetValue(projection);
                    currentEffect.Parameters["LightDirection"].SetValue(lightDir);
                    // lightViewProjection is read from the shared field and not from
                    // CreateLightViewProjectionMatrix; both passes use whatever value it holds at
                    // the time of the call.
                    currentEffect.Parameters["LightViewProj"].SetValue(lightViewProjection);
                    currentEffect.Parameters["damage"].SetValue(damage_effect);
                    currentEffect.Parameters["tama_light"].SetValue(tama_light);
                    if (!createShadowMap)
                    {
                        // The shadow map is bound as a texture only in the main pass. During the
                        // shadow pass it is the current render target and cannot also be read as
                        // an input.
                        currentEffect.Parameters["ShadowMap"].SetValue(shadowRenderTarget);
                    }
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Draws the shadow map at 128×128 pixels in the top-left corner. Opaque blending shows the
        /// raw values, and point clamping keeps individual texels visible.
        /// </summary>
        private void DrawShadowMapToScreen()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred,
                BlendState.Opaque,
                SamplerState.PointClamp,
                null,
                null);
            spriteBatch.Draw(shadowRenderTarget, new Rectangle(0, 0, 128, 128), Color.White);
            spriteBatch.End();

            // Unbinding texture slot 0 keeps shadowRenderTarget from staying bound as an input
            // when it is next set as a render target. Restoring LinearWrap undoes the PointClamp
            // state that SpriteBatch applied to slot 0.
            GraphicsDevice.Textures[0] = null;
            GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
        }
    }
}
