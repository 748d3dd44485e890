/*
 * Calls game rules directly, without a launch: villager type by level, and the upgrade cost.
 */
using Xunit;

public class RulesTests {
	[Fact]
	public void VillagerTypeFollowsTheBandOfLevelsAndFallsBackToFarmer() {
		// Types change every ten or more levels. Level 80, like -1, falls back to Farmer.
		int[] levels = { -1, 0, 9, 10, 25, 30, 45, 50, 69, 70, 79, 80 };
		Villager.villagerType[] types = {
			Villager.villagerType.Farmer, Villager.villagerType.Farmer, Villager.villagerType.Farmer,
			Villager.villagerType.Villager, Villager.villagerType.Knight, Villager.villagerType.Archer,
			Villager.villagerType.Priest, Villager.villagerType.Paladin, Villager.villagerType.Hunter,
			Villager.villagerType.Vampire, Villager.villagerType.Vampire, Villager.villagerType.Farmer };
		for (int i = 0; i < levels.Length; i++) {
			Player.level = levels[i];
			Villager.SetVillagerType();
			Assert.Equal(types[i], Villager.curVillagerType);
		}
		Player.level = 1;
	}

	[Fact]
	public void UpgradeCostGrowsWithEveryUpgradeTakenAndPointHeld() {
		Player.bonusCoins = 1;
		Player.bonusDefense = 0;
		Player.bonusHealth = 2;
		Player.totalBonusPoints = 1;
		// The cost is 500 times one plus upgrades taken plus points held: 500 × (1 + 1 + 0 + 2 +
		// 1) = 2500, and with none it is 500.
		Assert.Equal(2500, Player.GetUpgradeCost());
		Player.bonusCoins = Player.bonusHealth = Player.totalBonusPoints = 0;
		Assert.Equal(500, Player.GetUpgradeCost());
	}
}
