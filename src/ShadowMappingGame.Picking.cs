using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace ShadowMapping
{
    public partial class ShadowMappingGame : Microsoft.Xna.Framework.Game
    {
		private void UpdatePicking(GameTime gameTime)
		{
			// Pushes scale with frame time in milliseconds. At 16.7 ms a player probe moves
			// model_pos by about 16.7 * 0.09 ≈ 1.5 units per hit, because faceNormal is unit
			// length. An enemy probe moves by about 16.7 * 0.4 ≈ 6.7 units.
			float f = (float)(gameTime.ElapsedGameTime.TotalMilliseconds);
			float shotspead = 0.09f;
			float tekispead = 0.4f;

			viewMatrix = view;

			//create a ray from the sight ----------------------
			Vector3 sightpoint=model_pos - flatFront * 20f + new Vector3(0f, 15f, 0);
			Vector3 sightpoint2=flatFront;
			// The ray starts 20 units behind and 15 above model_pos, measured along flatFront. The
			// 40-unit limit below therefore reaches 20 ahead: a hit at distance 30 is a wall 10
			// units in front.
			Ray sightRay=new Ray(sightpoint, sightpoint2);

			// test
			if (testmode1)
			{
				testmode1_vec = sightpoint + sightpoint2 * 40f;
				testmode1_vecd = sightpoint;
			}

			// pickedModelName is cleared only here and before the enemy and shot rays. Later
			// probes overwrite it, so DrawPickedTriangle shows the last hit of the frame.
			pickedModelName = null;
			float nearestDistance = float.MaxValue;
			Vector3 faceNormal = Vector3.Zero;
			Vector3 vertex12,vertex22,vertex32;
			Vector3 vector1,vector2,vector3;
			

			for (int i = 0; i < models.Length; i++)
			{
				bool insideBoundingSphere;
				float? distance = RayIntersectsModel(sightRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
					, out vertex12, out vertex22, out vertex32);

				if (distance.HasValue)
				{
						if ((distance<40f) && (distance < nearestDistance))
						{
						nearestDistance = distance.Value;
						pickedModelName = ModelFilenames[i];
						
						//get the two edge vecters
						vector1 = vertex32 - vertex12;
						vector2 = vertex22 - vertex12;

						// caluclate the facenormal
						faceNormal = Vector3.Cross(vector1, vector2);
						faceNormal.Normalize();
						
						// update the visual debug information (used in DrawPickedTriangle)
						pickedTriangle[0].Position = vertex12 + faceNormal*5f;
						pickedTriangle[1].Position = vertex22 + faceNormal*5f;
						pickedTriangle[2].Position = vertex32 + faceNormal*5f;
						}
				}
			}

			// faceNormal stays zero when nothing is hit in range, so this add then does nothing.
			// Each later probe is built from the already pushed model_pos, so reordering the
			// probes changes the result.
			model_pos += faceNormal * f*shotspead;
			
//----------------- 2 -----------------
			
			//create a ray from the sight2 (+)
			sightpoint = (model_pos - cameraRight*6f) - flatFront * 20f + new Vector3(0f, 25f, 0);
			sightpoint2 = flatFront;
			sightRay = new Ray(sightpoint, sightpoint2);

			// test
			if (testmode1)
			{
				testmode1_vecb = sightpoint + sightpoint2 * 40f;
				testmode1_vece = sightpoint;
			}

			nearestDistance = float.MaxValue;
			faceNormal = Vector3.Zero;
			

			for (int i = 0; i < models.Length; i++)
			{
				bool insideBoundingSphere;
				float? distance = RayIntersectsModel(sightRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
					, out vertex12, out vertex22, out vertex32);

				if (distance.HasValue)
				{
						if ((distance<40f) && (distance < nearestDistance))
						{
						nearestDistance = distance.Value;
						pickedModelName = ModelFilenames[i];
						
						//get the two edge vecters
						vector1 = vertex32 - vertex12;
						vector2 = vertex22 - vertex12;

						// caluclate the facenormal
						faceNormal = Vector3.Cross(vector1, vector2);
						faceNormal.Normalize();
						
						// update the visual debug information (used in DrawPickedTriangle)
						pickedTriangle[0].Position = vertex12 + faceNormal*5f;
						pickedTriangle[1].Position = vertex22 + faceNormal*5f;
						pickedTriangle[2].Position = vertex32 + faceNormal*5f;

						test_cross_pos = vertex32;

						}
				}
			}

			model_pos += faceNormal * f*shotspead;

//----------------- 3 -----------------
			
			//create a ray from the sight3 (-)
			sightpoint = (model_pos + cameraRight * 6f) - flatFront * 20f + new Vector3(0f, 25f, 0);
			sightpoint2 = flatFront;
			sightRay = new Ray(sightpoint, sightpoint2);

			// test
			if (testmode1)
			{
				testmode1_vecc = sightpoint + sightpoint2 * 40f;
				testmode1_vecf = sightpoint;
			}

			nearestDistance = float.MaxValue;
			faceNormal = Vector3.Zero;
			

			for (int i = 0; i < models.Length; i++)
			{
				bool insideBoundingSphere;
				float? distance = RayIntersectsModel(sightRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
					, out vertex12, out vertex22, out vertex32);

				if (distance.HasValue)
				{
						if ((distance<40f) && (distance < nearestDistance))
						{
						nearestDistance = distance.Value;
						pickedModelName = ModelFilenames[i];
						
						//get the two edge vecters
						vector1 = vertex32 - vertex12;
						vector2 = vertex22 - vertex12;

						// caluclate the facenormal
						faceNormal = Vector3.Cross(vector1, vector2);
						faceNormal.Normalize();
						
						// update the visual debug information (used in DrawPickedTriangle)
						pickedTriangle[0].Position = vertex12 + faceNormal*5f;
						pickedTriangle[1].Position = vertex22 + faceNormal*5f;
						pickedTriangle[2].Position = vertex32 + faceNormal*5f;

						test_cross_pos = vertex32;

						}
				}
			}

			model_pos += faceNormal * f*shotspead;

//----------------- 4 -----------------
			
			//create a ray from the undersight (horizon)
			sightpoint = model_pos + cameraRight * 6f  + new Vector3(0f, 15f, 0);
			sightpoint2 = -cameraRight;
			// This ray starts 6 units along cameraRight and points back along -cameraRight. The
			// 12-unit limit spans the player's width from +6 to -6.
			sightRay = new Ray(sightpoint, sightpoint2);

			// test
			if (testmode1)
			{
				testmode1_vecg = sightpoint + sightpoint2 * 12f;
				testmode1_vech = sightpoint;
			}

			nearestDistance = float.MaxValue;
			faceNormal = Vector3.Zero;
			

			for (int i = 0; i < models.Length; i++)
			{
				bool insideBoundingSphere;
				float? distance = RayIntersectsModel(sightRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
					, out vertex12, out vertex22, out vertex32);

				if (distance.HasValue)
				{
						if ((distance<12f) && (distance < nearestDistance))
						{
						nearestDistance = distance.Value;
						pickedModelName = ModelFilenames[i];
						
						//get the two edge vecters
						vector1 = vertex32 - vertex12;
						vector2 = vertex22 - vertex12;

						// caluclate the facenormal
						faceNormal = Vector3.Cross(vector1, vector2);
						faceNormal.Normalize();
						
						// update the visual debug information (used in DrawPickedTriangle)
						pickedTriangle[0].Position = vertex12 + faceNormal*5f;
						pickedTriangle[1].Position = vertex22 + faceNormal*5f;
						pickedTriangle[2].Position = vertex32 + faceNormal*5f;

						test_cross_pos = vertex32;

						}
				}
			}

			// Side pushes are 1.8 times stronger than the forward ones.
			model_pos += faceNormal * f*shotspead * 1.8f;

//----------------- 5 -----------------
			
			//create a ray from the undersight2 (horizon)
			sightpoint = model_pos + cameraRight * 6f + new Vector3(0f, 25f, 0);
			sightpoint2 = -cameraRight;
			sightRay = new Ray(sightpoint, sightpoint2);

			// test
			if (testmode1)
			{
				testmode1_veci = sightpoint + sightpoint2 * 12f;
				testmode1_vecj = sightpoint;
			}

			nearestDistance = float.MaxValue;
			faceNormal = Vector3.Zero;
			

			for (int i = 0; i < models.Length; i++)
			{
				bool insideBoundingSphere;
				float? distance = RayIntersectsModel(sightRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
					, out vertex12, out vertex22, out vertex32);

				if (distance.HasValue)
				{
						if ((distance<12f) && (distance < nearestDistance))
						{
						nearestDistance = distance.Value;
						pickedModelName = ModelFilenames[i];
						
						//get the two edge vecters
						vector1 = vertex32 - vertex12;
						vector2 = vertex22 - vertex12;

						// caluclate the facenormal
						faceNormal = Vector3.Cross(vector1, vector2);
						faceNormal.Normalize();
						
						// update the visual debug information (used in DrawPickedTriangle)
						pickedTriangle[0].Position = vertex12 + faceNormal*5f;
						pickedTriangle[1].Position = vertex22 + faceNormal*5f;
						pickedTriangle[2].Position = vertex32 + faceNormal*5f;

						test_cross_pos = vertex32;

						}
				}
			}

			model_pos += faceNormal * f*shotspead*1.8f;

//----------------- ジャンプの床 -----------------
			if (jump_fg != 0)
			{
			
			//create a ray from the undersight (vertical)
			sightpoint = model_pos +syojun_vec3_base;
			// Normalized to (0, -1, 0), so the hit distance equals the height above the floor.
			sightpoint2 = new Vector3(0f, -1.5f, 0f);
			sightpoint2.Normalize();
			sightRay = new Ray(sightpoint, sightpoint2);

			nearestDistance = float.MaxValue;
			
			float jumpheight = 0f;

			for (int i = 0; i < models.Length; i++)
			{
				bool insideBoundingSphere;
				float? distance = RayIntersectsModel(sightRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
					, out vertex12, out vertex22, out vertex32);

				if (distance.HasValue)
				{
						if ((distance<8000f) && (distance < nearestDistance))
						{
						nearestDistance = distance.Value;
						jumpheight = distance.Value;
						pickedModelName = ModelFilenames[i];
						
						//get the two edge vecters
						vector1 = vertex32 - vertex12;
						vector2 = vertex22 - vertex12;

						// caluclate the facenormal
						faceNormal = Vector3.Cross(vector1, vector2);
						faceNormal.Normalize();
						
						// update the visual debug information (used in DrawPickedTriangle)
						pickedTriangle[0].Position = vertex12 + faceNormal*5f;
						pickedTriangle[1].Position = vertex22 + faceNormal*5f;
						pickedTriangle[2].Position = vertex32 + faceNormal*5f;
						}
				}
			}

				// With no hit, jumpheight stays 0 and the marker keeps its previous position.
				if (jumpheight > 0f)
				{
					Viewport viewport = this.graphics.GraphicsDevice.Viewport;
				

					Vector3 syojun3,ScreenPosition;
					syojun3 = sightpoint + sightpoint2 * jumpheight;

					syojun_vec3 = syojun3;

					// syojun3 is already in world space, hence the identity world matrix. The
					// result is in viewport pixels.
					ScreenPosition = viewport.Project
									      (syojun3, projection, view, Matrix.Identity);
					syojun_pos=new Vector2(ScreenPosition.X,ScreenPosition.Y);
				}

			}

//----------------- 敵 -----------------

		for (int t = 0; t < teki_show.Length; t++)
		{
			bool se1=false;
			bool se2=false;
			bool se3=false;

			if (teki_show[t]==true)
			{

			// Move types 0, 10 and 20 skip wall avoidance entirely, as do enemies with no life
			// left.
			if ((teki_life[t] > 0)&&(teki_movetype[t]!=0)&&(teki_movetype[t]!=10)&&(teki_movetype[t]!=20))
			{

				//create a ray from the sight ----------------------
				sightpoint = teki_pos[t] - teki_muki[t] * 10f + new Vector3(0f, 15f, 0);
				sightpoint2 = teki_muki[t];
				sightRay = new Ray(sightpoint, sightpoint2);

				// test
				if (testmode1)
				{
					testmode1_vec = sightpoint + sightpoint2 * 40f;
					testmode1_vecd = sightpoint;
				}

				pickedModelName = null;
				nearestDistance = float.MaxValue;
				faceNormal = Vector3.Zero;

				for (int i = 0; i < models.Length; i++)
				{
					bool insideBoundingSphere;
					float? distance = RayIntersectsModel(sightRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
						, out vertex12, out vertex22, out vertex32);

					if (distance.HasValue)
					{
						if ((distance < teki_intersection[t]) && (distance < nearestDistance))
						{
							se1 = true;
							nearestDistance = distance.Value;
							pickedModelName = ModelFilenames[i];

							//get the two edge vecters
							vector1 = vertex32 - vertex12;
							vector2 = vertex22 - vertex12;

							// caluclate the facenormal
							faceNormal = Vector3.Cross(vector1, vector2);
							faceNormal.Normalize();

							// update the visual debug information (used in DrawPickedTriangle)
							pickedTriangle[0].Position = vertex12 + faceNormal * 5f;
							pickedTriangle[1].Position = vertex22 + faceNormal * 5f;
							pickedTriangle[2].Position = vertex32 + faceNormal * 5f;
						}
					}
				}

				teki_pos[t] += faceNormal * f * tekispead;


				// Side probes run only for move type 99. For any other type, se2 and se3 stay
				// false.
				if (teki_movetype[t] == 99)
				{
					//create a ray from the sight2 (+)
					sightpoint = (teki_pos[t] - teki_Right[t] * 6f) - teki_muki[t] * 20f + new Vector3(0f, 25f, 0);
					sightpoint2 = teki_muki[t];
					sightRay = new Ray(sightpoint, sightpoint2);

					// test
					if (testmode1)
					{
						testmode1_vecb = sightpoint + sightpoint2 * 40f;
						testmode1_vece = sightpoint;
					}

					nearestDistance = float.MaxValue;
					faceNormal = Vector3.Zero;


					for (int i = 0; i < models.Length; i++)
					{
						bool insideBoundingSphere;
						float? distance = RayIntersectsModel(sightRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
							, out vertex12, out vertex22, out vertex32);

						if (distance.HasValue)
						{
							if ((distance < teki_intersection[t]) && (distance < nearestDistance))
							{
								se2 = true;

								nearestDistance = distance.Value;
								pickedModelName = ModelFilenames[i];

								//get the two edge vecters
								vector1 = vertex32 - vertex12;
								vector2 = vertex22 - vertex12;

								// caluclate the facenormal
								faceNormal = Vector3.Cross(vector1, vector2);
								faceNormal.Normalize();

								// update the visual debug information (used in DrawPickedTriangle)
								pickedTriangle[0].Position = vertex12 + faceNormal * 5f;
								pickedTriangle[1].Position = vertex22 + faceNormal * 5f;
								pickedTriangle[2].Position = vertex32 + faceNormal * 5f;

								test_cross_pos = vertex32;

							}
						}
					}

					teki_pos[t] += faceNormal * f * tekispead;
				}

				if (teki_movetype[t] == 99)
				{
					//create a ray from the sight3 (-)
					sightpoint = (teki_pos[t] + teki_Right[t] * 6f) - teki_muki[t] * 20f + new Vector3(0f, 25f, 0);
					sightpoint2 = teki_muki[t];
					sightRay = new Ray(sightpoint, sightpoint2);

					// test
					if (testmode1)
					{
						testmode1_vecc = sightpoint + sightpoint2 * 40f;
						testmode1_vecf = sightpoint;
					}

					nearestDistance = float.MaxValue;
					faceNormal = Vector3.Zero;


					for (int i = 0; i < models.Length; i++)
					{
						bool insideBoundingSphere;
						float? distance = RayIntersectsModel(sightRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
							, out vertex12, out vertex22, out vertex32);

						if (distance.HasValue)
						{
							if ((distance < teki_intersection[t]) && (distance < nearestDistance))
							{
								se3 = true;

								nearestDistance = distance.Value;
								pickedModelName = ModelFilenames[i];

								//get the two edge vecters
								vector1 = vertex32 - vertex12;
								vector2 = vertex22 - vertex12;

								// caluclate the facenormal
								faceNormal = Vector3.Cross(vector1, vector2);
								faceNormal.Normalize();

								// update the visual debug information (used in DrawPickedTriangle)
								pickedTriangle[0].Position = vertex12 + faceNormal * 5f;
								pickedTriangle[1].Position = vertex22 + faceNormal * 5f;
								pickedTriangle[2].Position = vertex32 + faceNormal * 5f;

								test_cross_pos = vertex32;

							}
						}
					}

					teki_pos[t] += faceNormal * f * tekispead;
				}


				// Self-destruct counting. timeALL is armed once, and the count is reset at that
				// point. The count rises only while teki_zibaku_time is zero; setting it to 0.001
				// stops counting until it is back at zero.
				if ((se1 == true) || (se2 == true) || (se3 == true))
				{
					if (teki_zibaku_timeALL[t] == 0f)
					{
						teki_zibaku_timeALL[t] = 0.001f;
						teki_zibaku_count[t] = 0;
					}

					if (teki_zibaku_time[t] == 0f)
					{
						teki_zibaku_count[t]++;
						
						// Move type 20 or more blows up at the seventh counted contact. Other
						// enemies, except numbers 5, 6 and 8, blow up at exactly the 25th. Since
						// the count rises by one each time, == 25 is reached only once.
						if (((teki_movetype[t]>=20)&&(teki_zibaku_count[t] >= 7))||
								((teki_no[t]!=5)&&(teki_no[t]!=6)&&(teki_no[t]!=8)
								   &&(teki_zibaku_count[t] == 25)
									))
						{
							// The enemy is hidden even when every explosion slot is busy; in that
							// case no explosion is shown. zibakucomp makes sure only the first
							// free slot is claimed.
							teki_show[t] = false;
							bool zibakucomp=false;
							for (int ex = 0; ex < explosion_show.Length; ex++)
							{
								if ((zibakucomp==false)&&(explosion_show[ex] == false))
								{
									zibakucomp = true;
										explosion_show[ex] = true;
										explosion_pos[ex] = teki_pos[t] + teki_muki[t] * 20f;
										explosion_life[ex] = 0.01f;
								}
							}
						}
						else
						{
							teki_zibaku_time[t] = 0.001f;
						}
					
					}
				}

				// Probe results choose the steering pattern, after the old pattern is saved in
				// teki_kinshi_moveptn. Front only, or the -Right probe (se2) only, gives 2. The
				// +Right probe (se3) only gives 3. Front with se2 gives 12, and front with se3
				// gives 13. Both sides blocked without the front changes nothing.
				if (se1 == false)
				{
					if ((se2 == true) && (se3 == false))
					{
						teki_kinshi_moveptn[t] = teki_moveptn[t];
						teki_moveptn[t] = 2;
						teki_kinshi_time[t] = 0.001f;
					}

					if (se2 == false)
					{
						if (se3 == true)
						{
							teki_kinshi_moveptn[t] = teki_moveptn[t];
							teki_moveptn[t] = 3;
							teki_kinshi_time[t] = 0.001f;
						}
					}
				}

				if (se1 == true)
				{

					if ((se2 == true) && (se3 == false))
					{
						teki_kinshi_moveptn[t] = teki_moveptn[t];
						teki_moveptn[t] = 12;
						teki_kinshi_time[t] = 0.001f;
					}

					if (se2 == false)
					{
						if (se3 == true)
						{
							teki_kinshi_moveptn[t] = teki_moveptn[t];
							teki_moveptn[t] = 13;
							teki_kinshi_time[t] = 0.001f;
						}
					}

					if ((se2 == false) && (se3 == false))
					{
						teki_kinshi_moveptn[t] = teki_moveptn[t];
						teki_moveptn[t] = 2;
						teki_kinshi_time[t] = 0.001f;
					}

					if (se2 == true)
					{
						if (se3 == true)
						{
							teki_kinshi_moveptn[t] = teki_moveptn[t];
							// All three probes blocked: a move type 20+ enemy in pattern 1 picks
							// 12 or 13 at random. Any other enemy stops (nowmoving 0) and keeps
							// its current pattern.
							if ((teki_movetype[t] >= 20) && (teki_moveptn[t] == 1))
							{
								int teki_moveWK = random.Next(2);

								if (teki_moveWK == 0)
								{
									teki_moveptn[t] = 12;
									teki_kinshi_time[t] = 0.001f;
									teki_nowmoving[t] = 0.001f;
								}
								else
								{
									teki_moveptn[t] = 13;
									teki_kinshi_time[t] = 0.001f;
									teki_nowmoving[t] = 0.001f;
								}

							}
							else
							{
								teki_nowmoving[t] = 0f;
								teki_kinshi_time[t] = 0.001f;
							}
						}
					}

				}



				// Ground probe for move types 20–29, except enemy number 2. It starts 10 above the
				// enemy, so hits within 15 reach 5 below its feet. Only hits within 10, at or
				// above the feet, update faceNormal and the debug triangle.
				if ((teki_no[t]!=2)&&(teki_movetype[t] >= 20) && (teki_movetype[t] < 30))
				{

					//create a ray from the undersight (vertical)
					sightpoint = teki_pos[t]+new Vector3(0f, 10f, 0f);
					sightpoint2 = new Vector3(0f, -1f, 0f);
					sightpoint2.Normalize();
					sightRay = new Ray(sightpoint, sightpoint2);

					nearestDistance = float.MaxValue;
					faceNormal = Vector3.Zero;
			

					for (int i = 0; i < models.Length; i++)
					{
						bool insideBoundingSphere;
						float? distance = RayIntersectsModel(sightRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
							, out vertex12, out vertex22, out vertex32);

						if (distance.HasValue)
						{
								if ((distance <= 15))
								{
									if ((distance < nearestDistance))
									{
										nearestDistance = distance.Value;

										float teki_height1 = distance.Value;

										if (teki_height1 > 10)
										{ teki_height1 = 10f; }

										if (distance <= 10f)
										{
											pickedModelName = ModelFilenames[i];
										
											//get the two edge vecters
											vector1 = vertex32 - vertex12;
											vector2 = vertex22 - vertex12;

											// caluclate the facenormal
											faceNormal = Vector3.Cross(vector1, vector2);
											faceNormal.Normalize();
										
											// update the visual debug information (used in DrawPickedTriangle)
											pickedTriangle[0].Position = vertex12 + faceNormal*5f;
											pickedTriangle[1].Position = vertex22 + faceNormal*5f;
											pickedTriangle[2].Position = vertex32 + faceNormal*5f;

											test_cross_pos = vertex32;
										}
									}
								}
						}
					}


				}


				}
				}
			}

			for (int t = 0; t < tama_show.Length; t++)
			{
				if (tama_show[t] == true)
				{
					// The wall ray is cast once per shot, and the hit point is cached in tama_dis.
					// The cached point stays meaningful only while the shot keeps flying along
					// tama_muki.
					if (tama_dis_check[t] == false)
					{
						tama_dis_check[t] = true;

						//create a ray from the shot position along its direction
						Vector3 point3 = tama_pos[t];
						Vector3 point3B = tama_muki[t];
						
						Ray screenRay = new Ray(point3,point3B);
						pickedModelName = null;
						nearestDistance = float.MaxValue;
						for (int i = 0; i < models.Length; i++)
						{
							bool insideBoundingSphere;
							float? distance = RayIntersectsModel(screenRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
								, out vertex12, out vertex22, out vertex32);

							if (distance.HasValue)
							{
								if (distance < nearestDistance)
								{
									nearestDistance = distance.Value;
									pickedModelName = ModelFilenames[i];
									tama_dis[t] = tama_pos[t] + tama_muki[t] * distance.Value;
								}
							}
						}
					}
					// 99999 on every axis means no wall was found on this line. Otherwise the shot
					// explodes once it is within 10 units of the cached hit point.
					if ((tama_dis[t] != new Vector3(99999f, 99999f, 99999f)) && (Vector3.Distance(tama_dis[t], tama_pos[t]) < 10f))
					{
						se_kabe_shoot.Play(option_vol * 0.1f, 0.0f, 0.0f);

						bool explosion_sts = false;

						for (int ex = 0; ex < explosion_show.Length; ex++)
						{
							if (explosion_sts == false)
							{
								if (explosion_show[ex] == false)
								{
									explosion_sts = true;
									explosion_show[ex] = true;
									explosion_pos[ex] = tama_pos[t];
									explosion_life[ex] = 0.01f;
								}
							}
						}

						// Only ground shots raise a storm, which starts at size 0.
						if (tama_ground_type[t] == true)
						{
							bool storm_sts = false;

							for (int st = 0; st < storm_show.Length; st++)
							{
								if (storm_sts == false)
								{
									if (storm_show[st] == false)
									{
										storm_sts = true;
										storm_pos[st] = tama_pos[t];
										storm_size[st] = 0f;
										storm_life[st] = 0.001f;
										storm_show[st] = true;
									}
								}
							}
						}

						// Clearing dis_check and restoring the sentinel lets this slot start a
						// fresh wall test when it is reused.
						tama_life[t] = 0f;
						tama_show[t] = false;
						tama_pos[t] = Vector3.Zero;
						tama_dis_check[t] = false;
						tama_dis[t] = new Vector3(99999f, 99999f, 99999f);
						tama_ground_type[t] = false;
					}
				}
			}

			for (int t = 0; t < teki_tama_show.Length; t++)
			{
				if (teki_tama_show[t] == true)
				{
					if (teki_tama_dis_check[t] == false)
					{
						teki_tama_dis_check[t] = true;

						//create a ray from the shot position along its direction
						Vector3 point3 = teki_tama_pos[t];
						Vector3 point3B = teki_tama_muki[t];

						Ray screenRay = new Ray(point3, point3B);
						pickedModelName = null;
						nearestDistance = float.MaxValue;
						for (int i = 0; i < models.Length; i++)
						{
							bool insideBoundingSphere;
							float? distance = RayIntersectsModel(screenRay, models[i], modelWorldTransforms[i], out insideBoundingSphere
								, out vertex12, out vertex22, out vertex32);

							if (distance.HasValue)
							{
								if (distance < nearestDistance)
								{
									nearestDistance = distance.Value;
									pickedModelName = ModelFilenames[i];
									teki_tama_dis[t] = teki_tama_pos[t] + teki_tama_muki[t] * distance.Value;
								}
							}
						}
					}
					// Enemy shots use the same cache and sentinel as player shots but never raise
					// storms.
					if ((teki_tama_dis[t] != new Vector3(99999f, 99999f, 99999f)) && (Vector3.Distance(teki_tama_dis[t], teki_tama_pos[t]) < 10f))
					{
						se_kabe_shoot.Play(option_vol * 0.1f, 0.0f, 0.0f);

						bool explosion_sts = false;

						for (int ex = 0; ex < explosion_show.Length; ex++)
						{
							if (explosion_sts == false)
							{
								if (explosion_show[ex] == false)
								{
									explosion_sts = true;
									explosion_show[ex] = true;
									explosion_pos[ex] = teki_tama_pos[t];
									explosion_life[ex] = 0.01f;
								}
							}
						}

						teki_tama_life[t] = 0f;
						teki_tama_show[t] = false;
						teki_tama_pos[t] = Vector3.Zero;
						teki_tama_dis_check[t] = false;
						teki_tama_dis[t] = new Vector3(99999f, 99999f, 99999f);
					}
				}
			}

		}




    /// <summary>
    /// Checks whether a ray intersects a model.
    /// This method needs the model transform matrix because the Model
    /// class does not keep it internally.
    /// </summary>
    /// <param name="ray">The ray to use for the hit test</param>
    /// <param name="model">The model to test</param>
    /// <param name="modelTransform">The world transform of the model.</param>
    /// <param name="insideBoundingSphere">Always set to true</param>
    /// <returns>the distance to the nearest hit triangle, or null if none was hit</returns>
    private static float? RayIntersectsModel(Ray ray, Model model, Matrix modelTransform, out bool insideBoundingSphere
		,out Vector3 vertex12,out Vector3 vertex22,out Vector3 vertex32 

    )
    {
        // the vertices of the triangle facing the ray
		vertex12 =Vector3.Zero;
		vertex22=Vector3.Zero;
		vertex32=Vector3.Zero;

        // The Ray structure uses absolute world coordinates, but the
        // triangle data we recorded was relative to the model origin.
        // One way to deal with this would be to transform the triangle
        // by the world transform before running our ray intersection
        // test, but it is more efficient to do the intersection test
        // relative to the model origin, so we need to transform the
        // world space ray to model space, which the following code does.
        // This can be useful when you do picking and already know the exact ray.
        Matrix inv_modelTransform = Matrix.Invert(modelTransform);
        ray.Position = Vector3.Transform(ray.Position, inv_modelTransform);
        // TransformNormal applies the same linear part to the direction, so the returned distance
        // is also the ray parameter in world space. Callers can therefore use origin + direction *
        // distance to get the world hit point, even when the model transform scales.
        ray.Direction = Vector3.TransformNormal(ray.Direction, inv_modelTransform);

        // read the triangle data from the model Tag property
        Dictionary<string, object> modelData = (Dictionary<string, object>)model.Tag;
        // A model whose Tag was not set by the picking processor stops the frame with an exception
        // rather than being skipped.
        if (modelData == null)
        {
            throw new InvalidOperationException("Model.Tag is not set correctly. Make sure your model was built using the custom TrianglePickingProcessor.");
        }

        insideBoundingSphere = true;

        Nullable<float> nearestTriangle=null;

        // iterate through the triangles and test them using the ray intersection method
        Vector3[] vertices = (Vector3[])modelData["Vertices"];
        for (int i = 0; i < vertices.Length; i += 3)
        {
            Vector3 vertex1 = vertices[i];
            Vector3 vertex2 = vertices[i + 1];
            Vector3 vertex3 = vertices[i + 2];

            Nullable<float> result;
            RayIntersectsTriangle(ref ray, ref vertex1, ref vertex2, ref vertex3, out result);

            if (result.HasValue)
            {
				if (nearestTriangle.HasValue)
				{
					// Only a strictly smaller distance replaces the current one, so on a tie the
					// first triangle found is kept.
					if (result < nearestTriangle)
					{
						nearestTriangle = result;

						// store the vertices into the vertex3 ref vars, with the world transform applied
						Vector3.Transform(ref vertex1, ref modelTransform, out vertex12);
						Vector3.Transform(ref vertex2, ref modelTransform, out vertex22);
						Vector3.Transform(ref vertex3, ref modelTransform, out vertex32);

					}
				}
				else
				{
                nearestTriangle = result;

				// store the vertices into the vertex3 ref vars, with the world transform applied
				Vector3.Transform(ref vertex1, ref modelTransform, out vertex12);
				Vector3.Transform(ref vertex2, ref modelTransform, out vertex22);
				Vector3.Transform(ref vertex3, ref modelTransform, out vertex32);
				}

            }
        }

        // the nearest hit, or null if no triangle was hit
        return nearestTriangle;
    }


	private static void RayIntersectsTriangle(ref Ray ray, ref Vector3 vertex1, ref Vector3 vertex2, ref Vector3 vertex3, out Nullable<float> result)
	{
		// Compute vectors along two edges of the triangle.
		Vector3 edge1;
		Vector3 edge2;

		Vector3.Subtract(ref vertex2, ref vertex1, out edge1);
		Vector3.Subtract(ref vertex3, ref vertex1, out edge2);

		// Compute the determinant.
		Vector3 directionCrossEdge2;
		Vector3.Cross(ref ray.Direction, ref edge2, out directionCrossEdge2);

		float determinant;
		Vector3.Dot(ref edge1, ref directionCrossEdge2, out determinant);

		// If the ray is parallel to the triangle plane, there is no collision.
		if (determinant > -float.Epsilon && determinant < float.Epsilon)
		{
			result = null;
			return;
		}

		float inverseDeterminant = 1.0f / determinant;

		// Calculate the U parameter of the intersection point.
		Vector3 distanceVector;
		Vector3.Subtract(ref ray.Position, ref vertex1, out distanceVector);

		float triangleU;
		Vector3.Dot(ref distanceVector, ref directionCrossEdge2, out triangleU);
		triangleU *= inverseDeterminant;

		// Make sure it is inside the triangle.
		if (triangleU < 0 || triangleU > 1)
		{
			result = null;
			return;
		}

		// Calculate the V parameter of the intersection point.
		Vector3 distanceCrossEdge1;
		Vector3.Cross(ref distanceVector, ref edge1, out distanceCrossEdge1);

		float triangleV;
		Vector3.Dot(ref ray.Direction, ref distanceCrossEdge1, out triangleV);
		triangleV *= inverseDeterminant;

		// Make sure it is inside the triangle.
		if (triangleV < 0 || triangleU + triangleV > 1)
		{
			result = null;
			return;
		}

		// Compute the distance along the ray to the triangle.
		float rayDistance;
		Vector3.Dot(ref edge2, ref distanceCrossEdge1, out rayDistance);
		rayDistance *= inverseDeterminant;

		// Is the triangle behind the ray origin?
		if (rayDistance < 0)
		{
			result = null;
			return;
		}

		result = rayDistance;
	}

	#region draw extensions

	private void DrawPickedTriangle()
	{
		
		if (pickedModelName != null)
		{
			GraphicsDevice device = graphics.GraphicsDevice;

			device.RasterizerState = WireFrame;
			// Depth testing is off so the wireframe shows through the level geometry.
			device.DepthStencilState = DepthStencilState.None;

			lineEffect.Projection = projectionMatrix;
			lineEffect.View = viewMatrix;
			
			lineEffect.CurrentTechnique.Passes[0].Apply();
			device.DrawUserPrimitives(PrimitiveType.TriangleList, pickedTriangle, 0, 1);

			// This restores fixed states, not the ones that were in effect before the call.
			device.RasterizerState = RasterizerState.CullCounterClockwise;
			device.DepthStencilState = DepthStencilState.Default;

		}
	}

	#endregion

	}
}
