// The catalogue, avatar and speech managers that Main's start adds.
using System.Linq;
using UnityEngine;
using Xunit;

public class ManagerTests
{
	/// <summary>
	/// Runs Main's start through the harness until "init complete" is logged, then advances the
	/// engine two more frames before the caller looks at any manager.
	/// </summary>
	private static void StartUntilLoaded(Harness h)
	{
		h.Start(() => h.Logged("init complete"));
		Engine.Run(2);
	}

	[Fact]
	public void CataloguesAnswerFromTheShippedTables()
	{
		using (Harness h = new Harness())
		{
			StartUntilLoaded(h);
			// The static manager fields are checked first, so a failed start shows up as a null
			// here instead of as an exception in a later lookup.
			Assert.NotNull(Main.g_shopManager);
			Assert.NotNull(Main.g_outfitManager);
			Assert.NotNull(Main.g_itemManager);
			Assert.NotNull(Main.g_surpriseBagManager);
			Assert.NotNull(Main.m_pkAchieveManager);

			// Each expected value is a sequence, so the lookup must return entries in this order,
			// not just contain them.
			Assert.Equal(new[] { 301, 302 }, ShopManager.getShopDatasByType(eShopType.SKIN_COLOR).Select(d => d.iItemID));
			Assert.Equal(new[] { 1, 2 }, ShopManager.getShopDatasByType(eShopType.CLOTHES).Select(d => d.iItemID));
			Assert.Equal("outfit_2", OutfitManager.getOutfitData(2).szID);
			Assert.Equal(eOutfitGender.FEMALE, OutfitManager.getOutfitData(2).eGender);
			Assert.Equal("hair_2", ItemManager.getItemData(402).szID);
			Assert.Equal(new[] { 401, 402 }, ItemManager.getItemDatasByType(eItemType.HAIR_COLOR).Select(d => d.iID));
			Assert.Equal(new[] { 501, 601, 701 }, SurpriseBagManager.getSurpriseBagData(2).iItemIDs);
			// The item-type and shop-type mappings are checked in both directions for the same
			// pair.
			Assert.Equal(eShopType.FACE_MAT_M, ItemManager.getItemShopType(eItemType.FACE_MAT_M));
			Assert.Equal(eItemType.FACE_MAT_M, ItemManager.getShopItemType(eShopType.FACE_MAT_M));
			// Rule 1 keeps its values ten times larger in the table.
			Assert.Equal(new[] { 10, 20, 30, 40 }, AchieveManager.getAchieveData(1).m_iValues);
			// This lookup returns plain IDs rather than data records.
			Assert.Equal(new[] { 1, 2 }, AchieveManager.getAchieveIDsByType(eAchieveType.EASY));
		}
	}

	[Fact]
	public void AvatarIsBuiltFromACharShow()
	{
		using (Harness h = new Harness())
		{
			StartUntilLoaded(h);
			CharShow show = new CharShow();
			show.usM_hair = 12;
			show.btC_hair = 1;
			show.btC_skin = 2;
			// The assembler is returned at once and loads afterwards, so the test polls IsDone,
			// with 30 as the limit passed to RunUntil.
			AvatarAssembler assembler = AvatarManager.getAvatarAssembler(show);
			Assert.True(Engine.RunUntil(() => assembler.IsDone, 30));

			SkinnedMeshRenderer smr = assembler.GetComponent<SkinnedMeshRenderer>();
			Assert.True(smr.enabled);
			// There are four submeshes with one material each, in the order hair, face, upper
			// body, lower body, as the names below show.
			Assert.Equal(4, smr.sharedMesh.subMeshCount);
			Material[] arMats = smr.sharedMaterials;
			// The " (Instance)" suffix that Unity adds to instantiated materials is stripped
			// before the names are compared.
			Assert.Equal(new[] { "matFEMALE_HAIR_1_2", "matFEMALE_FACE_1_1", "matFEMALE_UBODY_1_1", "matFEMALE_LBODY_1_1" },
				arMats.Select(m => m.name.Replace(" (Instance)", string.Empty)));
			// Hair from line 2 of hairColor.txt, skin from line 3 of skinColor.txt.
			Assert.Equal(new Color(110 / 255f, 70 / 255f, 40 / 255f, 1f), arMats[0].color);
			// Every part except the hair takes the skin colour.
			Assert.All(arMats.Skip(1), m => Assert.Equal(new Color(198 / 255f, 140 / 255f, 100 / 255f, 1f), m.color));

			// Accessories: one prefab without bone and material lines, one whose bundle is not shipped.
			assembler.setAvatarPart(eAvatarPart.A_BACK, "FEMALE_A_BACK_1", string.Empty);
			assembler.setAvatarPart(eAvatarPart.A_HEAD, "FEMALE_A_HEAD_1", string.Empty);
			// The accessory components are read once, after both parts are set; the wait then
			// needs the assembler and every accessory to be done, and on a timeout it prints the
			// last four log lines.
			AvatarAccessory[] arAccessories = assembler.GetComponents<AvatarAccessory>();
			Assert.True(Engine.RunUntil(() => assembler.IsDone && arAccessories.All(a => a.isDone()), 30), string.Join(" | ", h.Log.TakeLast(4)));
			Assert.NotNull(GameObject.Find("FEMALE_A_BACK_1"));
			// The accessory with no bundle leaves no object, and it still must not log an
			// exception.
			Assert.Null(GameObject.Find("FEMALE_A_HEAD_1"));
			Assert.DoesNotContain(h.Log, l => l.StartsWith("Exception"));
		}
	}

	/// <summary>
	/// ProcessSpeech returns null before any recording and one info after a start/stop pair,
	/// carrying the text given to StartRecord; it is null again afterwards, so each recording is
	/// handed out once.
	/// </summary>
	[Fact]
	public void RecordingLeavesOneUploadInfo()
	{
		using (Harness h = new Harness())
		{
			StartUntilLoaded(h);
			SpeechManager speech = Main.m_pkSpeechManager;
			Assert.Null(speech.ProcessSpeech());
			speech.StartRecord("to friend 7");
			speech.StopRecord();
			SpeechManager.SpeechUploadInfo info = speech.ProcessSpeech();
			Assert.NotNull(info);
			Assert.Equal("to friend 7", info.m_szAttachInfo);
			Assert.Equal(SpeechManager.m_szServerURL, info.m_szServerURL);
			Assert.False(string.IsNullOrEmpty(info.m_szFileName));
			Assert.Null(speech.ProcessSpeech());
		}
	}
}
