/*
 * Writes a default save with a user name and checks that the file on disk does not hold the item
 * ids as plain text. It then reloads the save and checks the user name, start stage, item keys,
 * bean amount, tutorial step, teams and recipes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LocalSaveTests
{
	[Fact]
	public void J6_DefaultSaveIsEncryptedOnDiskAndLoadsBackEqual()
	{
		Harness.Fresh();
		DefaulSaveDataGenerator.GenerateSaveData();
		LocalSaveManager.GetData<LocalSaveUser>().UserName = "たろう";
		LocalSaveManager.Save();

		var file = Directory.GetFiles(EngineHost.PersistentDataPath, "*.localsavedata.json").Single();
		var onDisk = File.ReadAllText(file);
		// An item id that the default save holds does not appear in the file text, so the contents
		// are not stored as plain JSON.
		Assert.DoesNotContain("IBE00001", onDisk);

		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		var user = LocalSaveManager.GetData<LocalSaveUser>();
		Assert.Equal("たろう", user.UserName);
		Assert.Equal("AST01001", user.StageId);
		foreach (var key in new[] { "IBE00001", "IBE00002", "IBE00003", "ISE00010", "ISE00011", "ISE00012", "IGU00001", "IGU00002", "IPU00001", "IPU00002", "IPU00003", "IFU00001" })
			Assert.True(user.ItemAmount.ContainsKey(key), key);
		Assert.Equal(10300, user.ItemAmount["IBE00001"]);
		Assert.Equal(TutorialStep.Farm_Explain_Opening, user.tutorialStep);
		Assert.Equal(5, LocalSaveManager.GetData<LocalSaveTeam>().TeamList.Length);
		Assert.Equal(new[] { "CFR00101", "CFR00201", "CFR00301" }, LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList.Keys.OrderBy(k => k));
	}
}
