/*
 * Builds each character's look and runs a few UI and network actions. setupHair clamps the hair,
 * glasses, colour and costume numbers, then swaps the glasses and hair objects under the
 * character's "Head" node. It places and colours each hair style by number, then hands off to
 * costumeEyeChange2 for the body mesh and the face and costume materials. Male slots below
 * TeacherStartNo are finished inside setupHair instead. The other members open the fortune-slip
 * and ghost windows through GameServer, take and share screenshots, and supply the child-search
 * and destroy helpers the hair code relies on.
 */
using UnityEngine;

namespace Yandere
{
	public partial class Main : MonoBehaviour
	{
		/// <summary>
		/// Attaches glasses and hair to character slot no and colours them. For males below slot
		/// TeacherStartNo (60) it also sets the body materials and mesh and returns early. Every
		/// other path ends by handing the costume and eye colour to costumeEyeChange2.
		/// </summary>
		public void setupHair(int no, int hairNo, bool reverse, int hairColor, int eyeColor, int megane, int cosNo)
		{
			// These early returns leave the character untouched, with no old hair or glasses
			// destroyed. This covers types 45, 47, 48, 49, 50 and 52 to 56, and slot 2 when female
			// with model 2 or above.
			if (Characters[no].type == 50 ||
				Characters[no].type == 54) {
				return;
			}
			if (Characters[no].type == 45 ||
			   Characters[no].type == 47)
			{
				return;
			}
			if (Characters[no].type == 52 ||
			   Characters[no].type == 53) {
				return;
			}
			if (Characters[no].type == 48 ||
			   Characters[no].type == 49) {
				return;
			}
			if (Characters[no].type == 55 ||
			   Characters[no].type == 56) {
				return;
			}
			if (Characters[no].type >= 52 && Characters[no].type <= 54) {
				return;
			}
			if (no == 2 && Characters[no].sex == 0 && Characters[no].model >= 2) {
				return;
			}
			// After clamping, megane 0 means the old glasses are removed and none are added.
			if (megane < 0) megane = 0;
			if (megane > 3) megane = 3;

			//念のため
			if (cosNo < 0) Characters[no].cosNo = cosNo = 0;

			// The male ranges keep every index inside the male tables: hairColor 0..4 into
			// maleHairFace, maleHair02 and hairMaterials; cosNo up to 10 into maleCos and
			// maleMesh; hairNo 0..3 picks one of four prefabs.
			if (Characters[no].sex == 1)
			{
				//念のため
				if (eyeColor > 4) eyeColor = 4;
				if (eyeColor < 0) eyeColor = 0;
				if (cosNo > 10) cosNo = 10;
				if (hairColor < 0) hairColor = 0;
				if (hairColor > 4) hairColor = 4;
				if (hairNo < 0) hairNo = 0;
				if (hairNo > 3) hairNo = 3;
			}
			else
			{
				//念のため
				if (eyeColor > 7) eyeColor = 7;
				if (eyeColor < 0) eyeColor = 0;
				if (hairNo < 1) hairNo = 1;
				if (hairNo > 30) hairNo = 30;

				// Only styles 26 and above may use colour index 11. For example, hairNo 12 with
				// hairColor 11 becomes 10, and hairNo 27 with hairColor 13 becomes 11.
				if (hairNo < 26 && hairColor >= 11) hairColor = 10;
				if (hairNo >= 26 && hairColor >= 12) hairColor = 11;
			}
			// For slot 2 when female, styles 1, 15 and 17 are replaced by 18, 20 and 21, which are
			// built on the skinned-mesh paths below.
			if (no == 2 && Characters[no].sex == 0) {
				if (hairNo == 1) hairNo = 18;
				if (hairNo == 15) hairNo = 20;
				if (hairNo == 17) hairNo = 21;
			}

			// FindDeep returns the first transform whose name contains "Head", and the search can
			// match the root itself. The glasses and hair are parented to it, so every offset
			// below is relative to this node.
			GameObject head = this.FindDeep(CharacterObjects[no], "Head");

			// The old glasses are always destroyed first, so repeated calls never stack copies.
			if (Characters[no].myMegane != null)
			{
				Destroy(Characters[no].myMegane.gameObject);
			}
			Characters[no].myMegane = null;

			if ((megane >= 1) && (megane <= 3))
			{
				GameObject glasses;

				if (megane == 1)
				{
					glasses = Instantiate(Resources.Load("hairs/megane"), Vector3.zero, Quaternion.identity, head.transform) as GameObject;
				}
				else if (megane == 2)
				{
					glasses = Instantiate(Resources.Load("hairs/megane2"), Vector3.zero, Quaternion.identity, head.transform) as GameObject;
				}
				else
				{
					glasses = Instantiate(Resources.Load("hairs/megane3"), Vector3.zero, Quaternion.identity, head.transform) as GameObject;
				}
				// Unity appends "(Clone)" to instantiated objects. Stripping it keeps the object
				// named like its prefab.
				glasses.name = glasses.name.Replace("(Clone)", string.Empty);
				Characters[no].myMegane = glasses.GetComponent<MeshRenderer>();

				// The male and female placements differ only in x scale and in the y/z offset.
				if (Characters[no].sex == 1)
				{
					glasses.transform.localScale = new Vector3(0.36f, 0.35f, 0.39f);
					glasses.transform.localPosition = new Vector3(0, -1.1852f, 0.0322f);
					glasses.transform.localRotation = Quaternion.Euler(0, 0, 0);
				}
				else
				{
					glasses.transform.localScale = new Vector3(0.34f, 0.35f, 0.39f);
					glasses.transform.localPosition = new Vector3(0, -1.19f, 0.0254f);
					glasses.transform.localRotation = Quaternion.Euler(0, 0, 0);

				}


			}

			//------------
			//男

			if ((Characters[no].sex == 1) && (no < TeacherStartNo)) {
				// This is the male student path; teachers fall through to the general path below.
				// Style 0 uses m01_hair by default, and each of styles 1 to 3 replaces both the
				// path and the offset.
				string hairPath = "hairs/m01_hair";
				Vector3 hairPos = new Vector3(0, -1.535f, 0.02f);
				Quaternion hairRot = Quaternion.Euler(0, 0, 0);

				if (hairNo == 1) {
					hairPath = "hairs/m02_hair";
					hairPos = new Vector3(0, -1.618f, 0.0394f);
				}
				if (hairNo == 2) {
					hairPath = "hairs/Hair0018";
					hairPos = new Vector3(0, -1.446f, 0.0267f);
				}
				if (hairNo == 3) {
					hairPath = "hairs/m03_hair";
					hairPos = new Vector3(0, -1.618f, 0.0394f);
				}

				// All three hair references are cleared before the new hair is created. myHairObj
				// is the root of a skinned hair and is removed together with its children.
				if (Characters[no].myHair) Destroy(Characters[no].myHair.gameObject);
				if (Characters[no].myHair2) Destroy(Characters[no].myHair2.gameObject);
				if (Characters[no].myHairObj) AllDestroy(Characters[no].myHairObj);


				var hairPrefab = (GameObject)Resources.Load(hairPath);
				GameObject hairGobj = Instantiate(hairPrefab, Vector3.zero, Quaternion.identity, head.transform);
				hairGobj.transform.localPosition = hairPos;
				hairGobj.transform.localRotation = hairRot;
				hairGobj.name = hairGobj.name.Replace("(Clone)", string.Empty);

				// Renderer.materials returns an array of the renderer's material instances. Only
				// slot 0 is replaced, and the array is written back through sharedMaterials so the
				// other slots keep their materials.
				if (hairNo == 0) {
					Characters[no].myHair = hairGobj.GetComponent<MeshRenderer>();
					Material[] hMates0 = Characters[no].myHair.materials;
					hMates0[0] = maleHairFace[hairColor];
					Characters[no].myHair.sharedMaterials = hMates0;
				}
				if (hairNo == 1 || hairNo == 3) {
					Characters[no].myHair = hairGobj.GetComponent<MeshRenderer>();
					Material[] hMates0 = Characters[no].myHair.materials;
					hMates0[0] = maleHair02[hairColor];
					Characters[no].myHair.sharedMaterials = hMates0;
				}
				// Style 2 is skinned. Its root goes to myHairObj and its renderer is taken from
				// the child named exactly "Hair". myHair is set null so the next call destroys it
				// only through myHairObj.
				if (hairNo == 2) {
					Characters[no].myHairObj = hairGobj;
					GameObject hairChild = this.FindDeep2(hairGobj, "Hair");

					Characters[no].myHair = null;
					Characters[no].myHair2 = hairChild.GetComponent<SkinnedMeshRenderer>();

					Material[] hMates0 = Characters[no].myHair2.materials;
					hMates0[0] = hairMaterials[hairColor];
					Characters[no].myHair2.sharedMaterials = hMates0;
				}

				// Slot 2 may lack a skinned body. In that case the call ends after the hair, and
				// no costume or eye change happens.
				if (no == 2 && Characters[no].skinRender == null) {
					return;
				}

				Material[] mateSt = Characters[no].skinRender.materials;

				// The body's material slot order depends on the costume. Costumes 0, 5 and 7..10
				// put the face first, and the rest put the costume first. The face entry is chosen
				// by hairColor.
				if ((cosNo == 0) || (cosNo == 5)) {
					mateSt[0] = maleHairFace[hairColor];
					mateSt[1] = maleCos[cosNo];
				} else if ((cosNo >= 7) && (cosNo <= 10)) {
					mateSt[0] = maleHairFace[hairColor];
					mateSt[1] = maleCos[cosNo];
				} else {
					mateSt[0] = maleCos[cosNo];
					mateSt[1] = maleHairFace[hairColor];
				}

				Characters[no].skinRender.sharedMaterials = mateSt;
				// Costumes 7..10 share one mesh. For example, cosNo 9 gives face then maleCos[9]
				// with maleMesh[7], while cosNo 3 gives maleCos[3] then face with maleMesh[3].
				if ((cosNo >= 7) && (cosNo <= 10)) {
					Characters[no].skinRender.sharedMesh = maleMesh[7];
				} else {
					Characters[no].skinRender.sharedMesh = maleMesh[cosNo];
				}

				// The male student path returns here without calling costumeEyeChange2, so
				// eyeColor has no effect for them.
				return;
			}

			//------------

			if (Characters[no].myHair) Destroy(Characters[no].myHair.gameObject);
			if (Characters[no].myHair2) Destroy(Characters[no].myHair2.gameObject);
			if (Characters[no].myHairObj) AllDestroy(Characters[no].myHairObj);


			// The prefab name is built from the number, so hairNo 7 loads "hairs/Hair007" and
			// hairNo 21 loads "hairs/Hair0021".
			string hairPath02 = "hairs/Hair00" + hairNo;
			var hairPrefab02 = (GameObject)Resources.Load(hairPath02);
			// This default placement is kept only by styles 1 and 18, which have no override
			// below.
			Vector3 hairPos02 = new Vector3(0, -1.44f, 0.0189f);
			Quaternion hairRot02 = Quaternion.Euler(0, 0, 0);

			//--------

			if (hairNo == 2)
			{
				// Styles 2 to 6, 14 and 29 are turned -90 degrees about y and pushed 0.22 back.
				// Their sideways axis is local z, which the mirroring step relies on.
				hairPos02 = new Vector3(0, -1.19f, -0.22f);
				hairRot02 = Quaternion.Euler(0, -90, 0);
			}
			if (hairNo == 3)
			{
				hairPos02 = new Vector3(0, -1.19f, -0.22f);
				hairRot02 = Quaternion.Euler(0, -90, 0);
			}
			if (hairNo == 4)
			{
				hairPos02 = new Vector3(0, -1.19f, -0.22f);
				hairRot02 = Quaternion.Euler(0, -90, 0);
			}
			if (hairNo == 5)
			{
				hairPos02 = new Vector3(0, -1.19f, -0.22f);
				hairRot02 = Quaternion.Euler(0, -90, 0);
			}
			if (hairNo == 6)
			{
				hairPos02 = new Vector3(0, -1.19f, -0.22f);
				hairRot02 = Quaternion.Euler(0, -90, 0);
			}
			if (hairNo == 7)
			{
				hairPos02 = new Vector3(0, -1.44f, 0.02f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 8)
			{
				hairPos02 = new Vector3(0, -1.44f, 0.02f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 9)
			{
				hairPos02 = new Vector3(0, -1.44f, 0.02f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 10)
			{
				hairPos02 = new Vector3(0, -1.44f, 0.02f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 11)
			{
				hairPos02 = new Vector3(0, -1.44f, 0.02f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 12)
			{
				hairPos02 = new Vector3(0, -1.44f, 0.02f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 13)
			{
				hairPos02 = new Vector3(0, -1.44f, 0.02f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 14)
			{
				hairPos02 = new Vector3(0, -1.19f, -0.22f);
				hairRot02 = Quaternion.Euler(0, -90, 0);
			}
			if (hairNo == 15)
			{
				// Styles 15, 16, 19 and 20 sit near y -0.4 to -0.5 rather than about -1.4. Styles
				// 15 and 16 are also turned -90 degrees about x.
				hairPos02 = new Vector3(0, -0.4684f, 0.035f);
				hairRot02 = Quaternion.Euler(-90, 0, 0);
			}
			if (hairNo == 16)
			{
				hairPos02 = new Vector3(0, -0.505f, 0.0308f);
				hairRot02 = Quaternion.Euler(-90, 0, 0);
			}
			if (hairNo == 17)
			{
				hairPos02 = new Vector3(0, -1.42f, 0.023f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 19)
			{
				hairPos02 = new Vector3(0, -0.416f, 0.0302f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 20)
			{
				hairPos02 = new Vector3(0, -0.4666f, 0.032f);
				hairRot02 = Quaternion.Euler(0, 0, 0);

			}
			if (hairNo == 21)
			{
				hairPos02 = new Vector3(0, -1.42f, 0.023f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 22)
			{
				hairPos02 = new Vector3(0, -1.35f, 0.047f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 23)
			{
				hairPos02 = new Vector3(0, -1.5f, 0.047f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 24)
			{
				hairPos02 = new Vector3(0, -1.5734f, 0.0467f);
				hairRot02 = Quaternion.Euler(0, 0.0f, 0);
			}
			if (hairNo == 25)
			{
				hairPos02 = new Vector3(0, -1.5734f, 0.0467f);
				hairRot02 = Quaternion.Euler(0, 0.0f, 0);
			}
			if (hairNo == 26)
			{
				hairPos02 = new Vector3(0, -1.35f, 0.057f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 27)
			{
				hairPos02 = new Vector3(0, -1.35f, 0.047f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 28)
			{
				hairPos02 = new Vector3(0, -1.35f, 0.035f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}
			if (hairNo == 29)
			{
				hairPos02 = new Vector3(0, -1.19f, -0.22f);
				hairRot02 = Quaternion.Euler(0, -90, 0);
			}
			if (hairNo == 30)
			{
				hairPos02 = new Vector3(0, -1.439f, 0.0353f);
				hairRot02 = Quaternion.Euler(0, 0, 0);
			}

			//------
			GameObject hairGobj02 = Instantiate(hairPrefab02, Vector3.zero, Quaternion.identity, head.transform);

			// Placement is set after parenting to the head, so these values are local to it.
			hairGobj02.transform.localPosition = hairPos02;
			hairGobj02.transform.localRotation = hairRot02;
			hairGobj02.name = hairGobj02.name.Replace("(Clone)", string.Empty);

			// This chain decides which renderers are kept. Styles 18 to 30 are skinned, and for
			// them hairGobj02 is reassigned to the "Hair" child, so the mirroring step later
			// scales that child rather than the root. 26, 27, 28 and 30 must stay ahead of the ">=
			// 21" test, or they would lose their own colour tables.
			if (hairNo == 28)
			{
				Characters[no].myHairObj = hairGobj02;
				Characters[no].myHair = null;
				hairGobj02 = this.FindDeep2(hairGobj02, "Hair");


				Characters[no].myHair2 = hairGobj02.GetComponent<SkinnedMeshRenderer>();

				Material[] baMates = Characters[no].myHair2.materials;
				baMates[0] = hair06[hairColor];
				Characters[no].myHair2.sharedMaterials = baMates;
			}
			else if (hairNo == 30)
			{
				Characters[no].myHairObj = hairGobj02;
				Characters[no].myHair = null;
				hairGobj02 = this.FindDeep2(hairGobj02, "Hair");
				// Styles 30, 19, 21 to 25 and 29, as well as 17, get no colour table, so the
				// prefab's own materials stay and hairColor is ignored.
				Characters[no].myHair2 = hairGobj02.GetComponent<SkinnedMeshRenderer>();
			}
			else  if (hairNo == 27)
			{
				Characters[no].myHairObj = hairGobj02;
				Characters[no].myHair = null;
				hairGobj02 = this.FindDeep2(hairGobj02, "Hair");
				Characters[no].myHair2 = hairGobj02.GetComponent<SkinnedMeshRenderer>();

				Material[] baMates = Characters[no].myHair2.materials;
				baMates[0] = hair05[hairColor];
				Characters[no].myHair2.sharedMaterials = baMates;
			}
			else if (hairNo == 26)
			{
				Characters[no].myHairObj = hairGobj02;
				Characters[no].myHair = null;
				hairGobj02 = this.FindDeep2(hairGobj02, "Hair");
				Characters[no].myHair2 = hairGobj02.GetComponent<SkinnedMeshRenderer>();

				Material[] baMates = Characters[no].myHair2.materials;
				baMates[0] = hair03[hairColor];
				Characters[no].myHair2.sharedMaterials = baMates;
			}
			else if (hairNo == 18)
			{
				// Style 18 keeps both references: the root's MeshRenderer in myHair, which is null
				// if the root has none, and the skinned child in myHair2.
				Characters[no].myHair = hairGobj02.GetComponent<MeshRenderer>();

				Characters[no].myHairObj = hairGobj02;
				hairGobj02 = this.FindDeep2(hairGobj02, "Hair");

				Characters[no].myHair2 = hairGobj02.GetComponent<SkinnedMeshRenderer>();

				Material[] hMates0 = Characters[no].myHair2.materials;
				hMates0[0] = hairMaterials[hairColor];
				Characters[no].myHair2.sharedMaterials = hMates0;

			}
			else if (hairNo == 19 || hairNo >= 21)
			{
				Characters[no].myHairObj = hairGobj02;
				Characters[no].myHair = null;
				hairGobj02 = this.FindDeep2(hairGobj02, "Hair");
				Characters[no].myHair2 = hairGobj02.GetComponent<SkinnedMeshRenderer>();
			}
			else if (hairNo == 20)
			{
				Characters[no].myHairObj = hairGobj02;
				Characters[no].myHair = null;
				hairGobj02 = this.FindDeep2(hairGobj02, "Hair");
				Characters[no].myHair2 = hairGobj02.GetComponent<SkinnedMeshRenderer>();

				Material[] hMates0 = Characters[no].myHair2.materials;
				hMates0[0] = hair02[hairColor];
				Characters[no].myHair2.sharedMaterials = hMates0;
			}
			else {
				// Styles 1 to 17 are single rigid meshes. Clearing myHair2 and myHairObj means the
				// next call destroys them through myHair alone.
				Characters[no].myHair = hairGobj02.GetComponent<MeshRenderer>();
				Characters[no].myHair2 = null;
				Characters[no].myHairObj = null;
			}

			if (hairNo == 15)
			{
				// Styles 15 and 16 reach this point through the rigid branch, so hairGobj02 is
				// still the root with its MeshRenderer.
				MeshRenderer hairRenderer = hairGobj02.GetComponent<MeshRenderer>();

				Material[] hMates0 = hairRenderer.materials;
				hMates0[0] = hair02[hairColor];
				hairRenderer.sharedMaterials = hMates0;
			}

			if (hairNo == 16)
			{
				MeshRenderer hairRenderer = hairGobj02.GetComponent<MeshRenderer>();

				Material[] hMates0 = hairRenderer.materials;
				hMates0[0] = hair01[hairColor];
				hairRenderer.sharedMaterials = hMates0;
			}

			if (hairNo >= 1 && hairNo <= 14)
			{
				//ヘアースプレー色を付ける

				MeshRenderer hairRenderer = hairGobj02.GetComponent<MeshRenderer>();

				Material[] hMates0 = hairRenderer.materials;

				// Both branches assign the same materials. Styles 1..6 and 14 colour one slot;
				// styles 7..13 set slot 0 from NakahairMaterials and slot 1 from hairMaterials,
				// both at the same hairColor.
				if (no == playerNo)
				{
					if (hairNo <= 6 || (hairNo == 14))
					{
						hMates0[0] = hairMaterials[hairColor];
					}
					else {
						hMates0[0] = NakahairMaterials[hairColor];
						hMates0[1] = hairMaterials[hairColor];
					}
				}
				else {
					if (hairNo <= 6 || (hairNo == 14))
					{
						hMates0[0] = hairMaterials[hairColor];
					}
					else {
						hMates0[0] = NakahairMaterials[hairColor];
						hMates0[1] = hairMaterials[hairColor];
					}
				}

				hairRenderer.sharedMaterials = hMates0;
			}

			//反転
			if (reverse) {
				// Mirroring negates local z for the turned styles (2..6 and 14) and local x for
				// the rest. The sign test keeps it from flipping back when the axis is already
				// negative. A fresh instance starts from the prefab's scale, so reverse false
				// needs no reset.
				if ((hairNo >= 2 && hairNo <= 6) || (hairNo == 14)) {
					if (hairGobj02) {
						if (hairGobj02.transform.localScale.z > 0) {
							hairGobj02.transform.localScale =
							   new Vector3(hairGobj02.transform.localScale.x,
										   hairGobj02.transform.localScale.y,
										   -hairGobj02.transform.localScale.z);
						}
					}
				}
				else {
					if (hairGobj02) {
						if (hairGobj02.transform.localScale.x > 0) {
							hairGobj02.transform.localScale =
							   new Vector3(-hairGobj02.transform.localScale.x,
										   hairGobj02.transform.localScale.y,
										   hairGobj02.transform.localScale.z);
						}
					}
				}
			}

			//目の色変更
			costumeEyeChange2(Characters[no], cosNo, eyeColor, 0);

		}


		//コスチューム変更
		public void costumeEyeChange(int no, int cosNo, int eyeColor, int LOD)
		{
			// This wraps costumeEyeChange2, taking a slot index instead of a Character.
			costumeEyeChange2(Characters[no], cosNo, eyeColor, LOD);
		}
		/// <summary>
		/// Sets the body mesh and materials for a costume and eye colour. Out-of-range costumes are
		/// clamped, and the clamped value is written back to cc.cosNo.
		/// </summary>
		public void costumeEyeChange2(Character cc, int cosNo, int eyeColor, int LOD)
		{
			// This skip list is narrower than setupHair's. Types 48, 49, 55 and 56 still get
			// costume changes here even though they never get hair.
			if (cc.type == 45 ||
			   cc.type == 47 ||
				cc.type == 50) {
				return;
			}

			if (cc.type >= 52 && cc.type <= 54) {
				return;
			}
			if (cc.characterNo == 2 && cc.sex == 0 && cc.model >= 2) {
				return;
			}

			// isLongSkirt is cleared for female costumes outside 14..25. Inside that range it
			// keeps its value, and when true it selects mesh 10 ahead of every other mesh test.
			if (cc.sex == 0) {
				if (!((cosNo >= 14) && (cosNo <= 25)))
				{
					cc.isLongSkirt = false;
				}
			}

			// The hair colour comes from the character, not from a parameter, and only the male
			// branch uses it.
			int hairColor = cc.hairColor;

			if (cc == null) return;
			if (cc.skinRender == null) return;

			//念のため
			if (cosNo < 0) cosNo = cc.cosNo = 0;

			if (cc.sex == 1)
			{
				//念のため
				if (eyeColor > 4) eyeColor = 4;
				if (eyeColor < 0) eyeColor = 0;
				if (cosNo > 10) { cc.cosNo = 10; cosNo = 10; }
				if (hairColor < 0) hairColor = 0;
				if (hairColor > 4) hairColor = 4;
			}
			else
			{
				//念のため
				if (cc.model == 1 && (cosNo > 36)) { cosNo = cc.cosNo = 36; }
				if (cc.model == 0 && (cosNo > 39)) { cosNo = cc.cosNo = 39; }
				if (eyeColor > 7) eyeColor = 7;
				if (eyeColor < 0) eyeColor = 0;
			}

			//男子
			if (cc.sex == 1 && (cc.characterNo < TeacherStartNo)) {
				// This mirrors the male body code in setupHair and ignores eyeColor.
				Material[] mateSt = cc.skinRender.materials;
				if ((cosNo == 0) || (cosNo == 5)) {
					mateSt[0] = maleHairFace[hairColor];
					mateSt[1] = maleCos[cosNo];
				} else if ((cosNo >= 7) && (cosNo <= 10)) {
					mateSt[0] = maleHairFace[hairColor];
					mateSt[1] = maleCos[cosNo];
				} else {
					mateSt[0] = maleCos[cosNo];
					mateSt[1] = maleHairFace[hairColor];
				}
				cc.skinRender.sharedMaterials = mateSt;
				if ((cosNo >= 7) && (cosNo <= 10)) {
					cc.skinRender.sharedMesh = maleMesh[7];
				} else {
					cc.skinRender.sharedMesh = maleMesh[cosNo];
				}

				return;
			}

			// Model 1 with costume 8 returns here, leaving the current mesh and materials as they
			// were.
			if (cc.model == 1 && (cosNo == 8)) {
				return;
			}

			//近いものは全部高精細
			if ((cosNo >= 2) && (cosNo <= 7)) LOD = 0;
			if ((cosNo >= 11) && (cosNo <= 12)) LOD = 0;

			// Model 1 takes meshes from humanoidMeshes2 and any other model from humanoidMeshes.
			// The final else is reached only by costumes 0..6. For example, model 0 with cosNo 20
			// falls to the ">= 13" test and gets humanoidMeshes[1].
			if (cc.model == 1)
			{
				//旧型

				if (cosNo == 25 || cc.isLongSkirt)
				{
					cc.skinRender.sharedMesh = humanoidMeshes2[10];
				}
				else if (cosNo == 11)
				{
					cc.skinRender.sharedMesh = humanoidMeshes2[8];
				}
				else if (cosNo == 12 || cosNo == 7)
				{
					cc.skinRender.sharedMesh = humanoidMeshes2[7];
				}
				else if (cosNo == 30 || cosNo == 33 || cosNo == 34 || cosNo == 35)
				{
					cc.skinRender.sharedMesh = humanoidMeshes2[11];
				}
				else if (cosNo == 36)
				{
					cc.skinRender.sharedMesh = humanoidMeshes2[0];
				}
				else if (cosNo == 31)
				{
					cc.skinRender.sharedMesh = humanoidMeshes2[12];
				}
				else if (cosNo == 32)
				{
					cc.skinRender.sharedMesh = humanoidMeshes2[13];
				}
				else if ((cosNo >= 8 && cosNo <= 10) || (cosNo >= 13))
				{
					cc.skinRender.sharedMesh = humanoidMeshes2[1];
				}
				else
				{
					cc.skinRender.sharedMesh = humanoidMeshes2[cosNo];
				}

			}
			else {
				//新型

				if (cosNo == 25 || cc.isLongSkirt)
				{
					cc.skinRender.sharedMesh = humanoidMeshes[10];
				}
				else if (cosNo == 11)
				{
					cc.skinRender.sharedMesh = humanoidMeshes[8];
				}
				else if (cosNo == 12 || cosNo == 7)
				{
					cc.skinRender.sharedMesh = humanoidMeshes[7];
				}
				else if (cosNo == 39)
				{
					cc.skinRender.sharedMesh = humanoidMeshes[0];
				}
				else if (cosNo == 30 || cosNo == 36 || cosNo == 37 || cosNo == 38)
				{
					cc.skinRender.sharedMesh = humanoidMeshes[11];
				}
				else if (cosNo == 31)
				{
					cc.skinRender.sharedMesh = humanoidMeshes[12];
				}
				else if (cosNo >= 32 && cosNo <= 35)
				{
					cc.skinRender.sharedMesh = humanoidMeshes[13];
				}
				else if ((cosNo >= 8 && cosNo <= 10) || (cosNo >= 13))
				{
					cc.skinRender.sharedMesh = humanoidMeshes[1];
				}
				else
				{
					cc.skinRender.sharedMesh = humanoidMeshes[cosNo];
				}
			}


			// Model 1 remaps costumes: 2 and 8 use costuneMaterials[27], 6 and 12 use [28], 7 uses
			// [29], 32 uses [33], 33..35 use [37..39], and 36 uses [40]. The face slot also moves;
			// for example, cosNo 34 puts the face in slot 0 and costuneMaterials[38] in slot 1.
			if (cc.model == 1) {
				Material[] mateSt = cc.skinRender.materials;
				//旧型
				if (cosNo == 11)
				{
					mateSt[0] = faceMaterials[eyeColor];
					mateSt[1] = costuneMaterials[1];
				}
				else if ((cosNo == 2) || (cosNo == 8))
				{
					mateSt[1] = faceMaterials[eyeColor];
					mateSt[0] = costuneMaterials[27];
				}
				else if ((cosNo == 6) || (cosNo == 12))
				{
					mateSt[1] = faceMaterials[eyeColor];
					mateSt[0] = costuneMaterials[28];
				}
				else if ((cosNo == 7))
				{
					mateSt[1] = faceMaterials[eyeColor];
					mateSt[0] = costuneMaterials[29];
				}
				else if ((cosNo == 4) || (cosNo == 5) || (cosNo == 0))
				{
					mateSt[1] = faceMaterials[eyeColor];
					mateSt[0] = costuneMaterials[cosNo];
				}
				else if (cosNo == 30)
				{
					mateSt[0] = faceMaterials[eyeColor];
					mateSt[1] = costuneMaterials[30];
				}
				else if (cosNo == 31)
				{
					mateSt[0] = faceMaterials[eyeColor];
					mateSt[1] = costuneMaterials[31];
				}
				else if (cosNo == 32)
				{
					mateSt[0] = faceMaterials[eyeColor];
					mateSt[1] = costuneMaterials[33];
				}
				else if (cosNo == 36)
				{
					mateSt[1] = faceMaterials[eyeColor];
					mateSt[0] = costuneMaterials[40];

				}
				else if ((cosNo >= 33 && cosNo <= 35))
				{
					mateSt[0] = faceMaterials[eyeColor];
					mateSt[1] = costuneMaterials[cosNo + 4];
				}
				else
				{
					mateSt[1] = costuneMaterials[cosNo];
					mateSt[0] = faceMaterials[eyeColor];
				}

				cc.skinRender.sharedMaterials = mateSt;

			}
			else {
				//新型
				Material[] mateSt = cc.skinRender.materials;
				// Model 0 shifts its high costumes up by one: 33..38 use costuneMaterials[34..39]
				// and 39 uses [40]. In most cases the costume goes in slot 0 and the face in slot
				// 1.
				if ((cosNo == 7) || (cosNo == 12))
				{
					mateSt[0] = faceMaterials[eyeColor];
					mateSt[1] = costuneMaterials[cosNo];
				}
				else if (cosNo == 30)
				{
					mateSt[1] = faceMaterials[eyeColor];
					mateSt[0] = costuneMaterials[30];
				}
				else if (cosNo == 31)
				{
					mateSt[1] = faceMaterials[eyeColor];
					mateSt[0] = costuneMaterials[31];
				}
				else if (cosNo == 32)
				{
					mateSt[0] = faceMaterials[eyeColor];
					mateSt[1] = costuneMaterials[32];
				}
				else if (cosNo >= 33 && cosNo <= 35)
				{
					mateSt[0] = faceMaterials[eyeColor];
					mateSt[1] = costuneMaterials[cosNo + 1];
				}
				else if (cosNo >= 36 && cosNo <= 38)
				{
					mateSt[1] = faceMaterials[eyeColor];
					mateSt[0] = costuneMaterials[cosNo + 1];
				}
				else if (cosNo == 39)
				{
					mateSt[0] = costuneMaterials[40];
					mateSt[1] = faceMaterials[eyeColor];
				}
				else
				{
					mateSt[0] = costuneMaterials[cosNo];
					mateSt[1] = faceMaterials[eyeColor];
				}
				cc.skinRender.sharedMaterials = mateSt;
				// Only type 4 changes skin quality here, to two bones per vertex.
				if (cc.type == 4)
				{
					cc.skinRender.quality = SkinQuality.Bone2;
				}
			}

		}

		public Vector3 getStartPos(GameObject ob, float dis)
		{
			// Up to 20 random points within ±dis on world x and z are tried. The result is an
			// offset, not a position: with start (0,0,0), dis 2 and a clear line to (1.3,0,-0.5),
			// it returns (1.3,0,-0.5). If all 20 lines hit a collider, it returns zero.
			Vector3 start = ob.transform.position;

			for (int n = 0; n < 20; n++)
			{
				Vector3 point = start;
				point += Vector3.forward * Random.Range(-dis, dis);
				point += Vector3.right * Random.Range(-dis, dis);
				if (!Physics.Linecast(start, point))
				{
					return point - start;
				}
			}

			return Vector3.zero;
		}


		//運窓を開ける
		public void kujiWindow(bool sw)
		{
			SetActive(canvas, "Kuji", sw);
			// Every opening buys a slip at once through webGetKujiNumber.
			if (sw) webGetKujiNumber();
			// The window's button closes it (sw false): the player and the seller go on.
			for (int i = 0; i < Characters.Count; i++)
			{
				if (!sw && Characters[i] != null && Characters[i].isKuji)
				{
					Characters[i].isKuji = false;
					Characters[i].wait = false;
				}
			}
		}

		// The slip is bought for 500 from the game's server, which answers
		// "number,level,wish,love,study,money": the slip 1..100, its fortune level (0 best .. 4
		// worst) and four ratings 1..5. The window shows it.
		public void webGetKujiNumber()
		{
			// Fewer than six fields or a non-number throws before the 500 is taken from slot 2.
			// kujiLevel must be 0..4 to index lv. For example, "12,2,3,5,1,4" in English shows
			// "No.12 Fair luck" then "Wish3 Love5 Study1 Money4".
			string[] slip = GameServer.GetKuji().Split(',');
			kujiNumber = int.Parse(slip[0]);
			kujiLevel = int.Parse(slip[1]);
			kujiWish = int.Parse(slip[2]);
			kujiLove = int.Parse(slip[3]);
			kujiStudy = int.Parse(slip[4]);
			kujiMoney = int.Parse(slip[5]);
			Characters[2].money -= 500;
			// The next slip can be bought when the server's slip changes, at the start of the next
			// day (seconds since 1970, as Character counts now).
			environment.kujiTimer2 = (long)(System.DateTime.Today.AddDays(1) - new System.DateTime(1970, 1, 1)).TotalSeconds;
			// The new kujiTimer2 is saved at once through envSave.
			envSave();
			string[] lv = new string[] { "大吉", "吉", "中吉", "小吉", "凶" };
			string[] sec = new string[] { "願望", "恋愛", "学問", "金運" };
			if (English)
			{
				lv = new string[] { "Great luck", "Good luck", "Fair luck", "Small luck", "Bad luck" };
				sec = new string[] { "Wish", "Love", "Study", "Money" };
			}
			canvas.transform.Find("Kuji").GetComponentInChildren<UnityEngine.UI.Text>().text = "No." + kujiNumber + " " + lv[kujiLevel] + "\n" +
				sec[0] + kujiWish + " " + sec[1] + kujiLove + " " + sec[2] + kujiStudy + " " + sec[3] + kujiMoney;
		}

		public void webCmdSend(string from, string to, string cmd)
		{
			GameServer.SendCommand(from, to, cmd);
		}

		public void webPosSendNow(string name)
		{
			// This sends slot 2's world position.
			GameServer.SendPosition(name, CharacterObjects[2].transform.position);
		}

		// The Ghost window's button: open (sw true) or shut it. While it is open the other players
		// are met as network ghosts; shut, the ghosts are cleared.
		public void ghostWindow(bool sw)
		{
			SetActive(canvas, "Ghost", sw);
			// Both opening and closing stop any running routine and clear every ghost slot, so
			// reopening starts exactly one fresh routine.
			if (ghostRoutine != null)
			{
				StopCoroutine(ghostRoutine);
				ghostRoutine = null;
			}
			for (int i = 0; i < netGhost.Length; i++)
			{
				netGhost[i].SetActive(false);
				netGhostName[i].text = string.Empty;
				netGhostIsItemHave[i] = -1;
			}
			if (sw)
			{
				ghostRoutine = ghostUpdate();
				StartCoroutine(ghostRoutine);
			}
		}

		// Once a second while the window is open: the player's position goes to the server under
		// the window's name, and the server's other players ("name,x,y,z,item" lines, item empty
		// when it holds nothing) come back as the ghosts, ghostMax at most.
		System.Collections.IEnumerator ghostUpdate()
		{
			// Invariant culture makes "1.5" parse with a dot whatever the device's language.
			System.IFormatProvider ic = System.Globalization.CultureInfo.InvariantCulture;
			while (true)
			{
				webPosSendNow(GhostNameField.text);
				string[] others = GameServer.GetGhosts(GhostNameField.text).Split('\n');
				// Slots up to ghostMax are written, so ghostMax must not exceed the length of
				// netGhost.
				for (int i = 0; i < environment.ghostMax; i++)
				{
					// A slot with no other player for it is cleared.
					string[] fields = (i < others.Length ? others[i] : string.Empty).Split(',');
					// A line without exactly five fields hides its slot.
					netGhost[i].SetActive(fields.Length == 5);
					netGhostName[i].text = string.Empty;
					netGhostIsItemHave[i] = -1;
					if (fields.Length == 5)
					{
						// A bad number makes float.Parse throw. For example, "g1,1.5,0,-2.25,x"
						// places ghost "g1" at (1.5,0,-2.25).
						netGhost[i].transform.position = new Vector3(float.Parse(fields[1], ic), float.Parse(fields[2], ic), float.Parse(fields[3], ic));
						netGhostName[i].text = fields[0];
						// The held item is the index in buy.foods, or -1 when the name, including
						// an empty one, is not found there.
						netGhostIsItemHave[i] = System.Array.IndexOf(buy.foods, fields[4]);
					}
				}
				yield return new WaitForSeconds(1f);
			}
		}

		// Phone camera: the screen is saved as a picture, the shutter sounds and the panel flashes
		// white.
		public System.Collections.IEnumerator Capture()
		{
			// The millisecond timestamp gives each shot its own file name.
			lastCapture = "capture" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png";
			// The screenshot is written at the end of the frame, not during this call.
			ScreenCapture.CaptureScreenshot(lastCapture);
			playSound(SoundEffect);
			Color c = PanelImage.color;
			// The panel's colour and enabled state are restored after 0.1 s.
			bool on = PanelImage.enabled;
			PanelImage.color = Color.white;
			PanelImage.enabled = true;
			yield return new WaitForSeconds(0.1f);
			PanelImage.color = c;
			PanelImage.enabled = on;
		}

		// Capture, then hand the picture to the phone's share sheet to post it to SNS.
		public System.Collections.IEnumerator Share()
		{
			// StartCoroutine runs Capture up to its first yield, so lastCapture is already set
			// when it is read on the next line. Reading it before waiting keeps this call's file
			// name.
			Coroutine shot = StartCoroutine(Capture());
			string picture = lastCapture;
			yield return shot;
			// The file is looked up under persistentDataPath.
			ShareSheet.Share(System.IO.Path.Combine(Application.persistentDataPath, picture));
		}

		private void SetActive(GameObject parent, string name, bool b)
		{
			// Only direct children are searched, and only the first with this name is switched.
			foreach (Transform t in parent.transform)
			{
				if (t.name == name)
				{
					t.gameObject.SetActive(b);
					return;
				}
			}
			Debug.LogWarning("setActive:Notfound name=" + name);

		}

		//全ての子供と共に消す
		public void AllDestroy(GameObject o)
		{
			// Destroy is deferred to the end of the frame, so these objects still exist for the
			// rest of it.
			foreach (Transform t in o.transform)
			{
				Destroy(t.gameObject);
			}
			Destroy(o);
		}

		//gravel以外の子供を消す
		public void AllDestroy2(GameObject o)
		{
			// The parent and any child named "gravel" are kept.
			foreach (Transform t in o.transform)
			{
				if (t.gameObject.name == "gravel") continue;
				Destroy(t.gameObject);
			}
		}

		private GameObject FindDeep(GameObject self, string name)
		{
			//部分一致で返す
			foreach (Transform o in self.GetComponentsInChildren<Transform>())
			{
				if (o.name.IndexOf(name) >= 0)
				{
					return o.gameObject;
				}
			}
			Debug.LogWarning("finddeep:Notfound name=" + name);
			return null;
		}

		//完全一致で返す
		private GameObject FindDeep2(GameObject self, string name)
		{
			// The exact-name match avoids partial hits such as "HairBand" when looking for "Hair".
			foreach (Transform o in self.GetComponentsInChildren<Transform>())
			{
				if (o.name == name)
				{
					return o.gameObject;
				}
			}
			Debug.LogWarning("finddeep:Notfound name=" + name);
			return null;
		}

	}
}
