/*
 * Runs the perk shop: each PerkItem registers itself in a shared static dictionary, and every perk
 * shows its name, icon and description, and equip and unequip buttons. Equipping a perk charges
 * coins and unequipping refunds them, both recorded in UserProfile. The static helpers then
 * refresh, apply or unequip every registered perk. CheckOutAllItem turns each equipped perk into a
 * one-run effect on Player.main, and then marks every perk "None" again.
 */
using UnityEngine;
using System.Collections.Generic;
public class PerkItem : MonoBehaviour {
    private bool status;
    public string name = "Perk name";
    public UILabel UIname;
    public string iconName = "Button";
    public UISprite UIicon;
    public string description = string.Empty;
    public UILabel UIdescription;
    public UIWidget equipButton;
    public UIWidget unequipButton;
    public static float discount = 0;
    public GameObject AnalyticsObject;
    /// <summary>
    /// Keyed by registration order (0, 1, 2…) from Awake, so keys follow the order Unity wakes the
    /// objects; entries are never removed here.
    /// </summary>
    private static Dictionary<int, PerkItem> items = new Dictionary<int, PerkItem>();
    
        private static int costPerPerk = 100;
    void Awake()
    {
        // Uses the current count as the key, so the first perk gets 0, the next 1, and so on.
        items.Add(items.Count, this);
    }
    void Start() {
        UIname.text = name;
        UIicon.spriteName = iconName;
        UIdescription.text = description;
    }
    
    public static void UpdateAllItem() {
        foreach(KeyValuePair<int, PerkItem> p in items) {
            p.Value.UpdateItem();
        }
    }
    
    public static void CheckOutAllItem() {
        foreach(KeyValuePair<int, PerkItem> p in items) {
            p.Value.CheckoutItem();
        }
    }
    
    /// <summary>
    /// Both branches end by refreshing the coin counter and every perk, so other perks' Equip
    /// buttons hide or show for the new balance.
    /// </summary>
    void OnClick(string key) {
        if (key == "Equip") {
            status = true;
            UserProfile.main.AddTo("Coins", -GetCost());
            UserProfile.main.SetItem(name, "Equiped");
            AnalyticsObject.GetComponent<Analytics>().Monetization("User equipped perk: " + name);
            
        }
        if (key == "Unequip") {
            status = false;
            UserProfile.main.AddTo("Coins", GetCost());
            // A refund also lowers the SpendedCoins total by the same amount.
            UserProfile.main.AddTo("SpendedCoins", -GetCost());
            UserProfile.main.SetItem(name, "None");
            AnalyticsObject.GetComponent<Analytics>().Monetization("User un-equipped perk: " + name);
        }
        UISystem.main.UpdateCoinsCount();
        UpdateAllItem();
    }
    
    public static void UnequipAll() {
        foreach(KeyValuePair<int, PerkItem> p in items) {
            if (p.Value.status) {
                // Goes through OnClick, so each unequipped perk is refunded and logged like a
                // manual unequip.
                p.Value.OnClick("Unequip");
            }
        }
    }
    
    private void CheckoutItem() {
        if (status) {
            switch (name) {
            case "Fast Start":
                UserProfile.main.AddTo("Perks Used", 1);
                UserProfile.main.AddTo("Fast Start Used", 1);
                Player.main.animator.CrossFade("FlyStart", 0);
                Player.main.distanceBoostPerk = true;
                // Fast Start removes every Coin in the scene while the player flies off.
                foreach(Coin c in FindObjectsOfType<Coin>()) {
                    Destroy(c.gameObject);
                }
                break;
            case "Magnet Power Ups":
                UserProfile.main.AddTo("Perks Used", 1);
                UserProfile.main.AddTo("Magnet Power Ups Used", 1);
                Player.main.powerupMagnetPerk = true;
                break;
            case "Second Chance":
                UserProfile.main.AddTo("Perks Used", 1);
                UserProfile.main.AddTo("Second Chance Used", 1);
                Player.main.secondChancePerk = true;
                break;
            }
        }
            UserProfile.main.SetItem(name, "None");
    }
    
    private void UpdateItem() {
        // Any stored value other than "None" counts as equipped.
        status = UserProfile.main.GetItem(name) != "None";
        unequipButton.gameObject.SetActive(status);
        // Compares against the discounted price that Equip charges: with discount 0.25, 80 coins
        // show Equip.
        if (UserProfile.main.Get("Coins") < GetCost()) {
            equipButton.gameObject.SetActive(false);
            
        } else {
            equipButton.gameObject.SetActive(!status);
        }
    }
    
    /// <summary>
    /// Floors the discounted price: discount 0 gives 100, and discount 0.5 gives 50.
    /// </summary>
    public static int GetCost() {
        return Mathf.FloorToInt(costPerPerk * (1f - discount));
    }
}
