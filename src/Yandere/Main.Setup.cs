/*
 * Sets up and runs the world around the characters. Awake fills the character slots and the scene
 * lookups (seats, waypoints, toilets) and loads the saved settings and missions. Start builds the
 * fence, applies the outline shaders, hides the UI windows and applies the weather, then dresses
 * the students a frame later. Update moves the clock on, ends attacks and rerolls the weather when
 * its timer runs out. Weather prefabs are kept in whether1/whether2 so the next change can destroy
 * them. Save and load move money, day, reputation and lovers between the characters and
 * PlayerData/user2 through working copies under per-slot SaveData keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using iRobi;

namespace Yandere
{
	public partial class Main : MonoBehaviour
	{
		/// <summary>
		/// Resets the weather index and destroys any spawned rain or lightning objects.
		/// setWeather(3) also comes through here before it starts makeSnow.
		/// </summary>
		void Sunny()
		{
			whether = 0;
			if (whether1)
			{
				// Unity's bool test on an object is false for destroyed objects too, so a stale
				// reference is skipped here as well as a null one.
				Destroy(whether1);
			}
			if (whether2)
			{
				Destroy(whether2);
			}
		}
		void Rainy()
		{
			// Rain turns any snow off by putting the plain diffuse shader back on the snow
			// materials.
			setSnow(0f);
			whether = 1;
			if (whether1)
			{
				Destroy(whether1);
			}
			if (whether2)
			{
				Destroy(whether2);
			}
			// The rain prefab is parented under the slot-2 object, so the effect moves with that
			// character.
			whether1 = (GameObject)Instantiate(Resources.Load("Rain Storm Parent Mobile"), CharacterObjects[2].transform);
			// The two particle systems are found by child name inside the new instance and are
			// started explicitly.
			RainInner = FindDeep2(whether1, "RainInner").GetComponent<ParticleSystem>();
			RainOuter = FindDeep2(whether1, "RainOuter").GetComponent<ParticleSystem>();
			RainInner.Play();
			RainOuter.Play();
		}
		void ThunderStorm()
		{
			setSnow(0f);
			// Stores 1, the same index as rain, not the 2 that setWeather was given.
			whether = 1;
			if (whether1)
			{
				Destroy(whether1);
			}
			if (whether2)
			{
				Destroy(whether2);
			}
			whether1 = (GameObject)Instantiate(Resources.Load("Rain Storm Parent Mobile"), CharacterObjects[2].transform);
			// The lightning object goes in whether2, so the next weather change destroys it
			// together with the rain.
			whether2 = (GameObject)Instantiate(Resources.Load("Lightning Parent Mobile"), CharacterObjects[2].transform);
			RainInner = FindDeep2(whether1, "RainInner").GetComponent<ParticleSystem>();
			RainOuter = FindDeep2(whether1, "RainOuter").GetComponent<ParticleSystem>();
			RainInner.Play();
			RainOuter.Play();
		}
		/// <summary>
		/// Picks an outfit number for each non-player student of type 0 whose isUniform(i) is true.
		/// Girls use environment.uniform (split by model 0 or 1) and boys use environment.uniform2.
		/// setupHair then rebuilds the model.
		/// </summary>
		void setupAllUniform()
		{
			for (int i = 0; i < Characters.Count; i++)
			{
				if (Characters[i] == null) continue;
				// Slot 2 is skipped, so the player's outfit is never changed here.
				if (i == 2) continue;
				if (Characters[i].type != 0) continue;
				if (!Characters[i].isUniform(i)) continue;
				if (Characters[i].type == 0)
				{
					if (Characters[i].sex == 0 && Characters[i].model == 0)
					{
						if (environment.uniform == 0)
						{
							// Starts at 1 and lets later checks override it by slot number.
							// Examples: i = 6 gives 13 (6 % 4 == 2), i = 20 gives 10, i = 21 gives
							// 14 (21 % 20 == 1), and i = 5 gives 19.
							Characters[i].cosNo = 1;
							if (i % 4 == 0) Characters[i].cosNo = 10;
							if (i % 4 == 2) Characters[i].cosNo = 13;
							if (i % 20 == 1) Characters[i].cosNo = 14;
							if (i % 20 == 3) Characters[i].cosNo = 16;
							if (i % 20 == 5) Characters[i].cosNo = 19;
						}
						else if (environment.uniform == 1)
						{
							Characters[i].cosNo = 0;
						}
						else if (environment.uniform == 2)
						{
							Characters[i].cosNo = 30;
						}
						else if (environment.uniform == 3)
						{
							Characters[i].cosNo = 31;
						}
						else if (environment.uniform == 5)
						{
							Characters[i].cosNo = 36;
						}
						else if (environment.uniform == 6)
						{
							Characters[i].cosNo = 37;
						}
						else if (environment.uniform == 7)
						{
							Characters[i].cosNo = 38;
						}
						else if (environment.uniform == 4)
						{
							// The 50% roll is made separately for each student, so setting 4 gives
							// a mix of the two outfits across the class.
							if (UnityEngine.Random.Range(0, 10000) < 5000)
							{
								Characters[i].cosNo = 1;
								if (i % 4 == 0) Characters[i].cosNo = 10;
								if (i % 4 == 2) Characters[i].cosNo = 13;
								if (i % 20 == 1) Characters[i].cosNo = 14;
								if (i % 20 == 3) Characters[i].cosNo = 16;
								if (i % 20 == 5) Characters[i].cosNo = 19;
							}
							else
							{
								Characters[i].cosNo = 0;
							}
						}
					}
					else if (Characters[i].sex == 0 && Characters[i].model == 1)
					{
						// Model 1 girls get no per-slot variation, and settings 5 to 7 map to 33
						// to 35 rather than 36 to 38.
						if (environment.uniform == 0)
						{
							Characters[i].cosNo = 1;
						}
						else if (environment.uniform == 1)
						{
							Characters[i].cosNo = 0;
						}
						else if (environment.uniform == 2)
						{
							Characters[i].cosNo = 30;
						}
						else if (environment.uniform == 3)
						{
							Characters[i].cosNo = 31;
						}
						else if (environment.uniform == 5)
						{
							Characters[i].cosNo = 33;
						}
						else if (environment.uniform == 6)
						{
							Characters[i].cosNo = 34;
						}
						else if (environment.uniform == 7)
						{
							Characters[i].cosNo = 35;
						}
						else if (environment.uniform == 4)
						{
							if (UnityEngine.Random.Range(0, 10000) < 5000)
							{
								Characters[i].cosNo = 1;
							}
							else
							{
								Characters[i].cosNo = 0;
							}
						}
					}
					else if (Characters[i].sex == 1)
					{
						// Settings 2 and 3 both give 7. A uniform value outside 0 to 7 leaves
						// cosNo as it was in every branch.
						if (environment.uniform2 == 0)
						{
							Characters[i].cosNo = 6;
						}
						else if (environment.uniform2 == 1)
						{
							Characters[i].cosNo = 0;
						}
						else if (environment.uniform2 == 2)
						{
							Characters[i].cosNo = 7;
						}
						else if (environment.uniform2 == 3)
						{
							Characters[i].cosNo = 7;
						}
						else if (environment.uniform2 == 5)
						{
							Characters[i].cosNo = 8;
						}
						else if (environment.uniform2 == 6)
						{
							Characters[i].cosNo = 9;
						}
						else if (environment.uniform2 == 7)
						{
							Characters[i].cosNo = 10;
						}
						else if (environment.uniform2 == 4)
						{
							if (UnityEngine.Random.Range(0, 10000) < 5000)
							{
								Characters[i].cosNo = 6;
							}
							else
							{
								Characters[i].cosNo = 0;
							}
						}
					}
					// Runs for every student that got past the filters, even when no branch
					// changed cosNo, for example a girl with a model other than 0 or 1.
					setupHair(i, Characters[i].hairNo, Characters[i].HairReversed, Characters[i].hairColor, Characters[i].eyeColor, Characters[i].megane, Characters[i].cosNo);
				}
			}
		}
		/// <summary>
		/// Lays wall pieces on a 3-unit grid under /Fence2, forming a rectangle over grid x -14 to
		/// 16 and z -41 to 11. The south and north rows are turned -90° about Y, and the west and
		/// east columns are not rotated.
		/// </summary>
		void setFence()
		{
			int ax = -14;
			int ay = -41;
			int bx = 16;
			int by = 11;
			GameObject fen = GameObject.Find("/Fence2");
			GameObject wallPrefab = (GameObject)Resources.Load("StoneFence_Wall_LOD2");
			// Logs both lookups, so the console shows whether the parent and the prefab were
			// found.
			Debug.Log(fen);
			Debug.Log(wallPrefab);

			Quaternion q = Quaternion.identity;
			Quaternion q2 = Quaternion.Euler(0, -90, 0);
			int cx = 0;
			int cy = ay;
			// South row: 31 pieces (cx -14 to 16) at local x -42 to 48 and z = -41 × 3 - 1 = -124.
			for (cx = ax; cx <= bx; cx++)
			{
				Vector3 pos = new Vector3(cx * 3, 0, (cy * 3) - 1);
				// Spawned at the origin and then given a localPosition, so the positions are
				// relative to the fence parent.
				var wall = Instantiate(wallPrefab, Vector3.zero, q2, fen.transform);
				wall.name = wall.name.Replace("(Clone)", string.Empty);
				wall.transform.localPosition = pos;
			}
			cy = by;
			cx = ax;
			// North row at z = 11 × 3 = 33, without the -1 offset of the south row.
			for (cx = ax; cx <= bx; cx++)
			{
				Vector3 pos = new Vector3(cx * 3, 0, (cy * 3));
				var wall = Instantiate(wallPrefab, Vector3.zero, q2, fen.transform);
				wall.name = wall.name.Replace("(Clone)", string.Empty);
				wall.transform.localPosition = pos;
			}
			cx = ax - 1;
			cy = ay;
			// West column at cx = -15, so x = -45 + 1 = -44. There are 52 pieces (cy -41 to 10)
			// with z from -122 to 31.
			for (cy = ay; cy <= by - 1; cy++)
			{
				Vector3 pos = new Vector3(cx * 3 + 1, 0, cy * 3 + 1);
				var wall = Instantiate(wallPrefab, Vector3.zero, q, fen.transform);
				wall.name = wall.name.Replace("(Clone)", string.Empty);
				wall.transform.localPosition = pos;
			}
			cx = bx + 1;
			cy = ay;
			// East column at cx = 17, so x = 51 - 1 = 50, over the same z range as the west
			// column.
			for (cy = ay; cy <= by - 1; cy++)
			{
				Vector3 pos = new Vector3(cx * 3 - 1, 0, cy * 3 + 1);
				var wall = Instantiate(wallPrefab, Vector3.zero, q, fen.transform);
				wall.name = wall.name.Replace("(Clone)", string.Empty);
				wall.transform.localPosition = pos;
			}
		}
		/// <summary>
		/// Coroutine that waits 0.1 s and then sets obj's ball2 owner to no2, timer to 2 and zansu
		/// to 1.
		/// </summary>
		public System.Collections.IEnumerator setTrowingKnife(GameObject obj, int no2)
		{
			yield return new WaitForSeconds(0.1f);
			ball2 tk = obj.GetComponent<ball2>();
			tk.owner = no2;
			tk.timer = 2f;
			tk.zansu = 1;
		}
		/// <summary>
		/// Raises snow by 0.02 every 2 seconds and applies 0.6 times it. The 50-step cap and the
		/// &gt;= 1 check both stop it after about 100 seconds, at an applied value near 0.6.
		/// </summary>
		private System.Collections.IEnumerator makeSnow()
		{
			float snow = 0f;
			for (int i = 0; i < 50; i++)
			{
				yield return new WaitForSeconds(2f);
				snow += 0.02f;
				setSnow(snow * 0.6f);
				if (snow >= 1f) break;
			}
		}
		/// <summary>
		/// Any value other than exactly 0 switches every snow material to Custom/Snow2 and sets
		/// _Snow. Zero switches them back to Mobile/Diffuse. The shaders are looked up by name on
		/// every call.
		/// </summary>
		void setSnow(float snow)
		{
			Shader diffuseShader = Shader.Find("Mobile/Diffuse");
			Shader snowShader = Shader.Find("Custom/Snow2");
			for (int i = 0; i < snowMaterials.Length; i++)
			{
				if (snow == 0f)
				{
					snowMaterials[i].shader = diffuseShader;
				}
				else
				{
					snowMaterials[i].shader = snowShader;
					snowMaterials[i].SetFloat("_Snow", snow);
				}
			}
		}
		/// <summary>
		/// Uses environment.outline to choose between the outline and plain variant of each shader
		/// pair. Faces use the Toon/Face pair, maleHairFace uses the HairEyeDecal pair, and every
		/// other list uses the Toony Colors pair.
		/// </summary>
		void setOutline()
		{
			Shader regularShader = Shader.Find("Toony Colors Free/Regular");
			Shader outlineShader = Shader.Find("Toony Colors Free/Outline");
			Shader faceShader = Shader.Find("Toon/Face");
			Shader faceOutlineShader = Shader.Find("Toon/FaceOutline");
			Shader hairEyeShader = Shader.Find("Toon/HairEyeDecal");
			Shader hairEyeOutlineShader = Shader.Find("Toon/HairEyeDecalOutline");

			// The player's extra hair is handled on its own, and only when it exists.
			if (Characters[2].myHair2 != null)
			{
				if (environment.outline)
				{
					Characters[2].myHair2.material.shader = outlineShader;
				}
				else
				{
					Characters[2].myHair2.material.shader = regularShader;
				}
			}
			for (int i = 0; i < hairMaterials.Length; i++)
			{
				if (environment.outline)
				{
					hairMaterials[i].shader = outlineShader;
				}
				else
				{
					hairMaterials[i].shader = regularShader;
				}
			}
			for (int i = 0; i < costuneMaterials.Length; i++)
			{
				if (environment.outline)
				{
					costuneMaterials[i].shader = outlineShader;
				}
				else
				{
					costuneMaterials[i].shader = regularShader;
				}
			}
			for (int i = 0; i < maleCos.Length; i++)
			{
				if (environment.outline)
				{
					maleCos[i].shader = outlineShader;
				}
				else
				{
					maleCos[i].shader = regularShader;
				}
			}
			for (int i = 0; i < NakahairMaterials.Length; i++)
			{
				if (environment.outline)
				{
					NakahairMaterials[i].shader = outlineShader;
				}
				else
				{
					NakahairMaterials[i].shader = regularShader;
				}
			}
			for (int i = 0; i < hair01.Length; i++)
			{
				if (environment.outline)
				{
					hair01[i].shader = outlineShader;
				}
				else
				{
					hair01[i].shader = regularShader;
				}
			}
			for (int i = 0; i < hair02.Length; i++)
			{
				if (environment.outline)
				{
					hair02[i].shader = outlineShader;
				}
				else
				{
					hair02[i].shader = regularShader;
				}
			}
			for (int i = 0; i < hair03.Length; i++)
			{
				if (environment.outline)
				{
					hair03[i].shader = outlineShader;
				}
				else
				{
					hair03[i].shader = regularShader;
				}
			}
			for (int i = 0; i < faceMaterials.Length; i++)
			{
				if (environment.outline)
				{
					faceMaterials[i].shader = faceOutlineShader;
				}
				else
				{
					faceMaterials[i].shader = faceShader;
				}
			}
			for (int i = 0; i < maleHairFace.Length; i++)
			{
				if (environment.outline)
				{
					maleHairFace[i].shader = hairEyeOutlineShader;
				}
				else
				{
					maleHairFace[i].shader = hairEyeShader;
				}
			}
		}
		/// <summary>
		/// Closes everything: stops sound2, stops chat polling and hides each named panel under the
		/// canvas.
		/// </summary>
		void allWindowFalse()
		{
			stopSound2();
			chatOff();
			SetActive(canvas, "SmartPhone", false);
			SetActive(canvas, "SetupMenu", false);
			SetActive(canvas, "Move", false);
			SetActive(canvas, "Mission", false);
			SetActive(canvas, "Kakunin", false);
			SetActive(canvas, "Chat", false);
			SetActive(canvas, "Ghost", false);
		}

		/// <summary>
		/// itemNo is an item id. Most ids toggle an accessory on the player (index 2) or set a
		/// fixed hair or outfit number. Some ids fall through several independent if-blocks, so
		/// the order of these checks matters.
		/// </summary>
		public void setLockItems(int itemNo)
		{
			GameObject ob;
			// Cat ears (ids 2, 3 and 38): if any ears are worn, a press removes all three kinds
			// and sets nekoMimi to 0, even when a different kind was pressed. Only a press with no
			// ears on removes the other two kinds and equips this one, with nekoMimi 1, 2 or 3.
			if (itemNo == 2)
			{
				if (Characters[2].nekoMimi >= 1)
				{
					GameObject ff;
					ff = FindDeep(CharacterObjects[2], "Neko01");
					if (ff)
					{
						Destroy(ff);
					}
					ff = FindDeep(CharacterObjects[2], "Neko02");
					if (ff)
					{
						Destroy(ff);
					}
					ff = FindDeep(CharacterObjects[2], "Neko03");
					if (ff)
					{
						Destroy(ff);
					}
					Characters[2].nekoMimi = 0;
				}
				else
				{
					GameObject ff;
					ff = FindDeep(CharacterObjects[2], "Neko02");
					if (ff)
					{
						Destroy(ff);
					}
					ff = FindDeep(CharacterObjects[2], "Neko03");
					if (ff)
					{
						Destroy(ff);
					}
					Characters[2].nekoMimi = 1;
					// "(Clone)" is stripped so later FindDeep calls by the prefab name find this
					// instance.
					ob = (GameObject)Instantiate(Resources.Load("Neko01"));
					ob.name = ob.name.Replace("(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
				}
			} else if (itemNo == 3)
			{
				if (Characters[2].nekoMimi >= 1)
				{
					GameObject ff;
					ff = FindDeep(CharacterObjects[2], "Neko01");
					if (ff)
					{
						Destroy(ff);
					}
					ff = FindDeep(CharacterObjects[2], "Neko02");
					if (ff)
					{
						Destroy(ff);
					}
					ff = FindDeep(CharacterObjects[2], "Neko03");
					if (ff)
					{
						Destroy(ff);
					}
					Characters[2].nekoMimi = 0;
				}
				else
				{
					GameObject ff;
					ff = FindDeep(CharacterObjects[2], "Neko01");
					if (ff)
					{
						Destroy(ff);
					}
					ff = FindDeep(CharacterObjects[2], "Neko03");
					if (ff)
					{
						Destroy(ff);
					}
					Characters[2].nekoMimi = 2;
					ob = (GameObject)Instantiate(Resources.Load("Neko02"));
					ob.name = ob.name.Replace("(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
				}
			} else if (itemNo == 38)
			{
				if (Characters[2].nekoMimi >= 1)
				{
					GameObject ff;
					ff = FindDeep(CharacterObjects[2], "Neko01");
					if (ff)
					{
						Destroy(ff);
					}
					ff = FindDeep(CharacterObjects[2], "Neko02");
					if (ff)
					{
						Destroy(ff);
					}
					ff = FindDeep(CharacterObjects[2], "Neko03");
					if (ff)
					{
						Destroy(ff);
					}
					Characters[2].nekoMimi = 0;
				}
				else
				{
					GameObject ff;
					ff = FindDeep(CharacterObjects[2], "Neko01");
					if (ff)
					{
						Destroy(ff);
					}
					ff = FindDeep(CharacterObjects[2], "Neko02");
					if (ff)
					{
						Destroy(ff);
					}
					Characters[2].nekoMimi = 3;
					ob = (GameObject)Instantiate(Resources.Load("Neko03"));
					ob.name = ob.name.Replace("(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
				}
			} else if (itemNo == 43)
			{
				// Fixed hair ids: 43→29, 44→30, 41→28, 40→27, 39→26, 4→17 and 22→19. Each rebuilds
				// the player through setupHair.
				Characters[2].hairNo = 29;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			} else if (itemNo == 44)
			{
				Characters[2].hairNo = 30;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			} else if (itemNo == 42)
			{
				GameObject ff;
				// The scarf is toggled only by whether its object is present; no field records it.
				ff = FindDeep(CharacterObjects[2], "scarf");
				if (ff)
				{
					Destroy(ff);
				}
				else
				{
					ob = (GameObject)Instantiate(Resources.Load("scarf"));
					ob.name = ob.name.Replace("(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
				}
			} else if (itemNo == 41)
			{
				Characters[2].hairNo = 28;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			} else if (itemNo == 40)
			{
				Characters[2].hairNo = 27;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			} else if (itemNo == 39)
			{
				Characters[2].hairNo = 26;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			} else if (itemNo == 4)
			{
				Characters[2].hairNo = 17;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			} else if (itemNo == 22)
			{
				Characters[2].hairNo = 19;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			}
			// Plain ifs from here on. Checked id by id, every id still matches only one block.
			if (itemNo == 45)
			{
				GameObject ff;
				// The Xmas hat first removes the helmet and the hairband. If the hat was already
				// worn, the press only takes it off; otherwise every name in hats is cleared and
				// the hat is equipped.
				ff = FindDeep(CharacterObjects[2], "Soldier_helmet");
				if (ff)
				{
					Destroy(ff);
				}
				ff = FindDeep(CharacterObjects[2], "Hairband");
				if (ff)
				{
					Destroy(ff);
				}
				ff = FindDeep(CharacterObjects[2], "XmasHat");
				if (ff)
				{
					Destroy(ff);
				}
				else
				{
					for (int i = 0; i < hats.Length; i++)
					{
						ff = FindDeep(CharacterObjects[2], hats[i]);
						if (ff)
						{
							Destroy(ff);
						}
					}
					ob = (GameObject)Instantiate(Resources.Load("hats/XmasHat"));
					ob.name = ob.name.Replace("(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
				}
			}
			if (itemNo == 23)
			{
				GameObject ff;
				// Helmet: any police cap is removed, then the helmet is toggled in the same way as
				// the Xmas hat.
				ff = FindDeep(CharacterObjects[2], "PoliceCap");
				if (ff)
				{
					Destroy(ff);
				}
				ff = FindDeep(CharacterObjects[2], "Soldier_helmet");
				if (ff)
				{
					Destroy(ff);
				}
				else
				{
					for (int i = 0; i < hats.Length; i++)
					{
						ff = FindDeep(CharacterObjects[2], hats[i]);
						if (ff)
						{
							Destroy(ff);
						}
					}
					ob = (GameObject)Instantiate(Resources.Load("Soldier_helmet"));
					ob.name = ob.name.Replace("(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
				}
			}
			if (itemNo == 30)
			{
				GameObject ff;
				// Police cap: the mirror of the helmet case, removing the helmet and then toggling
				// the cap.
				ff = FindDeep(CharacterObjects[2], "Soldier_helmet");
				if (ff)
				{
					Destroy(ff);
				}
				ff = FindDeep(CharacterObjects[2], "PoliceCap");
				if (ff)
				{
					Destroy(ff);
				}
				else
				{
					for (int i = 0; i < hats.Length; i++)
					{
						ff = FindDeep(CharacterObjects[2], hats[i]);
						if (ff)
						{
							Destroy(ff);
						}
					}
					ob = (GameObject)Instantiate(Resources.Load("hats/PoliceCap"));
					ob.name = ob.name.Replace("(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
				}
			}
			// Ribbons: ids 31..37 map to "ribbon" and "ribbon 1".."ribbon 6". All ribbons are
			// removed first. equip turns false only when the one just pressed was already worn, so
			// that press acts as an unequip.
			if (itemNo >= 31 && itemNo <= 37)
			{
				bool equip = true;
				GameObject ff;
				// Example: wearing "ribbon 2" and pressing 33 gives i = 2 == 33 - 31, so the
				// ribbon is only removed. Pressing 34 instead removes ribbon 2 and equips "ribbon
				// 3".
				ff = FindDeep2(CharacterObjects[2], "ribbon");
				if (ff)
				{
					if (itemNo == 31) equip = false;
					Destroy(ff);
				}
				for (int i = 1; i <= 6; i++)
				{
					ff = FindDeep(CharacterObjects[2], "ribbon " + i);
					if (ff)
					{
						if (itemNo - 31 == i) equip = false;
						Destroy(ff);
					}
				}
				if (equip)
				{
					if (itemNo == 31)
					{
						ob = (GameObject)Instantiate(Resources.Load("ribbon"));
					}
					else
					{
						ob = (GameObject)Instantiate(Resources.Load("ribbon " + (itemNo - 31)));
					}
					ob.name = ob.name.Replace("(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
					// Keeps a reference to the newly equipped ribbon on the character.
					Characters[2].ribbonObj = ob;
				}
			}
			// Hairband is toggled by the object's presence alone.
			if (itemNo == 24)
			{
				GameObject tt;
				tt = FindDeep(CharacterObjects[2], "Hairband");
				if (tt)
				{
					Destroy(tt);
				}
				else
				{
					ob = (GameObject)Instantiate(Resources.Load("Hairband"));
					ob.name = ob.name.Replace("(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
				}
			}
			if (itemNo == 25)
			{
				Characters[2].hairNo = 22;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			}
			// A new if/else-if chain starts here, separate from the id-25 check above.
			if (itemNo == 26)
			{
				Characters[2].hairNo = 23;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			}
			else if (itemNo == 27)
			{
				// The long-skirt outfit sets isLongSkirt along with cosNo 25.
				Characters[2].isLongSkirt = true;
				Characters[2].cosNo = 25;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			}
			else if (itemNo == 28)
			{
				Characters[2].hairNo = 24;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			}
			else if (itemNo == 29)
			{
				Characters[2].hairNo = 25;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			}
			else if (itemNo >= 5 && itemNo <= 15)
			{
				// Outfit ids 5..15 map to cosNo 14..24, e.g. itemNo = 5 gives 14.
				Characters[2].cosNo = itemNo + 9;
				setupHair(2, Characters[2].hairNo, Characters[2].HairReversed, Characters[2].hairColor, Characters[2].eyeColor, Characters[2].megane, Characters[2].cosNo);
			}
			else if (itemNo == 16)
			{
				// Whatever headphone object is present is removed first. headphone holds the id
				// being worn, so pressing the same id again leaves none and returns.
				GameObject dd = FindDeep(CharacterObjects[2], "Headphone");
				if (dd)
				{
					Destroy(dd);
				}
				if (Characters[2].headphone == itemNo)
				{
					Characters[2].headphone = 0;
					return;
				}
				else if (Characters[2].headphone != itemNo)
				{
					Characters[2].headphone = itemNo;
					ob = (GameObject)Instantiate(Resources.Load("Headphone"));
					ob.name = ob.name.Replace("(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
				}
			}
			else if (itemNo >= 17 && itemNo <= 21)
			{
				GameObject dd = FindDeep(CharacterObjects[2], "Headphone");
				if (dd)
				{
					Destroy(dd);
				}
				if (Characters[2].headphone == itemNo)
				{
					Characters[2].headphone = 0;
					return;
				}
				else if (Characters[2].headphone != itemNo)
				{
					Characters[2].headphone = itemNo;
					ob = (GameObject)Instantiate(Resources.Load("Headphone" + (itemNo - 15).ToString()));
					// Removes the digit and "(Clone)" together. For example, id 18 loads
					// "Headphone3", and the instance is renamed from "Headphone3(Clone)" to
					// "Headphone", the name that the removal lookup searches for.
					ob.name = ob.name.Replace((itemNo - 15).ToString() + "(Clone)", string.Empty);
					Characters[2].AcceEquip(ob);
				}
			}
		}

		//セーブ・ロード
		public void playLoad(int no)
		{
			string s = string.Empty;
			// Slot 1 uses keys p1/p1b, and any other number uses p2/p2b.
			if (no == 1)
			{
				s = "p1";
			}
			else
			{
				s = "p2";
			}
			// A missing key yields a fresh default object. Loaded data goes into the *Two objects,
			// and userCopy moves it into new *One working copies.
			PlayerDataTwo = SaveData.GetClass<PlayerData>(s, new PlayerData());
			PlayerDataOne = new PlayerData();
			userCopy();
			if (no == 1)
			{
				s = "p1b";
			}
			else
			{
				s = "p2b";
			}
			PlayerDataExtraTwo = SaveData.GetClass<user2>(s, new user2());
			PlayerDataExtraOne = new user2();
			userCopy2();
			state = 12;
			// 25200 seconds is 7 × 3600, the same morning time Start sets, and the schedule timer
			// restarts. copyUser2chcc then applies money, day, reputation and lovers to the
			// characters.
			datetime = 25200f;
			timeSchedule = 0f;
			copyUser2chcc();
			if (English)
			{
				Characters[2].showMessage("Load Game: Time goes back to morning \n but Eval and Money are restored");
			}
			else
			{
				Characters[2].showMessage("ロードゲームでは時間は朝に戻ります\n信頼度や所持金は保存されています。");
			}
		}
		public string getName(int no2)
		{
			// The player's slot uses the custom name when one is set; otherwise both languages are
			// built from the name tables.
			if (no2 == playerNo && environment.userName != string.Empty)
			{
				return environment.userName;
			}
			if (English)
			{
				return getLname(no2) + " " + getFname(no2);
			}
			else
			{
				// Japanese order puts the family name (fname) first with no separator; English puts
				// the given name (lname) first with a space.
				return getFname(no2) + getLname(no2);
			}
		}
		string getFname(int no2)
		{
			if (English)
			{
				// Indexes the name table by the index stored on the character.
				return fnamesE[Characters[no2].fname];
			}
			else
			{
				return fnames[Characters[no2].fname];
			}
		}
		string getLname(int no2)
		{
			if (English)
			{
				// Ten slot numbers have fixed given names in both languages. Every other slot
				// falls through to the tables below, indexed by Characters[no2].lname.
				if (no2 == 7)
				{
					return "Sora";
				}
				else if (no2 == 14)
				{
					return "Asato";
				}
				else if (no2 == 22)
				{
					return "Kyota";
				}
				else if (no2 == 30)
				{
					return "Keiya";
				}
				else if (no2 == 45)
				{
					return "Rin";
				}
				else if (no2 == 34)
				{
					return "Hayato";
				}
				else if (no2 == 36)
				{
					return "Daiki";
				}
				else if (no2 == 40)
				{
					return "Yoshiki";
				}
				else if (no2 == 44)
				{
					return "Akira";
				}
				else if (no2 == 38)
				{
					return "Yutaro";
				}
			}
			else
			{
				if (no2 == 7)
				{
					return "そら";
				}
				else if (no2 == 14)
				{
					return "あさと";
				}
				else if (no2 == 22)
				{
					return "きょうた";
				}
				else if (no2 == 30)
				{
					return "けいや";
				}
				else if (no2 == 45)
				{
					return "りん";
				}
				else if (no2 == 34)
				{
					return "はやと";
				}
				else if (no2 == 36)
				{
					return "だいき";
				}
				else if (no2 == 40)
				{
					return "よしき";
				}
				else if (no2 == 44)
				{
					return "あきら";
				}
				else if (no2 == 38)
				{
					return "ゆうたろう";
				}
			}
			if (English)
			{
				return lnamesE[Characters[no2].lname];
			}
			else
			{
				return lnames[Characters[no2].lname];
			}
		}
		public void playSave(int no)
		{
			// Settings and missions are written and flushed first, then copyChcc2user builds fresh
			// working copies from the live characters.
			envSave();
			copyChcc2user();
			string s = string.Empty;
			if (no == 1)
			{
				s = "p1";
			}
			else
			{
				s = "p2";
			}
			// The same per-slot keys as playLoad are used, and SaveData.Save runs after each of
			// the two writes.
			SaveData.SetClass<PlayerData>(s, PlayerDataOne);
			SaveData.Save();
			if (no == 1)
			{
				s = "p1b";
			}
			else
			{
				s = "p2b";
			}
			SaveData.SetClass<user2>(s, PlayerDataExtraOne);
			SaveData.Save();
			if (English)
			{
				Characters[2].showMessage("SAVE GAME");
			}
			else
			{
				Characters[2].showMessage("ゲームセーブ");
			}
		}
		/// <summary>
		/// Runs before any Start: the 70 character slots from the scene's characters (null where
		/// none), the canvas, the saved settings and missions, and the tables characters read.
		/// </summary>
		void Awake()
		{
			Characters = new List<Character>();
			CharacterObjects = new List<GameObject>();
			for (int i = 0; i < maxPlayer; i++)
			{
				// Pre-filling with nulls lets characterNo index the lists directly. Each
				// characterNo must be below maxPlayer, and if two characters share a number the
				// one found later wins.
				Characters.Add(null);
				CharacterObjects.Add(null);
			}
			foreach (Character cc in FindObjectsOfType<Character>())
			{
				Characters[cc.characterNo] = cc;
				CharacterObjects[cc.characterNo] = cc.gameObject;
			}
			canvas = GameObject.Find("/Canvas");
			isGameOver = false;
			// With no saved settings, a default envData is used.
			environment = SaveData.GetClass<envData>("env", new envData());
			// No more ghosts than the scene has for them.
			if (environment.ghostMax > netGhost.Length)
			{
				environment.ghostMax = netGhost.Length;
			}
			mis1 = SaveData.GetClass<missionData>("mis", new missionData());
			// Each character gets a timeline of 20 strings plus its own index into it.
			timeLine = new string[maxPlayer, 20];
			timeLineIndex = new int[maxPlayer];
			// Benches are the children of /WayPoint/FreeSeat; -1 marks a free seat.
			GameObject seats = GameObject.Find("/WayPoint/FreeSeat");
			freeSeat = new GameObject[seats.transform.childCount];
			FreeSeats = new int[freeSeat.Length];
			sittingSeat = new int[freeSeat.Length];
			for (int i = 0; i < freeSeat.Length; i++)
			{
				freeSeat[i] = seats.transform.GetChild(i).gameObject;
				// Both seat arrays start with every seat marked -1.
				FreeSeats[i] = sittingSeat[i] = -1;
			}
			busStop = GameObject.Find("/WayPoint/busStop");
			// Random goals: the "way" objects under /WayPoint.
			List<GameObject> ws = new List<GameObject>();
			foreach (Transform t in GameObject.Find("/WayPoint").transform)
			{
				if (t.name.StartsWith("way"))
				{
					ws.Add(t.gameObject);
				}
			}
			waypoint = ws.ToArray();
			Toilet01Pos = GameObject.Find("/School/Toilet/Toilet01");
			Toilet02Pos = GameObject.Find("/School/Toilet/Toilet02");
			// Both toilets start unoccupied (-1).
			Toilet01 = Toilet02 = -1;
		}
		// The day starts at 7:00. The uniforms wait one frame, for the students to be set up on
		// their first frame.
		System.Collections.IEnumerator Start()
		{
			datetime = 25200f;
			setFence();
			setOutline();
			allWindowFalse();
			// Starts with whatever value whether already holds; 1 gives rain, 2 a storm and 3
			// snow.
			setWeather(whether);
			yield return null;
			setupAllUniform();
		}
		void Update()
		{
			// The clock runs with the game's time.
			datetime += Time.deltaTime;
			// An attack (kick, swing, shot) lasts 5 seconds at most.
			if (inAttack)
			{
				// attackTimer only counts up here and is never zeroed, so whatever sets inAttack
				// must reset it for the 5-second limit to hold.
				attackTimer += Time.deltaTime;
				if (attackTimer >= 5f)
				{
					inAttack = false;
				}
			}
			// weatherTimer counts down to the next, random, weather.
			weatherTimer -= Time.deltaTime;
			if (weatherTimer <= 0f)
			{
				// Random.Range with ints excludes the top, giving 0 to 3. setWeather resets
				// weatherTimer, so this fires once per period.
				setWeather(UnityEngine.Random.Range(0, 4));
			}
		}
		// 0 sunny, 1 rain, 2 thunderstorm, 3 snow; the next change comes in 3 to 10 minutes.
		void setWeather(int w)
		{
			// The float Range gives 180 to 600 seconds.
			weatherTimer = UnityEngine.Random.Range(180f, 600f);
			if (snowRoutine != null)
			{
				// The old snow coroutine is stopped so two of them never raise the snow at once.
				StopCoroutine(snowRoutine);
			}
			snowRoutine = null;
			if (w == 1)
			{
				Rainy();
			}
			else if (w == 2)
			{
				ThunderStorm();
			}
			else
			{
				// Any w other than 1 or 2, out-of-range values included, is handled as sunny, and
				// 3 also starts the snowfall.
				Sunny();
				if (w == 3)
				{
					snowRoutine = StartCoroutine(makeSnow());
				}
			}
		}
		void chatOff()
		{
			// Stops polling the chat; the caller hides its window.
			if (chatRoutine != null)
			{
				StopCoroutine(chatRoutine);
			}
			// Clearing the handle lets later calls tell that no chat routine is running.
			chatRoutine = null;
		}
		public void envSave()
		{
			// Writes settings and missions under fixed keys and flushes them to storage.
			SaveData.SetClass<envData>("env", environment);
			SaveData.SetClass<missionData>("mis", mis1);
			SaveData.Save();
		}
		// Loaded slot data (*Two) into the working copies (*One) that copyUser2chcc applies.
		void userCopy()
		{
			// Only money and day are carried over.
			PlayerDataOne.money = PlayerDataTwo.money;
			PlayerDataOne.day = PlayerDataTwo.day;
		}
		void userCopy2()
		{
			// Clone gives the working copy its own arrays, so later changes do not alter the
			// loaded objects.
			PlayerDataExtraOne.reputation = (float[])PlayerDataExtraTwo.reputation.Clone();
			PlayerDataExtraOne.lover = (int[])PlayerDataExtraTwo.lover.Clone();
		}
		// The player's money and day, and every character's reputation row and lover.
		void copyChcc2user()
		{
			PlayerDataOne = new PlayerData();
			PlayerDataExtraOne = new user2();
			PlayerDataOne.money = Characters[2].money;
			PlayerDataOne.day = day;
			for (int i = 0; i < maxPlayer; i++)
			{
				if (Characters[i] == null || Characters[i].reputation == null) continue;
				// Reputation is a flat table: character i's row of maxPlayer values starts at i ×
				// maxPlayer. Array.Copy throws if the user2 arrays are shorter than that.
				Array.Copy(Characters[i].reputation, 0, PlayerDataExtraOne.reputation, i * maxPlayer, maxPlayer);
				PlayerDataExtraOne.lover[i] = Characters[i].lover;
			}
		}
		void copyUser2chcc()
		{
			Characters[2].money = PlayerDataOne.money;
			day = PlayerDataOne.day;
			for (int i = 0; i < maxPlayer; i++)
			{
				if (Characters[i] == null || Characters[i].reputation == null) continue;
				// Reverses the save layout. Empty slots keep their values, and each character's
				// reputation array must hold maxPlayer entries.
				Array.Copy(PlayerDataExtraOne.reputation, i * maxPlayer, Characters[i].reputation, 0, maxPlayer);
				Characters[i].lover = PlayerDataExtraOne.lover[i];
			}
		}
		// A mission is done once; its reward waits at the principal's phone.
		public void SetMissionComplete(int no)
		{
			// State 0 is open, 1 is done but unpaid and 2 is paid. Calls after the first return
			// here.
			if (mis1.state[no] != 0)
			{
				return;
			}
			mis1.state[no] = 1;
			if (English)
			{
				Characters[2].showMessage("Mission complete!");
			}
			else
			{
				Characters[2].showMessage("ミッション達成！");
			}
		}
		// Pays 1000 for each completed mission not yet paid.
		public void GetMissionReward()
		{
			int reward = 0;
			for (int i = 0; i < mis1.state.Length; i++)
			{
				if (mis1.state[i] == 1)
				{
					// Marking the mission 2 stops it from being paid twice.
					mis1.state[i] = 2;
					reward += 1000;
				}
			}
			Characters[2].money += reward;
			playSound(SoundEffect11);
			if (English)
			{
				// Integer division by 100 shows 3000 as "$30". The sound and message appear even
				// when the reward is 0.
				Characters[2].showMessage("Mission reward $" + reward / 100);
			}
			else
			{
				Characters[2].showMessage("ミッション報酬 " + reward + "円");
			}
		}
		// hatNo is 1 + the index in hats, 0 for no hat; nekoMimiNo is 1..3 for Neko01..Neko03.
		public bool isHat(string name)
		{
			return hatNo(name) > 0;
		}
		public int hatNo(string name)
		{
			// IndexOf returns -1 for an unknown name, so adding 1 gives 0, meaning no hat.
			return Array.IndexOf(hats, name) + 1;
		}
		public bool isNekoMimi(string name)
		{
			return nekoMimiNo(name) > 0;
		}
		public int nekoMimiNo(string name)
		{
			// The three ear names are matched by exact, case-sensitive comparison, in the same
			// order as the nekoMimi values.
			return Array.IndexOf(new string[] { "Neko01", "Neko02", "Neko03" }, name) + 1;
		}
	}
}
