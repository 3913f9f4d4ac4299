/*
 * Shows only the model whose name matches the profile's player name, and sends Activate to it, for
 * example to make that Player the static main. UpdateAll repeats this for every switcher
 * FindObjectsOfType finds.
 */
using UnityEngine;
public class PlayerSwitcher :  MonoBehaviour {
    public PlayerModel[] players;
    [System.Serializable]
    public struct PlayerModel {
        public string name;
        public GameObject model;
    }
    
    void Start() {
        UpdateAll();
    }
    
    public void UpdatePlayer() {
        foreach(PlayerModel pm in players) {
            // Every model not named in the profile is hidden, so at most one matching entry stays
            // active.
            pm.model.SetActive(pm.name == UserProfile.main.GetPlayerName());
            if (pm.model.activeSelf) {
                pm.model.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    public static void UpdateAll() {
        foreach(PlayerSwitcher ps in FindObjectsOfType<PlayerSwitcher>()) {
            ps.UpdatePlayer();
        }
    }
}
