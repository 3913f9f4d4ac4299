/// <summary>
/// The board print that the profile has on gives its bonus, as the character does.
/// </summary>
public static class Prints {
	
	public static void Bonuses () {
		switch (UserProfile.main.GetItem("Print")) {
			case "Discount Print":
				PerkItem.discount += 0.25f;
				break;
			case "Super Jump Print":
				Player.main.puadSJump += .2f;
				break;
			case "Multiplier Print":
				Player.main.puadDMult += .2f;
				break;
		}
	}
}
